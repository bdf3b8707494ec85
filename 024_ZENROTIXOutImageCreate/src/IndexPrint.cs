/*
 * Resolves which index-print layout section to use, and derives print lengths, page counts, cell
 * positions and font records from INI-style index definition files: the fixed file, the custom
 * file, or a label file. Layout IDs above 10000 are custom and are read from the custom file.
 * Other IDs are resolved by GetIndexID, which combines the operator format setting, the first
 * index count and the GetOnlyFormatID lookup, then falls back to scanning sibling sections 1000
 * apart for a matching frame count. The CP helpers work as a chain: SetCPIndexInfo fills the
 * piece-info grid, halving columns for full panorama, and GetCPIndexInfo, IsCPIndexTarget and
 * GetCPIndexRectNo then compute pages, page membership and cell numbers from it. The font builders
 * read rectangles, percentages and colours from the selected section and fill LOGFONTPLUS records
 * scaled by the DPI factor and shifted by the spill-over margins.
 */
using ZENROTIX.COMMON.LOG;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using System;
using System.Drawing;
using System.Text;
namespace ZENROTIX.OutImageCreate
{
	/// <summary>
	/// Static helpers only, with no fields; every method reads its data fresh from the profile
	/// files on each call, so this class caches nothing between calls.
	/// </summary>
	public class IndexPrint
	{
		/// <summary>
		/// Returns the number of frames a layout holds. Custom IDs (above 10000) read the count key
		/// straight from the custom file, and structCfg is never touched on that path, which is why
		/// GetIndexNum can pass null. Other IDs are first mapped to a concrete fixed section, and a
		/// stored count of 18 or 12 is returned as read. Otherwise the count follows the operator
		/// format: 15 for APS format 2, 28 for non-APS format 1, and 40 in every remaining case.
		/// </summary>
		public static int GetMaxIndexNum(int indexID, CONFIGXML structCfg, uint FCode)
		{
			string sectionkeyPrefix = null;
			string sectionName = null;
			string key = null;
			if (IsCustom(indexID))
			{
				// Section names are the configured prefix followed by the decimal ID, so ID 10123
				// reads the section named prefix + "10123".
				sectionkeyPrefix = string.Copy(CCommonCtrlConfig.contConfig.idxKey.IDX_SECTION_PREFIX);
				sectionName = sectionkeyPrefix + indexID.ToString();
				key = CCommonCtrlConfig.contConfig.idxKey.IDX_COUNT;
				return (int)ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileInt(sectionName, key, 0, CCommonCtrlConfig.contConfig.PathReference.CustomIDX);
			}
			int fixIndexID = 0;
			IndexOnlyFormatManage indexOnlyFormatManage = new IndexOnlyFormatManage();
			// A non-zero result from the only-format lookup names the section directly; 0 means
			// there is no mapping, so the automatic search starts from a 28-frame request.
			fixIndexID = indexOnlyFormatManage.GetOnlyFormatID(indexID, FCode, CCommonCtrlConfig.contConfig.PathReference.FixIDX);
			if (fixIndexID == 0)
			{
				fixIndexID = GetAutoIndexID(indexID, 28);
			}
			sectionkeyPrefix = string.Copy(CCommonCtrlConfig.contConfig.idxKey.IDX_SECTION_PREFIX);
			sectionName = sectionkeyPrefix + fixIndexID.ToString();
			key = CCommonCtrlConfig.contConfig.idxKey.IDX_COUNT;
			int imageMaxNum = (int)ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileInt(sectionName, key, 0, CCommonCtrlConfig.contConfig.PathReference.FixIDX);
			// Only 18 and 12 are returned as read; any other count, including the 0 default for a
			// missing section, is replaced by the format-based value below.
			if (imageMaxNum == 18 || imageMaxNum == 12)
			{
				return imageMaxNum;
			}
			if (IsAPS(indexID))
			{
				// For APS IDs only format 2 gives 15; any other APS format skips the else-if and
				// ends at 40.
				if (structCfg.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_FIndex_Settings_240.m_FFormat == 2)
				{
					return 15;
				}
			}
			else if (structCfg.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_FIndex_Settings.m_FFormat == 1)
			{
				return 28;
			}
			return 40;
		}

		/// <summary>
		/// Decides the frame count to lay out from the format settings and the number of indexes on
		/// the first item. APS layouts use the 240 settings: format 2 is fixed at 15, format 0
		/// picks the smallest of 15, 25 or 40 that holds numIndexFirst, and other formats pick 25
		/// or 40. Non-APS layouts give 28 for format 1 and 40 for format 2, and otherwise choose
		/// between 28 and 40. For example, an APS ID with format 0 and numIndexFirst 20 gets 25,
		/// and an automatic non-APS layout with 30 gets 40.
		/// </summary>
		public static int GetIndexNum(int indexID, int numIndexFirst, CONFIGXML structCfg, CTalmevexLogCommon2 outimageCreateLog)
		{
			CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("IndexPrint GetIndexNum () インデックスID:{0}", indexID));
			if (IsCustom(indexID))
			{
				// Custom layouts ignore the format settings; their count comes from the custom
				// file, and the custom branch of GetMaxIndexNum does not read structCfg, so null
				// is passed.
				return GetMaxIndexNum(indexID, null, 0u);
			}
			if (IsAPS(indexID))
			{
				if (structCfg.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_FIndex_Settings_240.m_FFormat == 2)
				{
					return 15;
				}
				if (structCfg.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_FIndex_Settings_240.m_FFormat == 0)
				{
					// The boundaries are inclusive: exactly 15 still gives 15, and 16 moves up to
					// 25.
					if (numIndexFirst <= 15)
					{
						return 15;
					}
					if (numIndexFirst <= 25)
					{
						return 25;
					}
					return 40;
				}
				// Reached by APS formats other than 0 and 2; these formats skip the 15 step.
				if (numIndexFirst <= 25)
				{
					return 25;
				}
				return 40;
			}
			if (structCfg.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_FIndex_Settings.m_FFormat == 1)
			{
				CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("IndexPrint GetIndexNum () インデックスID:{0}  return 28", indexID));
				return 28;
			}
			if (structCfg.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_FIndex_Settings.m_FFormat == 2)
			{
				CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("IndexPrint GetIndexNum () インデックスID:{0}  return 40", indexID));
				return 40;
			}
			// Automatic choice for non-APS layouts: up to and including 28 indexes use the 28
			// layout.
			if (numIndexFirst <= 28)
			{
				CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("IndexPrint GetIndexNum () インデックスID:{0}  Auto  return 28", indexID));
				return 28;
			}
			CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("IndexPrint GetIndexNum () インデックスID:{0}  Auto  return 40", indexID));
			return 40;
		}

		/// <summary>
		/// Finds the fixed section in the same family as indexID whose stored count equals komaNum.
		/// The family is the set of IDs sharing indexID % 1000, tried in the order r, r+1000 and so
		/// on while below 5000. For indexID 2017 the candidates are 17, 1017, 2017, 3017 and 4017,
		/// and the first match is returned.
		/// </summary>
		public static int CheckIndexID(int indexID, int komaNum)
		{
			int fixIndexID = 0;
			fixIndexID = indexID % 1000;
			while (fixIndexID < 5000)
			{
				string sectionkeyPrefix = string.Copy(CCommonCtrlConfig.contConfig.idxKey.IDX_SECTION_PREFIX);
				string sectionName = sectionkeyPrefix + fixIndexID.ToString();
				string key = CCommonCtrlConfig.contConfig.idxKey.IDX_COUNT;
				// Counts are read from the fixed file with 0 as the default, so a missing section
				// never matches a positive komaNum.
				int imageMaxNum = (int)ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileInt(sectionName, key, 0, CCommonCtrlConfig.contConfig.PathReference.FixIDX);
				if (imageMaxNum == komaNum)
				{
					return fixIndexID;
				}
				fixIndexID += 1000;
			}
			// For a non-negative indexID the loop leaves the value at 5000 plus indexID % 1000.
			// That exceeds 5000 whenever the remainder is non-zero, which hands the search to
			// GetAutoIndexID; only a remainder of 0 returns indexID unchanged.
			if (fixIndexID > 5000)
			{
				fixIndexID = GetAutoIndexID(indexID, komaNum);
			}
			else
			{
				fixIndexID = indexID;
			}
			return fixIndexID;
		}

		/// <summary>
		/// Scans the same 1000-apart family as CheckIndexID for a section whose count equals
		/// indexNum, and retries with a fallback count when none matches. The do-while is driven by
		/// continue and break: a miss on 40 retries with 18, a miss on 18 retries with 12, and a
		/// miss on 12 leaves with 0. Starting from 28, a miss sets 25 and the very next test turns
		/// that into 40, so 25 is scanned only when it is the starting value. A starting count
		/// outside this chain that misses returns indexID.
		/// </summary>
		public static int GetAutoIndexID(int indexID, int indexNum)
		{
			int fixIndexID = 0;
			do
			{
				// The first matching ID in increasing order wins. The break leaves only this for
				// loop, and the tests below then see a non-zero fixIndexID.
				for (int id = indexID % 1000; id < 5000; id += 1000)
				{
					string sectionkeyPrefix = string.Copy(CCommonCtrlConfig.contConfig.idxKey.IDX_SECTION_PREFIX);
					string sectionName = sectionkeyPrefix + id.ToString();
					string key = CCommonCtrlConfig.contConfig.idxKey.IDX_COUNT;
					uint num = ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileInt(sectionName, key, 0, CCommonCtrlConfig.contConfig.PathReference.FixIDX);
					// num is unsigned and is compared with the int indexNum after promotion, so a
					// negative indexNum can never match.
					if (num == indexNum)
					{
						fixIndexID = id;
						break;
					}
				}
				if (indexNum == 28 && fixIndexID == 0)
				{
					indexNum = 25;
				}
				if (indexNum == 25 && fixIndexID == 0)
				{
					indexNum = 40;
					continue;
				}
				if (indexNum == 40 && fixIndexID == 0)
				{
					indexNum = 18;
					continue;
				}
				if (indexNum == 18 && fixIndexID == 0)
				{
					indexNum = 12;
					continue;
				}
				if (indexNum == 12 && fixIndexID == 0)
				{
					indexNum = 15;
					break;
				}
				// A match ends the search; a starting count that none of the tests above handled
				// falls through to returning the input ID.
				if (fixIndexID != 0)
				{
					break;
				}
				fixIndexID = indexID;
				break;
			}
			while (fixIndexID == 0);
			return fixIndexID;
		}

		/// <summary>
		/// Resolves the section ID actually used for printing. Custom IDs, and APS IDs with format
		/// 2, pass through unchanged. Non-APS IDs with format 1 or 2 are forced to a 28- or
		/// 40-frame sibling through CheckIndexID. Everything else first computes the frame count
		/// with GetIndexNum, then prefers the only-format mapping for FCode and falls back to
		/// GetAutoIndexID with that count.
		/// </summary>
		public static int GetIndexID(int indexID, int numIndexFirst, CONFIGXML structCfg, uint FCode, CTalmevexLogCommon2 outimageCreateLog)
		{
			if (IsCustom(indexID))
			{
				return indexID;
			}
			// APS IDs whose format is not 2 skip the forced-format branch and go through the
			// count-based path below.
			if (IsAPS(indexID))
			{
				if (structCfg.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_FIndex_Settings_240.m_FFormat == 2)
				{
					return indexID;
				}
			}
			else
			{
				if (structCfg.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_FIndex_Settings.m_FFormat == 1)
				{
					return CheckIndexID(indexID, 28);
				}
				if (structCfg.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_FIndex_Settings.m_FFormat == 2)
				{
					return CheckIndexID(indexID, 40);
				}
			}
			int indexMaxNum = GetIndexNum(indexID, numIndexFirst, structCfg, CCommonLog.outimageCreateLog);
			int fixIndexID = 0;
			IndexOnlyFormatManage indexOnlyFormatManage = new IndexOnlyFormatManage();
			fixIndexID = indexOnlyFormatManage.GetOnlyFormatID(indexID, FCode, CCommonCtrlConfig.contConfig.PathReference.FixIDX);
			// 0 from GetOnlyFormatID means no mapping exists for this FCode, so the family search
			// picks a section by frame count.
			if (fixIndexID == 0)
			{
				fixIndexID = GetAutoIndexID(indexID, indexMaxNum);
			}
			return fixIndexID;
		}

		/// <summary>
		/// IDs strictly greater than 10000 are custom; 10000 itself is not.
		/// </summary>
		public static bool IsCustom(int indexID)
		{
			if (indexID > 10000)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// The range is inclusive, so 13001 and 14000 both count as contact layouts, and each of
		/// them is also custom by IsCustom.
		/// </summary>
		public static bool IsContactIndex(int indexID)
		{
			if (indexID >= 13001 && indexID <= 14000)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// APS is tested differently for each kind of ID. A custom ID must lie in 11001 to 12000
		/// inclusive, while a fixed ID qualifies when its last three digits fall between 100 and
		/// 200 inclusive. So 1150 and 3100 are APS, and 1201 is not.
		/// </summary>
		public static bool IsAPS(int indexID)
		{
			if (IsCustom(indexID))
			{
				if (indexID < 11001 || indexID > 12000)
				{
					return false;
				}
				return true;
			}
			// The modulo ignores the thousands digit, so every member of a 1000-apart family gets
			// the same APS answer.
			if (indexID % 1000 < 100 || indexID % 1000 > 200)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returns how many index pages a contact print needs. It loads the grid with
		/// SetCPIndexInfo, sums the frames of all pieces, then divides and rounds up. For the short
		/// type (0) without line changes the divisor is the number of cells per page. With line
		/// changes each piece takes one row, so the piece count is divided by the rows per page.
		/// The long type adds the leading blanks before dividing. For example, 25 frames on a 4 by
		/// 3 grid give 25 / 12 = 2 remainder 1, so 3 pages.
		/// </summary>
		public static int GetCPIndexInfo(int indexID, T_CPIndexPieceInfo Info)
		{
			// The ref call fills this method's Info parameter, so the reads below see the grid
			// just loaded from the custom file.
			SetCPIndexInfo(indexID, ref Info);
			int HeadBlank = Info.HeadBlank;
			int chLine = Info.ChangeLine;
			_ = Info.FrameNumX;
			int FrameNumY = Info.FrameNumY;
			int FrameNumXY = Info.FrameNumXY;
			int AllFrameNum = 0;
			for (int pno = 0; pno < Info.PieceNum; pno++)
			{
				AllFrameNum += Info.FrameNum[pno];
			}
			int total = 0;
			// With no frames the page count stays 0. The divisors cannot be 0 here, because
			// SetCPIndexInfo raises column and row counts below 1 to 1.
			if (AllFrameNum != 0)
			{
				if (Info.Long_Short_Type == 0)
				{
					if (chLine == 0)
					{
						total = AllFrameNum / FrameNumXY;
						if ((AllFrameNum % FrameNumXY) != 0)
						{
							total++;
						}
					}
					else
					{
						// In a changed-line layout, 7 pieces with 3 rows per page need 7 / 3 = 2
						// remainder 1, so 3 pages, whatever the frame count of each piece.
						total = Info.PieceNum / FrameNumY;
						if ((Info.PieceNum % FrameNumY) != 0)
						{
							total++;
						}
					}
				}
				else
				{
					// In a long layout, 2 leading blanks plus 22 frames on 12 cells per page give
					// exactly 24 / 12 = 2 pages.
					total = (HeadBlank + AllFrameNum) / FrameNumXY;
					if (((HeadBlank + AllFrameNum) % FrameNumXY) != 0)
					{
						total++;
					}
				}
			}
			return total;
		}

		/// <summary>
		/// Loads the head blank, line-change mode and column and row counts for a custom section
		/// into Info. Column and row counts below 1, including the 0 default for missing keys,
		/// become 1. The Org_ fields keep the unhalved values; for a full panorama the working
		/// column count and head blank are halved. For example, 5 columns and 3 rows give
		/// Org_FrameNumXY 15, and with panorama the working grid is 2 by 3, or 6 cells.
		/// </summary>
		public static void SetCPIndexInfo(int indexID, ref T_CPIndexPieceInfo Info)
		{
			string sectionkeyPrefix = string.Copy(CCommonCtrlConfig.contConfig.idxKey.IDX_SECTION_PREFIX);
			string sectionName = sectionkeyPrefix + indexID.ToString();
			// Always reads the custom file, whatever the ID, so callers pass the ID of a custom
			// section.
			int headBlank = (int)ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileInt(sectionName, CCommonCtrlConfig.contConfig.idxKey.IDX_HEAD_BLANK, 0, CCommonCtrlConfig.contConfig.PathReference.CustomIDX);
			int chLine = (int)ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileInt(sectionName, CCommonCtrlConfig.contConfig.idxKey.IDX_CHANGE_LINE_PIECE, 0, CCommonCtrlConfig.contConfig.PathReference.CustomIDX);
			int FrameNumX = (int)ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileInt(sectionName, CCommonCtrlConfig.contConfig.idxKey.IDX_SX, 0, CCommonCtrlConfig.contConfig.PathReference.CustomIDX);
			int FrameNumY = (int)ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileInt(sectionName, CCommonCtrlConfig.contConfig.idxKey.IDX_SY, 0, CCommonCtrlConfig.contConfig.PathReference.CustomIDX);
			if (FrameNumX < 1)
			{
				FrameNumX = 1;
			}
			if (FrameNumY < 1)
			{
				FrameNumY = 1;
			}
			int FrameNumXY = FrameNumX * FrameNumY;
			// The original head blank and sizes are stored before the panorama branch, so
			// GetCPIndexRectNo can map halved cell numbers back onto the real grid.
			Info.HeadBlank = (Info.Org_HeadBlank = headBlank);
			Info.ChangeLine = chLine;
			Info.FrameNumX = (Info.Org_FrameNumX = FrameNumX);
			Info.FrameNumY = FrameNumY;
			Info.FrameNumXY = (Info.Org_FrameNumXY = FrameNumXY);
			if (Info.IsFullPanorama)
			{
				// This is integer halving: 5 columns become 2, and 1 column becomes 0 before the
				// clamp restores it to 1.
				FrameNumX /= 2;
				if (FrameNumX < 1)
				{
					FrameNumX = 1;
				}
				FrameNumXY = FrameNumX * FrameNumY;
				Info.FrameNumX = FrameNumX;
				Info.FrameNumXY = FrameNumXY;
				Info.HeadBlank = headBlank / 2;
			}
		}

		/// <summary>
		/// Converts a frame number counted over the whole job into its position within piece
		/// PieceNo, by subtracting the frames of all earlier pieces. With pieces of 3 and 4 frames,
		/// frame 5 in piece 1 is at position 5 - 3 = 2.
		/// </summary>
		public static int GetCPIndexFrameNoInPiece(int PieceNo, int FrameNo, int FrameNumX, int FrameNumY, int FrameNumXY, T_CPIndexPieceInfo Info)
		{
			int allFrameNum = 0;
			for (int pno = 0; pno < PieceNo; pno++)
			{
				for (int f_no = 0; f_no < Info.FrameNum[pno]; f_no++)
				{
					allFrameNum++;
				}
			}
			return FrameNo - allFrameNum;
		}

		/// <summary>
		/// Finds which piece holds a zero-based frame number by walking the pieces and counting
		/// frames until the running total passes FrameNo. With pieces of 3 and 4 frames, frames 0
		/// to 2 are in piece 0 and frames 3 to 6 in piece 1. A frame beyond the last piece returns
		/// 0, and so does any frame when every piece is empty.
		/// </summary>
		public static int GetCPIndexPieceNo(int FrameNo, int FrameNumX, int FrameNumY, int FrameNumXY, T_CPIndexPieceInfo Info)
		{
			int pieceNo = 0;
			int allFrameNum = 0;
			for (int pno = 0; pno < Info.PieceNum; pno++)
			{
				for (int f_no = 0; f_no < Info.FrameNum[pno]; f_no++)
				{
					allFrameNum++;
					if (FrameNo < allFrameNum)
					{
						pieceNo = pno;
						return pieceNo;
					}
				}
			}
			return pieceNo;
		}

		/// <summary>
		/// Decides whether a frame belongs on the page numbered Info.IndexPrintNo, which starts at
		/// 1. Short layouts without line changes take the half-open range of FrameNumXY frames for
		/// that page. With line changes, the frame's piece must sit on a row of that page, and the
		/// frame must fall within the first FrameNumX positions of its piece. Long layouts shift
		/// the range back by the head blank.
		/// </summary>
		public static bool IsCPIndexTarget(int FrameNo, T_CPIndexPieceInfo Info)
		{
			int HeadBlank = Info.HeadBlank;
			int chLine = Info.ChangeLine;
			int FrameNumX = Info.FrameNumX;
			int FrameNumY = Info.FrameNumY;
			int FrameNumXY = Info.FrameNumXY;
			if (Info.Long_Short_Type == 0)
			{
				if (chLine == 0)
				{
					// On a 12-cell grid, page 2 covers frames 12 to 23, and frame 24 already
					// belongs to page 3.
					int front = (Info.IndexPrintNo - 1) * FrameNumXY;
					if (FrameNo < front)
					{
						return false;
					}
					front += FrameNumXY;
					if (FrameNo >= front)
					{
						return false;
					}
					return true;
				}
				int pno = GetCPIndexPieceNo(FrameNo, FrameNumX, FrameNumY, FrameNumXY, Info);
				// Pieces map to rows, FrameNumY rows to a page, so piece 7 with 3 rows lands on
				// page 7 / 3 + 1 = 3.
				if (pno / FrameNumY + 1 != Info.IndexPrintNo)
				{
					return false;
				}
				int f_no = GetCPIndexFrameNoInPiece(pno, FrameNo, FrameNumX, FrameNumY, FrameNumXY, Info);
				if (f_no < FrameNumX)
				{
					return true;
				}
				return false;
			}
			// The head blank takes the first cells of page 1. With 2 blanks and 12 cells, page 1
			// covers frames -2 to 9 and page 2 covers frames 10 to 21.
			int pFormat = (Info.IndexPrintNo - 1) * FrameNumXY - HeadBlank;
			if (FrameNo < pFormat)
			{
				return false;
			}
			pFormat += FrameNumXY;
			if (FrameNo >= pFormat)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returns the cell on the page grid where a frame is drawn. Short layouts without line
		/// changes fill cells in order. Mode 1 starts each piece on its own row at the left, and
		/// other modes push a piece shorter than a row to the right by its unused cells. For full
		/// panorama, the cell found on the halved grid is doubled back onto the original grid, with
		/// a correction for odd column counts, and becomes 0 when the two-cell span would reach
		/// past the last cell.
		/// </summary>
		public static int GetCPIndexRectNo(int FrameNo, T_CPIndexPieceInfo Info)
		{
			int HeadBlank = Info.HeadBlank;
			int chLine = Info.ChangeLine;
			int FrameNumX = Info.FrameNumX;
			int FrameNumY = Info.FrameNumY;
			int FrameNumXY = Info.FrameNumXY;
			int rectNo = 0;
			if (Info.Long_Short_Type == 0)
			{
				if (chLine == 0)
				{
					rectNo = FrameNo % FrameNumXY;
				}
				else
				{
					// pno % FrameNumY gives the row on the current page, so with 4 columns and 3
					// rows, piece 4 starts at cell 1 * 4 = 4.
					int pno = GetCPIndexPieceNo(FrameNo, FrameNumX, FrameNumY, FrameNumXY, Info);
					int f_no = GetCPIndexFrameNoInPiece(pno, FrameNo, FrameNumX, FrameNumY, FrameNumXY, Info);
					if (chLine == 1)
					{
						rectNo = pno % FrameNumY * FrameNumX + f_no;
					}
					else
					{
						// This right-aligns short pieces: a 2-frame piece on a 4-column row gets
						// backBlank 2, so its frames go in columns 2 and 3.
						int backBlank = 0;
						if (Info.FrameNum[pno] < FrameNumX)
						{
							backBlank = FrameNumX - Info.FrameNum[pno];
						}
						rectNo = pno % FrameNumY * FrameNumX + f_no + backBlank;
					}
				}
				if (Info.IsFullPanorama)
				{
					// Doubling alone fits only even original widths. With Org_FrameNumX 5 the
					// halved grid has 2 columns, so halved cell 2 doubles to 4, and the correction
					// adds (4 + 1) / 5 = 1, giving cell 5, the first cell of the second original
					// row.
					rectNo *= 2;
					if ((Info.Org_FrameNumX % 2) != 0)
					{
						rectNo += (rectNo + 1) / Info.Org_FrameNumX;
					}
					// A panorama frame spans cells rectNo and rectNo + 1, so a start on the last
					// cell or beyond is replaced by 0.
					if (rectNo + 1 >= Info.Org_FrameNumXY)
					{
						rectNo = 0;
					}
				}
			}
			else if (Info.IsFullPanorama)
			{
				// HeadBlank here is the halved value set by SetCPIndexInfo. The doubled position
				// wraps on each page of the original grid, and the same odd-width correction
				// follows.
				rectNo = (FrameNo + HeadBlank) * 2 % Info.Org_FrameNumXY;
				if ((Info.Org_FrameNumX % 2) != 0)
				{
					rectNo += (rectNo + 1) / Info.Org_FrameNumX;
				}
				if (rectNo + 1 >= Info.Org_FrameNumXY)
				{
					rectNo = 0;
				}
			}
			else
			{
				rectNo = (FrameNo + HeadBlank) % FrameNumXY;
			}
			return rectNo;
		}

		/// <summary>
		/// Picks the print length, in the index file's units, for a layout on paper of width
		/// paperW. The layout is first resolved with GetIndexID. Then the paper-size pair and the
		/// width and height keys are read from the custom or fixed file. The pair is reordered
		/// against width and height, and the first value is raised to at least 890. One of the two
		/// values is returned, depending on which fits the paper (with 10 extra allowed) and on
		/// LengthMin, and the result is logged.
		/// </summary>
		public static int GetIndexPrintLength(int indexID, int numIndexFirst, CONFIGXML structCfg, int LengthMin, int paperW, uint FCode)
		{
			int fixIndexID = GetIndexID(indexID, numIndexFirst, structCfg, FCode, CCommonLog.outimageCreateLog);
			string sectionkeyPrefix = string.Copy(CCommonCtrlConfig.contConfig.idxKey.IDX_SECTION_PREFIX);
			string sectionName = sectionkeyPrefix + fixIndexID.ToString();
			string key1 = CCommonCtrlConfig.contConfig.idxKey.IDX_PAPERSIZE;
			string key2 = CCommonCtrlConfig.contConfig.idxKey.IDX_WIDTH;
			string key3 = CCommonCtrlConfig.contConfig.idxKey.IDX_HEIGHT;
			string cropRectA = null;
			string idxFileName;
			if (IsCustom(fixIndexID))
			{
				idxFileName = CCommonCtrlConfig.contConfig.PathReference.CustomIDX;
			}
			else
			{
				idxFileName = CCommonCtrlConfig.contConfig.PathReference.FixIDX;
			}
			StringBuilder read_text1 = new StringBuilder(64);
			// A missing paper-size key yields the default "0,0". The first two parts after
			// splitting on commas and spaces are parsed as integers, so text with fewer than two
			// parts, or with non-numeric parts, throws.
			ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileString(sectionName, key1, "0,0", read_text1, 64u, idxFileName);
			cropRectA = read_text1.ToString();
			string[] cropRect = cropRectA.Split(',', ' ');
			int w = (int)ZENROTIX.WIN32API.CTalmevexWin32API.GetPrivateProfileInt(sectionName, key2, 0, idxFileName);
			int h = (int)ZENROTIX.WIN32API.CTalmevexWin32API.GetPrivateProfileInt(sectionName, key3, 0, idxFileName);
			if (w == 0)
			{
				CCommonLog.outimageCreateLog.LogToMemory(0, "IndexInfoFileReadErr:");
				CCommonLog.outimageCreateLog.LogToMemory(0, "FileName:" + idxFileName + " Section:" + sectionName + " key:" + key2);
			}
			if (h == 0)
			{
				CCommonLog.outimageCreateLog.LogToMemory(0, "IndexInfoFileReadErr:");
				CCommonLog.outimageCreateLog.LogToMemory(0, "FileName:" + idxFileName + " Section:" + sectionName + " key:" + key3);
			}
			// A side counts as fitting the paper when it is no more than 10 over the given width.
			paperW += 10;
			int val = int.Parse(cropRect[0]);
			int val2 = int.Parse(cropRect[1]);
			// The pair is swapped with three XORs whenever it is ordered the same way as width and
			// height. Afterwards val is never larger than val2 when width exceeds height, and
			// never smaller when height exceeds width.
			if (val > val2 && w > h || val < val2 && w < h)
			{
				val ^= val2;
				val2 ^= val;
				val ^= val2;
			}
			// 890 is a floor for the first value only; val2 is returned unclamped.
			if (val < 890)
			{
				val = 890;
			}
			// When val is the longer side, it is used only if it overflows the paper while val2
			// fits. For 1270 and 890 on 1200 paper (1210 with the margin) the result is 1270; on
			// 1300 paper it is 890.
			if (val > val2)
			{
				if (val > paperW && val2 <= paperW)
				{
					CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("*****result={0}", val));
					return val;
				}
				CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("*****result={0}", val2));
				return val2;
			}
			// When val is not the longer side, it is used only if val2 fits the paper and val
			// reaches LengthMin; otherwise val2 is returned.
			if (val2 <= paperW && val >= LengthMin)
			{
				CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("*****result={0}", val));
				return val;
			}
			CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("*****result={0}", val2));
			return val2;
		}

		/// <summary>
		/// Makes the same length choice as the ID-based overload, but for a section and file named
		/// by the caller. It logs its arguments and a missing paper-size key, but not the chosen
		/// value.
		/// </summary>
		public static int GetIndexPrintLength(string section, string idxFilePath, int LengthMin, int paperW)
		{
			string key1 = CCommonCtrlConfig.contConfig.idxKey.IDX_PAPERSIZE;
			string key2 = CCommonCtrlConfig.contConfig.idxKey.IDX_WIDTH;
			string key3 = CCommonCtrlConfig.contConfig.idxKey.IDX_HEIGHT;
			CCommonLog.outimageCreateLog.LogToMemory(3, "GetIndexPrintLength() : " + section + " : " + idxFilePath + ": " + LengthMin.ToString() + " : " + paperW);
			StringBuilder read_textBase = new StringBuilder(64);
			ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileString(section, key1, "0,0", read_textBase, 64u, idxFilePath);
			string read_text1 = read_textBase.ToString();
			// The default "0,0" marks a missing key. Parsing still goes on, giving 0 for both
			// values, so val becomes 890.
			if (read_text1 == "0,0")
			{
				CCommonLog.outimageCreateLog.LogToMemory(0, "IndexInfoFileReadErr:");
				CCommonLog.outimageCreateLog.LogToMemory(0, "FileName:" + idxFilePath + " Section:" + section + " key:" + key1);
			}
			int w = (int)ZENROTIX.WIN32API.CTalmevexWin32API.GetPrivateProfileInt(section, key2, 0, idxFilePath);
			int h = (int)ZENROTIX.WIN32API.CTalmevexWin32API.GetPrivateProfileInt(section, key3, 0, idxFilePath);
			if (w == 0)
			{
				CCommonLog.outimageCreateLog.LogToMemory(0, "IndexInfoFileReadErr:");
				CCommonLog.outimageCreateLog.LogToMemory(0, "FileName:" + idxFilePath + " Section:" + section + " key:" + key2);
			}
			if (h == 0)
			{
				CCommonLog.outimageCreateLog.LogToMemory(0, "IndexInfoFileReadErr:");
				CCommonLog.outimageCreateLog.LogToMemory(0, "FileName:" + idxFilePath + " Section:" + section + " key:" + key3);
			}
			string[] cropRect = read_text1.Split(',', ' ');
			paperW += 10;
			int val = int.Parse(cropRect[0]);
			int val2 = int.Parse(cropRect[1]);
			if (val > val2 && w > h || val < val2 && w < h)
			{
				val ^= val2;
				val2 ^= val;
				val ^= val2;
			}
			if (val < 890)
			{
				val = 890;
			}
			if (val > val2)
			{
				if (val > paperW && val2 <= paperW)
				{
					return val;
				}
				return val2;
			}
			if (val2 <= paperW && val >= LengthMin)
			{
				return val;
			}
			return val2;
		}

		/// <summary>
		/// Reports whether the index print must be rotated. It uses the same paper-size, width and
		/// height reads, the same swap and the same 890 floor as GetIndexPrintLength. The section
		/// comes from the ID (custom or fixed file) or, for a label index, from the label file
		/// info. In the first branch it returns false exactly where the length choice would keep
		/// val; in the second branch only whether val2 fits the padded paper decides.
		/// </summary>
		public static bool NeedIndexPrintRotate(int indexID, int LengthMin, int paperW, CompositeImage.LabelIndexFileInfo strLblIdxFileInfo)
		{
			string[] cropRectCP = null;
			string idxFileName;
			string sectionName;
			int valueW;
			int valueH;
			if (!strLblIdxFileInfo.bIsLblIndex)
			{
				string sectionkeyPrefix = string.Copy(CCommonCtrlConfig.contConfig.idxKey.IDX_SECTION_PREFIX);
				sectionName = sectionkeyPrefix + indexID.ToString();
				string key = CCommonCtrlConfig.contConfig.idxKey.IDX_PAPERSIZE;
				string key2 = CCommonCtrlConfig.contConfig.idxKey.IDX_WIDTH;
				string key3 = CCommonCtrlConfig.contConfig.idxKey.IDX_HEIGHT;
				if (IsCustom(indexID))
				{
					idxFileName = CCommonCtrlConfig.contConfig.PathReference.CustomIDX;
				}
				else
				{
					idxFileName = CCommonCtrlConfig.contConfig.PathReference.FixIDX;
				}
				StringBuilder read_textBase = new StringBuilder(64);
				ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileString(sectionName, key, "0,0", read_textBase, 64u, idxFileName);
				string read_text1 = read_textBase.ToString();
				if (read_text1 == "0,0")
				{
					CCommonLog.outimageCreateLog.LogToMemory(0, "IndexInfoFileReadErr:");
					CCommonLog.outimageCreateLog.LogToMemory(0, "FileName:" + idxFileName + " Section:" + sectionName + " key:" + key);
				}
				cropRectCP = read_text1.Split(',', ' ');
				valueW = (int)ZENROTIX.WIN32API.CTalmevexWin32API.GetPrivateProfileInt(sectionName, key2, 0, idxFileName);
				valueH = (int)ZENROTIX.WIN32API.CTalmevexWin32API.GetPrivateProfileInt(sectionName, key3, 0, idxFileName);
				if (valueW == 0)
				{
					CCommonLog.outimageCreateLog.LogToMemory(0, "IndexInfoFileReadErr:");
					CCommonLog.outimageCreateLog.LogToMemory(0, "FileName:" + idxFileName + " Section:" + sectionName + " key:" + key2);
				}
				if (valueH == 0)
				{
					CCommonLog.outimageCreateLog.LogToMemory(0, "IndexInfoFileReadErr:");
					CCommonLog.outimageCreateLog.LogToMemory(0, "FileName:" + idxFileName + " Section:" + sectionName + " key:" + key3);
				}
			}
			else
			{
				sectionName = strLblIdxFileInfo.stLblSecName;
				string key = CCommonCtrlConfig.contConfig.idxKey.IDX_PAPERSIZE;
				string key2 = CCommonCtrlConfig.contConfig.idxKey.IDX_WIDTH;
				string key3 = CCommonCtrlConfig.contConfig.idxKey.IDX_HEIGHT;
				StringBuilder read_textBase = new StringBuilder(64);
				ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileString(sectionName, key, "0,0", read_textBase, 64u, strLblIdxFileInfo.stLblFilePath);
				string read_text1 = read_textBase.ToString();
				if (read_text1 == "0,0")
				{
					CCommonLog.outimageCreateLog.LogToMemory(0, "IndexInfoFileReadErr:");
					CCommonLog.outimageCreateLog.LogToMemory(0, "FileName:" + strLblIdxFileInfo.stLblFilePath + " Section:" + sectionName + " key:" + key);
				}
				cropRectCP = read_text1.Split(',', ' ');
				valueW = (int)ZENROTIX.WIN32API.CTalmevexWin32API.GetPrivateProfileInt(sectionName, key2, 0, strLblIdxFileInfo.stLblFilePath);
				valueH = (int)ZENROTIX.WIN32API.CTalmevexWin32API.GetPrivateProfileInt(sectionName, key3, 0, strLblIdxFileInfo.stLblFilePath);
				if (valueW == 0)
				{
					CCommonLog.outimageCreateLog.LogToMemory(0, "IndexInfoFileReadErr:");
					CCommonLog.outimageCreateLog.LogToMemory(0, "FileName:" + strLblIdxFileInfo.stLblFilePath + " Section:" + sectionName + " key:" + key2);
				}
				if (valueH == 0)
				{
					CCommonLog.outimageCreateLog.LogToMemory(0, "IndexInfoFileReadErr:");
					CCommonLog.outimageCreateLog.LogToMemory(0, "FileName:" + strLblIdxFileInfo.stLblFilePath + " Section:" + sectionName + " key:" + key3);
				}
			}
			paperW += 10;
			int val = int.Parse(cropRectCP[0]);
			int val2 = int.Parse(cropRectCP[1]);
			if (val > val2 && valueW > valueH || val < val2 && valueW < valueH)
			{
				val ^= val2;
				val2 ^= val;
				val ^= val2;
			}
			if (val < 890)
			{
				val = 890;
			}
			// When val is the longer side, there is no rotation only if val overflows the padded
			// paper width while val2 fits; any other combination rotates.
			if (val > val2)
			{
				if (val > paperW && val2 <= paperW)
				{
					return false;
				}
				return true;
			}
			// When val is not the longer side, there is no rotation whenever val2 fits the padded
			// width.
			if (val2 <= paperW)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Reports whether an index area is printed. The area's enable key must be non-zero. For
		/// the frame-related areas (KOMA, plus CENTER_P and RIGHT_CP for non-label indexes), the
		/// matching height key with suffix 1, 3 or 2 must also be non-zero. Other areas need the
		/// enable key to be exactly 1, so a value such as 2 counts as disabled.
		/// </summary>
		public static bool IsAreaString(int ID, INDEX_AREA subKey, CompositeImage.LabelIndexFileInfo strLblIdxInfo)
		{
			string idxSecName;
			string idxFileName;
			string keyname;
			if (!strLblIdxInfo.bIsLblIndex)
			{
				string sectionkeyPrefix = string.Copy(CCommonCtrlConfig.contConfig.idxKey.IDX_SECTION_PREFIX);
				idxSecName = sectionkeyPrefix + ID.ToString();
				// The enable key name is the prefix followed by the numeric value of the
				// INDEX_AREA member.
				keyname = CCommonCtrlConfig.contConfig.idxKey.IDX_COMP_ENABLE_PREFIX + ((int)subKey).ToString();
				if (IsCustom(ID))
				{
					idxFileName = CCommonCtrlConfig.contConfig.PathReference.CustomIDX;
				}
				else
				{
					idxFileName = CCommonCtrlConfig.contConfig.PathReference.FixIDX;
				}
				if (ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileInt(idxSecName, keyname, 0, idxFileName) == 0)
				{
					return false;
				}
				if (subKey == INDEX_AREA.CENTER_P)
				{
					if (ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileInt(idxSecName, CCommonCtrlConfig.contConfig.idxKey.IDX_KOMA_H_PREFIX + "2", 0, idxFileName) == 0)
					{
						return false;
					}
					return true;
				}
				if (subKey == INDEX_AREA.RIGHT_CP)
				{
					if (ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileInt(idxSecName, CCommonCtrlConfig.contConfig.idxKey.IDX_KOMA_H_PREFIX + "3", 0, idxFileName) == 0)
					{
						return false;
					}
					return true;
				}
				if (subKey == INDEX_AREA.KOMA)
				{
					if (ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileInt(idxSecName, CCommonCtrlConfig.contConfig.idxKey.IDX_KOMA_H_PREFIX + "1", 0, idxFileName) == 0)
					{
						return false;
					}
					return true;
				}
			}
			else
			{
				idxSecName = strLblIdxInfo.stLblSecName;
				idxFileName = strLblIdxInfo.stLblFilePath;
				keyname = CCommonCtrlConfig.contConfig.idxKey.IDX_COMP_ENABLE_PREFIX + ((int)subKey).ToString();
				if (ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileInt(idxSecName, keyname, 0, idxFileName) == 0)
				{
					return false;
				}
				if (subKey == INDEX_AREA.KOMA)
				{
					if (ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileInt(idxSecName, CCommonCtrlConfig.contConfig.idxKey.IDX_KOMA_H_PREFIX + "1", 0, idxFileName) == 0)
					{
						return false;
					}
					return true;
				}
			}
			// Reached only by areas with no dedicated height check; the enable key is read again
			// and must equal 1.
			if (ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileInt(idxSecName, keyname, 0, idxFileName) == 1)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Builds the font and placement record for one index area. It selects the section and file
		/// and reads the 14-field font description, or uses a fixed face for TITLE. It may
		/// recompute the height from a point size, computes the text box from the area's rectangle
		/// and position keys, then sets the alignment and rotates it with the text angle. Last it
		/// reads the text colour, background colour and transparency. komaNo selects the frame
		/// rectangle, fDpiComp scales file coordinates, strSpilOver shifts them, and Info supplies
		/// zoom and panorama data for contact layouts.
		/// </summary>
		public static void GetLogfont(int ID, INDEX_AREA subKey, out LOGFONTPLUS logFont, int komaNo, CompositeImage.LabelIndexFileInfo strLblIdxInfo, float fDpiComp, CompositeImage.SpilOver strSpilOver, Index_Settings indexSetting, T_CPIndexPieceInfo Info)
		{
			string key1 = CCommonCtrlConfig.contConfig.idxKey.IDX_FONT_PREFIX + ((int)subKey).ToString();
			string fontSizeKey = CCommonCtrlConfig.contConfig.idxKey.IDX_FONT_SIZE_PREFIX + ((int)subKey).ToString();
			string fontVerKey = CCommonCtrlConfig.contConfig.idxKey.IDX_FONT_VER_PREFIX + ((int)subKey).ToString();
			string textAreaKey = CCommonCtrlConfig.contConfig.idxKey.IDX_TEXT_AREA_PREFIX + ((int)subKey).ToString();
			string textPositionKey = CCommonCtrlConfig.contConfig.idxKey.IDX_TEXT_POSITION_PREFIX + ((int)subKey).ToString();
			string textColorKey = CCommonCtrlConfig.contConfig.idxKey.IDX_TEXT_COLOR_PREFIX + ((int)subKey).ToString();
			string backColorKey = CCommonCtrlConfig.contConfig.idxKey.IDX_BACK_COLOR_PREFIX + ((int)subKey).ToString();
			string backTransparentKey = CCommonCtrlConfig.contConfig.idxKey.IDX_BACK_TRANSPARENT_PREFIX + ((int)subKey).ToString();
			string dpiKey = CCommonCtrlConfig.contConfig.idxKey.IDX_DPI;
			string textDegreeKey = CCommonCtrlConfig.contConfig.idxKey.IDX_TEXT_DEGREE_PREFIX + ((int)subKey).ToString();
			// Starting from default means any field not set below keeps its zero value.
			logFont = default(LOGFONTPLUS);
			bool bContactIndex = false;
			string idxFileName;
			string sectionName;
			if (!strLblIdxInfo.bIsLblIndex)
			{
				string sectionkeyPrefix = string.Copy(CCommonCtrlConfig.contConfig.idxKey.IDX_SECTION_PREFIX);
				sectionName = sectionkeyPrefix + ID.ToString();
				if (IsCustom(ID))
				{
					idxFileName = CCommonCtrlConfig.contConfig.PathReference.CustomIDX;
				}
				else
				{
					idxFileName = CCommonCtrlConfig.contConfig.PathReference.FixIDX;
				}
				// Contact handling applies only to non-label indexes; for label indexes
				// bContactIndex stays false.
				bContactIndex = IsContactIndex(ID);
			}
			else
			{
				idxFileName = strLblIdxInfo.stLblFilePath;
				sectionName = strLblIdxInfo.stLblSecName;
			}
			StringBuilder read_textBase = new StringBuilder(128);
			ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileString(sectionName, key1, "Err", read_textBase, 128u, idxFileName);
			int textDegree = (int)ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileInt(sectionName, textDegreeKey, 0, idxFileName);
			string read_text1 = read_textBase.ToString();
			if (read_text1 == "Err")
			{
				CCommonLog.outimageCreateLog.LogToMemory(0, "IndexInfoFileReadErr:");
				CCommonLog.outimageCreateLog.LogToMemory(0, "FileName:" + idxFileName + " Section:" + sectionName + " key:" + key1);
			}
			// Non-title areas need at least 14 comma-separated fields in LOGFONT order, from
			// height to face name. Fewer fields, or the "Err" default, make the parsing throw.
			string[] fontFace = read_text1.Split(',');
			if (subKey != INDEX_AREA.TITLE)
			{
				logFont.lfHeight = int.Parse(fontFace[0]);
				logFont.lfWidth = int.Parse(fontFace[1]);
				logFont.lfEscapement = int.Parse(fontFace[2]);
				logFont.lfOrientation = int.Parse(fontFace[3]);
				logFont.lfWeight = int.Parse(fontFace[4]);
				logFont.lfItalic = int.Parse(fontFace[5]);
				logFont.lfUnderline = int.Parse(fontFace[6]);
				logFont.lfStrikeOut = int.Parse(fontFace[7]);
				logFont.lfCharSet = int.Parse(fontFace[8]);
				logFont.lfOutPrecision = int.Parse(fontFace[9]);
				logFont.lfClipPrecision = int.Parse(fontFace[10]);
				logFont.lfQuality = int.Parse(fontFace[11]);
				logFont.lfPitchAndFamily = int.Parse(fontFace[12]);
				logFont.lfFaceName = string.Copy(fontFace[13]);
			}
			else
			{
				// Titles take only the height from the file; the face name and character set come
				// from messages 3000 and 3018.
				logFont.lfHeight = int.Parse(fontFace[0]);
				logFont.lfWidth = 0;
				logFont.lfEscapement = 0;
				logFont.lfOrientation = 0;
				logFont.lfWeight = 0;
				logFont.lfItalic = 0;
				logFont.lfUnderline = 0;
				logFont.lfStrikeOut = 0;
				logFont.lfCharSet = int.Parse(CMessageMan.getMessage(3018));
				logFont.lfOutPrecision = 3;
				logFont.lfClipPrecision = 2;
				logFont.lfQuality = 2;
				logFont.lfPitchAndFamily = 34;
				logFont.lfFaceName = string.Copy(CMessageMan.getMessage(3000));
			}
			// When the font-version key is 1, a point size overrides the height: the size times
			// the file's DPI, divided by 72, times fDpiComp, truncated. For example, 10 points at
			// 300 DPI with factor 1 give 41. The size key defaults to "0.0", which is not equal to
			// "0", so a missing key gives a height of 0.
			if (ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileInt(sectionName, fontVerKey, 0, idxFileName) == 1)
			{
				StringBuilder read_textBase3 = new StringBuilder(16);
				ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileString(sectionName, fontSizeKey, "0.0", read_textBase3, 16u, idxFileName);
				string read_text5 = read_textBase3.ToString();
				if (read_text5 != "0")
				{
					float read_text6 = ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileInt(sectionName, dpiKey, 0, idxFileName);
					logFont.lfHeight = (int)((double)float.Parse(read_text5) * (double)read_text6 / 72.0 * (double)fDpiComp);
				}
			}
			switch (subKey)
			{
			case INDEX_AREA.KOMA:
			case INDEX_AREA.CENTER_P:
			case INDEX_AREA.RIGHT_CP:
			{
				// Frame rectangles are numbered from 1 in the file, so komaNo 0 reads the key with
				// suffix 1. The four values are left, top, right and bottom.
				string key4 = CCommonCtrlConfig.contConfig.idxKey.IDX_RECT_PREFIX + (komaNo + 1).ToString();
				string key7;
				StringBuilder read_textBase4 = new StringBuilder(64);
				ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileString(sectionName, key4, "Err", read_textBase4, 64u, idxFileName);
				string read_text7 = read_textBase4.ToString();
				if (read_text7 == "Err")
				{
					CCommonLog.outimageCreateLog.LogToMemory(0, "IndexInfoFileReadErr:");
					CCommonLog.outimageCreateLog.LogToMemory(0, "FileName:" + idxFileName + " Section:" + sectionName + " key:" + key4);
				}
				string[] cropRect = read_text7.Split(',', ' ');
				string key5;
				string key6;
				// CENTER_P and RIGHT_CP use the second and third sets of position, height and
				// width keys. KOMA uses the set for its own frame on contact layouts, and the
				// first set otherwise.
				if (subKey == INDEX_AREA.CENTER_P)
				{
					key5 = CCommonCtrlConfig.contConfig.idxKey.IDX_KOMA_POS_PREFIX + "2";
					key6 = CCommonCtrlConfig.contConfig.idxKey.IDX_KOMA_H_PREFIX + "2";
					key7 = CCommonCtrlConfig.contConfig.idxKey.IDX_KOMA_W_PREFIX + "2";
				}
				else if (subKey == INDEX_AREA.RIGHT_CP)
				{
					key5 = CCommonCtrlConfig.contConfig.idxKey.IDX_KOMA_POS_PREFIX + "3";
					key6 = CCommonCtrlConfig.contConfig.idxKey.IDX_KOMA_H_PREFIX + "3";
					key7 = CCommonCtrlConfig.contConfig.idxKey.IDX_KOMA_W_PREFIX + "3";
				}
				else if (bContactIndex)
				{
					key5 = CCommonCtrlConfig.contConfig.idxKey.IDX_KOMA_POS_PREFIX + (komaNo + 1).ToString();
					key6 = CCommonCtrlConfig.contConfig.idxKey.IDX_KOMA_H_PREFIX + (komaNo + 1).ToString();
					key7 = CCommonCtrlConfig.contConfig.idxKey.IDX_KOMA_W_PREFIX + (komaNo + 1).ToString();
				}
				else
				{
					key5 = CCommonCtrlConfig.contConfig.idxKey.IDX_KOMA_POS_PREFIX + "1";
					key6 = CCommonCtrlConfig.contConfig.idxKey.IDX_KOMA_H_PREFIX + "1";
					key7 = CCommonCtrlConfig.contConfig.idxKey.IDX_KOMA_W_PREFIX + "1";
				}
				StringBuilder read_textBase6 = new StringBuilder(64);
				ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileString(sectionName, key5, "Err", read_textBase6, 64u, idxFileName);
				string read_text11 = read_textBase6.ToString();
				if (read_text11 == "Err")
				{
					CCommonLog.outimageCreateLog.LogToMemory(0, "IndexInfoFileReadErr:");
					CCommonLog.outimageCreateLog.LogToMemory(0, "FileName:" + idxFileName + " Section:" + sectionName + " key:" + key5);
				}
				string[] komaPos = read_text11.Split(',', ' ');
				// File coordinates are scaled by fDpiComp, shifted by the spill-over margin, then
				// truncated to int.
				int x = (int)(float.Parse(cropRect[0]) * fDpiComp + strSpilOver.spilLeft);
				int y = (int)(float.Parse(cropRect[1]) * fDpiComp + strSpilOver.spilTop);
				int xo = (int)(float.Parse(cropRect[2]) * fDpiComp + strSpilOver.spilLeft);
				int yo = (int)(float.Parse(cropRect[3]) * fDpiComp + strSpilOver.spilTop);
				int w = xo - x;
				int h = yo - y;
				// Contact frames use their own absolute position keys instead of the rectangle and
				// percentage rules. These are offset by the spill-over width from the file, then
				// zoomed to the output with round-half-up.
				if (bContactIndex && subKey == INDEX_AREA.KOMA)
				{
					int spWidth = (int)ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileInt(sectionName, CCommonCtrlConfig.contConfig.idxKey.IDX_SPILLOVER, 0, idxFileName);
					x = int.Parse(komaPos[0]) + spWidth;
					y = int.Parse(komaPos[1]) + spWidth;
					xo = int.Parse(komaPos[2]) + spWidth;
					yo = int.Parse(komaPos[3]) + spWidth;
					x = (int)((float)x * Info.Zoom_idx2dst + 0.5f);
					y = (int)((float)y * Info.Zoom_idx2dst + 0.5f);
					xo = (int)((float)xo * Info.Zoom_idx2dst + 0.5f);
					yo = (int)((float)yo * Info.Zoom_idx2dst + 0.5f);
					// A panorama frame spans two positions, so the text starts midway between this
					// frame's left edge and the next frame's left edge.
					if (Info.IsFullPanorama)
					{
						string key3 = CCommonCtrlConfig.contConfig.idxKey.IDX_KOMA_POS_PREFIX + (komaNo + 2).ToString();
						StringBuilder read_textBase2 = new StringBuilder(64);
						ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileString(sectionName, key3, "Err", read_textBase2, 64u, idxFileName);
						string read_text15 = read_textBase2.ToString();
						if (read_text15 == "Err")
						{
							CCommonLog.outimageCreateLog.LogToMemory(0, "IndexInfoFileReadErr:");
							CCommonLog.outimageCreateLog.LogToMemory(0, "FileName:" + idxFileName + " Section:" + sectionName + " key:" + key3);
						}
						string[] komaPos2 = read_text15.Split(',', ' ');
						int x2 = int.Parse(komaPos2[0]) + spWidth;
						x2 = (int)((float)x2 * Info.Zoom_idx2dst + 0.5f);
						logFont.PositionX = (x + x2) / 2;
					}
					else
					{
						logFont.PositionX = x;
					}
					logFont.PositionY = y;
					// Width and height here count both edges, so a box from 10 to 19 is 10 wide.
					int width = xo - x + 1;
					int height = yo - y + 1;
					logFont.SizeCX = width;
					logFont.SizeCY = height;
				}
				else
				{
					// The scaled origin is written back into cropRect, so the float.Parse calls
					// below use scaled coordinates, not raw file values.
					cropRect[0] = x.ToString();
					cropRect[1] = y.ToString();
					// komaPos holds horizontal and vertical offsets as percentages of the
					// rectangle, and the width key is a percentage of the rectangle's width.
					int read_text12 = (int)ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileInt(sectionName, key7, 0, idxFileName);
					int horizontal = int.Parse(komaPos[0]);
					// When offset plus width is 100, the box is stretched to the right edge. With
					// w 400 and offset 25, the box starts 100 in and ends exactly at xo.
					if (horizontal + read_text12 == 100)
					{
						logFont.PositionX = int.Parse(cropRect[0]) + w * int.Parse(komaPos[0]) / 100;
						logFont.SizeCX = xo - logFont.PositionX;
					}
					else if (horizontal == 0)
					{
						logFont.PositionX = x;
						logFont.SizeCX = w * read_text12 / 100;
					}
					else
					{
						// In the general case, with w 400, offset 25 and width 50, the box starts
						// 100 to the right of x and is 200 wide.
						logFont.PositionX = int.Parse(cropRect[0]) + w * int.Parse(komaPos[0]) / 100;
						logFont.SizeCX = w * read_text12 / 100;
					}
					StringBuilder read_textBase3 = new StringBuilder(16);
					ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileString(sectionName, key6, "0", read_textBase3, 16u, idxFileName);
					string read_text13 = read_textBase3.ToString();
					// A negative height value places the box above the vertical anchor; its
					// magnitude is used as the height.
					logFont.SizeCY = (int)((double)float.Parse(read_text13) * (double)fDpiComp);
					int Vertical = int.Parse(komaPos[1]);
					if (logFont.SizeCY < 0)
					{
						logFont.SizeCY *= -1;
						if (Vertical == 100)
						{
							// With a negative height and a bottom anchor, the box ends at the
							// rectangle's bottom, and its size is then recomputed as the distance
							// to yo.
							logFont.PositionY = (int)(float.Parse(cropRect[1]) + (float)h * float.Parse(komaPos[1]) / 100f - (float)logFont.SizeCY);
							logFont.SizeCY = yo - logFont.PositionY;
						}
						else if (Vertical == 0)
						{
							// With a negative height and a top anchor, the box sits entirely above
							// the rectangle.
							logFont.PositionY = y - logFont.SizeCY;
						}
						else
						{
							logFont.PositionY = (int)(float.Parse(cropRect[1]) + (float)h * float.Parse(komaPos[1]) / 100f - (float)logFont.SizeCY);
						}
					}
					else if (Vertical == 100)
					{
						// With a positive height and anchor 100, the box starts at the rectangle's
						// bottom edge.
						logFont.PositionY = yo;
					}
					else if (Vertical == 0)
					{
						logFont.PositionY = y;
					}
					else
					{
						logFont.PositionY = (int)(float.Parse(cropRect[1]) + (float)h * float.Parse(komaPos[1]) / 100f);
					}
				}
				break;
			}
			// Areas other than frame text use their text-area rectangle as the box, scaled and
			// shifted like the frame rectangle.
			default:
			{
				StringBuilder read_textBase5 = new StringBuilder(32);
				ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileString(sectionName, textAreaKey, "Err", read_textBase5, 32u, idxFileName);
				string read_text8 = read_textBase5.ToString();
				if (read_text8 == "Err")
				{
					CCommonLog.outimageCreateLog.LogToMemory(0, "IndexInfoFileReadErr:");
					CCommonLog.outimageCreateLog.LogToMemory(0, "FileName:" + idxFileName + " Section:" + sectionName + " key:" + textAreaKey);
				}
				string[] textArea = read_text8.Split(',', ' ');
				int x3 = (int)(float.Parse(textArea[0]) * fDpiComp + strSpilOver.spilLeft);
				int y2 = (int)(float.Parse(textArea[1]) * fDpiComp + strSpilOver.spilTop);
				int xo2 = (int)(float.Parse(textArea[2]) * fDpiComp + strSpilOver.spilLeft);
				int yo2 = (int)(float.Parse(textArea[3]) * fDpiComp + strSpilOver.spilTop);
				logFont.PositionX = x3;
				logFont.PositionY = y2;
				logFont.SizeCX = xo2 - x3;
				logFont.SizeCY = yo2 - y2;
				break;
			}
			}
			if (ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileInt(sectionName, fontVerKey, 0, idxFileName) == 1)
			{
				// LocateH defaults to 1 when the position key is absent; sections whose version
				// key is not 1 use 2.
				logFont.LocateH = (int)ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileInt(sectionName, textPositionKey, 1, idxFileName);
			}
			else
			{
				logFont.LocateH = 2;
			}
			// Vertical alignment depends only on the area: the shooting date uses 2, the print
			// number 0, and every other area 1.
			if (subKey == INDEX_AREA.TAKE_PICTURE_DATE)
			{
				logFont.LocateV = 2;
			}
			else if (subKey == INDEX_AREA.PRINT_NUM)
			{
				logFont.LocateV = 0;
			}
			else
			{
				logFont.LocateV = 1;
			}
			// Escapement is in tenths of a degree, and it counts the file's angle the other way.
			// An angle of 90 gives 2700, 270 gives 900, and 0 gives 3600, which matches no case
			// below and leaves the alignment as set.
			logFont.lfOrientation = (logFont.lfEscapement = (360 - textDegree) * 10);
			// The original values are copied first, so each branch below reads the unrotated
			// alignment even after it has reassigned one of the fields.
			int LocateH = logFont.LocateH;
			int LocateV = logFont.LocateV;
			switch (logFont.lfEscapement)
			{
			// A quarter turn swaps the roles of the axes; an original value of 1 on one axis
			// leaves the other axis untouched.
			case 900:
				if (LocateH == 0)
				{
					logFont.LocateV = 2;
				}
				else if (LocateH == 2)
				{
					logFont.LocateV = 0;
				}
				if (LocateV == 0)
				{
					logFont.LocateH = 0;
				}
				else if (LocateV == 2)
				{
					logFont.LocateH = 2;
				}
				break;
			// A half turn mirrors both axes, swapping 0 and 2 and keeping 1.
			case 1800:
				if (LocateH == 0)
				{
					logFont.LocateH = 2;
				}
				else if (LocateH == 2)
				{
					logFont.LocateH = 0;
				}
				if (LocateV == 0)
				{
					logFont.LocateV = 2;
				}
				else if (LocateV == 2)
				{
					logFont.LocateV = 0;
				}
				break;
			case 2700:
				if (LocateH == 0)
				{
					logFont.LocateV = 0;
				}
				else if (LocateH == 2)
				{
					logFont.LocateV = 2;
				}
				if (LocateV == 0)
				{
					logFont.LocateH = 2;
				}
				else if (LocateV == 2)
				{
					logFont.LocateH = 0;
				}
				break;
			}
			if (!strLblIdxInfo.bIsLblIndex)
			{
				// For fixed non-label layouts on an all-zero background colour, the DATE area is
				// forced to white text; other areas still read their colour from the file.
				if (indexSetting.m_FIndex_Background_Color.m_FBlue == 0 && indexSetting.m_FIndex_Background_Color.m_FGreen == 0 && indexSetting.m_FIndex_Background_Color.m_FRed == 0 && !IsCustom(ID))
				{
					if (subKey != INDEX_AREA.DATE)
					{
						StringBuilder read_textBase7 = new StringBuilder(32);
						ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileString(sectionName, textColorKey, "0,0,0", read_textBase7, 32u, idxFileName);
						string read_text17 = read_textBase7.ToString();
						// A colour is three integers, red, green and blue, separated by commas or
						// spaces. The default text colour is 0,0,0 and the default background
						// 255,255,255.
						string[] backColorCP1 = read_text17.Split(',', ' ');
						logFont.TextColorR = int.Parse(backColorCP1[0]);
						logFont.TextColorG = int.Parse(backColorCP1[1]);
						logFont.TextColorB = int.Parse(backColorCP1[2]);
					}
					else
					{
						logFont.TextColorR = 255;
						logFont.TextColorG = 255;
						logFont.TextColorB = 255;
					}
				}
				else
				{
					StringBuilder read_textBase8 = new StringBuilder(32);
					ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileString(sectionName, textColorKey, "0,0,0", read_textBase8, 32u, idxFileName);
					string read_text18 = read_textBase8.ToString();
					string[] backColorCP2 = read_text18.Split(',', ' ');
					logFont.TextColorR = int.Parse(backColorCP2[0]);
					logFont.TextColorG = int.Parse(backColorCP2[1]);
					logFont.TextColorB = int.Parse(backColorCP2[2]);
				}
			}
			else
			{
				StringBuilder read_textBase9 = new StringBuilder(32);
				ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileString(sectionName, textColorKey, "0,0,0", read_textBase9, 32u, idxFileName);
				string read_text19 = read_textBase9.ToString();
				string[] textColor = read_text19.Split(',', ' ');
				logFont.TextColorR = int.Parse(textColor[0]);
				logFont.TextColorG = int.Parse(textColor[1]);
				logFont.TextColorB = int.Parse(textColor[2]);
			}
			StringBuilder read_text20BaseA = new StringBuilder(32);
			ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileString(sectionName, backColorKey, "255,255,255", read_text20BaseA, 32u, idxFileName);
			string read_text20A = read_text20BaseA.ToString();
			string[] read_text21 = read_text20A.Split(',', ' ');
			logFont.BackColorR = int.Parse(read_text21[0]);
			logFont.BackColorG = int.Parse(read_text21[1]);
			logFont.BackColorB = int.Parse(read_text21[2]);
			// Text edges take the text colour, with thickness 0.
			logFont.BackTransparency = (int)ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileInt(sectionName, backTransparentKey, 0, idxFileName);
			logFont.TextEdgeColorR = logFont.TextColorR;
			logFont.TextEdgeColorG = logFont.TextColorG;
			logFont.TextEdgeColorB = logFont.TextColorB;
			logFont.TextEdgeThin = 0;
		}

		/// <summary>
		/// Builds the font record for the file-name line of frame komaNo. The frame rectangle is
		/// scaled and shifted as in GetLogfont. The point size is the one GetFontSize finds to fit
		/// both the height from the file-height key and the width share from the file-width key.
		/// The line is then placed by percentage offsets inside the rectangle, with its face and
		/// character set taken from messages 3000 and 3018.
		/// </summary>
		public static void MakeFileNameLogfont(int ID, out LOGFONTPLUS strLogFont, int komaNo, float fDpiComp, string fileName, CompositeImage.LabelIndexFileInfo strLabelIdxInfo, CompositeImage.SpilOver strSpilOver, float outputDPI)
		{
			strLogFont = default(LOGFONTPLUS);
			string idxFileName;
			string idxSecName;
			if (!strLabelIdxInfo.bIsLblIndex)
			{
				string sectionkeyPrefix = string.Copy(CCommonCtrlConfig.contConfig.idxKey.IDX_SECTION_PREFIX);
				idxSecName = sectionkeyPrefix + ID.ToString();
				if (IsCustom(ID))
				{
					idxFileName = CCommonCtrlConfig.contConfig.PathReference.CustomIDX;
					ZENROTIX.WIN32API.CTalmevexWin32API.GetPrivateProfileInt(idxSecName, CCommonCtrlConfig.contConfig.idxKey.IDX_FILEEXTENSION, 1, idxFileName);
				}
				else
				{
					idxFileName = CCommonCtrlConfig.contConfig.PathReference.FixIDX;
				}
			}
			else
			{
				idxFileName = strLabelIdxInfo.stLblFilePath;
				idxSecName = strLabelIdxInfo.stLblSecName;
			}
			string key1 = CCommonCtrlConfig.contConfig.idxKey.IDX_RECT_PREFIX + (komaNo + 1).ToString();
			StringBuilder read_textBase = new StringBuilder(64);
			ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileString(idxSecName, key1, "Err", read_textBase, 64u, idxFileName);
			string read_text1 = read_textBase.ToString();
			if (read_text1 == "Err")
			{
				CCommonLog.outimageCreateLog.LogToMemory(0, "IndexInfoFileReadErr:");
				CCommonLog.outimageCreateLog.LogToMemory(0, "FileName:" + idxFileName + " Section:" + idxSecName + " key:" + key1);
			}
			string[] cropRect = read_text1.Split(',', ' ');
			int x = (int)(float.Parse(cropRect[0]) * fDpiComp + strSpilOver.spilLeft);
			int y = (int)(float.Parse(cropRect[1]) * fDpiComp + strSpilOver.spilTop);
			int xo = (int)(float.Parse(cropRect[2]) * fDpiComp + strSpilOver.spilLeft);
			int yo = (int)(float.Parse(cropRect[3]) * fDpiComp + strSpilOver.spilTop);
			int w = xo - x;
			int h = yo - y;
			string key2 = CCommonCtrlConfig.contConfig.idxKey.IDX_FILE_W_PREFIX;
			// The width key is a percentage of the rectangle's width, defaulting to 100, so a
			// missing key allows the full width.
			int horizontal = (int)ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileInt(idxSecName, key2, 100, idxFileName);
			int width = w * horizontal / 100;
			string key3 = CCommonCtrlConfig.contConfig.idxKey.IDX_FILE_H_PREFIX;
			StringBuilder read_texts = new StringBuilder(64);
			ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileString(idxSecName, key3, "Err", read_texts, 64u, idxFileName);
			// The height key is scaled by fDpiComp and passed on as text, which GetFontSize parses
			// back as its height limit. A missing key leaves "Err", which float.Parse rejects with
			// an exception.
			int num = (int)(float.Parse(read_texts.ToString()) * fDpiComp);
			string text = num.ToString();
			if (text == "Err")
			{
				CCommonLog.outimageCreateLog.LogToMemory(0, "IndexInfoFileReadErr:");
				CCommonLog.outimageCreateLog.LogToMemory(0, "FileName:" + idxFileName + " Section:" + idxSecName + " key:" + key3);
			}
			string fontFace = CMessageMan.getMessage(3000);
			GetFontSize(fileName, fontFace, text, width, outputDPI, out var fontSize);
			// The point size is converted to pixels at outputDPI and negated; in LOGFONT a
			// negative height asks for a character height rather than a cell height. For example,
			// 12 points at 300 DPI give -50.
			strLogFont.lfHeight = -(int)((double)fontSize / 72.0 * (double)outputDPI);
			strLogFont.lfWidth = 0;
			strLogFont.lfEscapement = 0;
			strLogFont.lfOrientation = 0;
			strLogFont.lfWeight = 0;
			strLogFont.lfItalic = 0;
			strLogFont.lfUnderline = 0;
			strLogFont.lfStrikeOut = 0;
			strLogFont.lfCharSet = int.Parse(CMessageMan.getMessage(3018));
			strLogFont.lfOutPrecision = 3;
			strLogFont.lfClipPrecision = 2;
			strLogFont.lfQuality = 2;
			strLogFont.lfPitchAndFamily = 34;
			strLogFont.lfFaceName = string.Copy(fontFace);
			string key4 = CCommonCtrlConfig.contConfig.idxKey.IDX_FILE_POS_PREFIX;
			string key5 = CCommonCtrlConfig.contConfig.idxKey.IDX_FILE_H_PREFIX;
			StringBuilder read_textBase2 = new StringBuilder(64);
			ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileString(idxSecName, key4, "Err", read_textBase2, 64u, idxFileName);
			string read_text10 = read_textBase2.ToString();
			if (read_text10 == "Err")
			{
				CCommonLog.outimageCreateLog.LogToMemory(0, "IndexInfoFileReadErr:");
				CCommonLog.outimageCreateLog.LogToMemory(0, "FileName:" + idxFileName + " Section:" + idxSecName + " key:" + key4);
			}
			string[] pos = read_text10.Split(',', ' ');
			float.Parse(pos[0]);
			int posY = (int)float.Parse(pos[1]);
			// FILE_POS holds horizontal and vertical percentages; with w 400 and a horizontal
			// value of 10, the text starts 40 to the right of x.
			strLogFont.PositionX = x + (int)((float)w * float.Parse(pos[0]) / 100f);
			strLogFont.SizeCX = w * horizontal / 100;
			StringBuilder read_textBase3 = new StringBuilder(16);
			ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileString(idxSecName, key5, "0", read_textBase3, 16u, idxFileName);
			string read_text11 = read_textBase3.ToString();
			strLogFont.SizeCY = (int)((double)float.Parse(read_text11) * (double)fDpiComp);
			// A negative height anchors the line to the rectangle's bottom: with h 200 and height
			// -30, the line starts 170 below y.
			if (strLogFont.SizeCY < 0)
			{
				strLogFont.SizeCY = -(int)((double)float.Parse(read_text11) * (double)fDpiComp);
				strLogFont.PositionY = (int)((float)y + (float)h - (float)strLogFont.SizeCY);
			}
			else
			{
				strLogFont.PositionY = y + h * posY / 100;
			}
			string key6 = CCommonCtrlConfig.contConfig.idxKey.IDX_FILE_NAME_ARRANGEMENT;
			// LocateH defaults to 1 when the arrangement key is missing; LocateV is always 1.
			strLogFont.LocateH = (int)ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileInt(idxSecName, key6, 1, idxFileName);
			strLogFont.LocateV = 1;
			string key7 = CCommonCtrlConfig.contConfig.idxKey.IDX_FILE_TEXT_COLOR_PREFIX;
			string key8 = CCommonCtrlConfig.contConfig.idxKey.IDX_FILE_BACK_COLOR_PREFIX;
			string key9 = CCommonCtrlConfig.contConfig.idxKey.IDX_FILE_BACK_TRANSPARENT_PREFIX;
			StringBuilder read_text12BaseT = new StringBuilder(32);
			ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileString(idxSecName, key7, "0,0,0", read_text12BaseT, 32u, idxFileName);
			string read_text12T = read_text12BaseT.ToString();
			string[] read_text16 = read_text12T.Split(',', ' ');
			strLogFont.TextColorR = int.Parse(read_text16[0]);
			strLogFont.TextColorG = int.Parse(read_text16[1]);
			strLogFont.TextColorB = int.Parse(read_text16[2]);
			StringBuilder read_text17Base = new StringBuilder(32);
			ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileString(idxSecName, key8, "255,255,255", read_text17Base, 32u, idxFileName);
			string read_text17 = read_text17Base.ToString();
			string[] backColor = read_text17.Split(',', ' ');
			strLogFont.BackColorR = int.Parse(backColor[0]);
			strLogFont.BackColorG = int.Parse(backColor[1]);
			strLogFont.BackColorB = int.Parse(backColor[2]);
			strLogFont.BackTransparency = (int)ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileInt(idxSecName, key9, 0, idxFileName);
			strLogFont.TextEdgeColorR = strLogFont.TextColorR;
			strLogFont.TextEdgeColorG = strLogFont.TextColorG;
			strLogFont.TextEdgeColorB = strLogFont.TextColorB;
			strLogFont.TextEdgeThin = 0;
		}

		/// <summary>
		/// Builds the record the same way as MakeFileNameLogfont, but for the date-and-time line.
		/// It always reads the custom file and uses the date-time keys for width, height, position
		/// and arrangement. Text and background colours still come from the file-name colour keys,
		/// and transparency from the date-time key.
		/// </summary>
		public static void MakeDateTimeLogfont(int ID, out LOGFONTPLUS strLogFont, int komaNo, float fDpiComp, string fileName, CompositeImage.SpilOver strSpilOver, float outputDPI)
		{
			strLogFont = default(LOGFONTPLUS);
			string idxFileName = CCommonCtrlConfig.contConfig.PathReference.CustomIDX;
			string sectionkeyPrefix = string.Copy(CCommonCtrlConfig.contConfig.idxKey.IDX_SECTION_PREFIX);
			string idxSecName = sectionkeyPrefix + ID.ToString();
			string key1 = CCommonCtrlConfig.contConfig.idxKey.IDX_RECT_PREFIX + (komaNo + 1).ToString();
			StringBuilder read_textBase = new StringBuilder(64);
			ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileString(idxSecName, key1, "Err", read_textBase, 64u, idxFileName);
			string read_text1 = read_textBase.ToString();
			if (read_text1 == "Err")
			{
				CCommonLog.outimageCreateLog.LogToMemory(0, "MakeDateTimeLogfont() IndexInfoFileReadErr:");
				CCommonLog.outimageCreateLog.LogToMemory(0, "FileName:" + idxFileName + " Section:" + idxSecName + " key:" + key1);
			}
			string[] cropRect = read_text1.Split(',', ' ');
			int x = (int)(float.Parse(cropRect[0]) * fDpiComp + strSpilOver.spilLeft);
			int y = (int)(float.Parse(cropRect[1]) * fDpiComp + strSpilOver.spilTop);
			int xo = (int)(float.Parse(cropRect[2]) * fDpiComp + strSpilOver.spilLeft);
			int yo = (int)(float.Parse(cropRect[3]) * fDpiComp + strSpilOver.spilTop);
			int w = xo - x;
			int h = yo - y;
			string key2 = CCommonCtrlConfig.contConfig.idxKey.IDX_DATETIMEWIDTH;
			// A missing width key defaults to 100 percent of the rectangle.
			int horizontal = (int)ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileInt(idxSecName, key2, 100, idxFileName);
			int width = w * horizontal / 100;
			string key3 = CCommonCtrlConfig.contConfig.idxKey.IDX_DATETIMEHEIGHT;
			StringBuilder read_texts = new StringBuilder(64);
			ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileString(idxSecName, key3, "Err", read_texts, 64u, idxFileName);
			int num = (int)(float.Parse(read_texts.ToString()) * fDpiComp);
			string text = num.ToString();
			if (text == "Err")
			{
				CCommonLog.outimageCreateLog.LogToMemory(0, "MakeDateTimeLogfont() IndexInfoFileReadErr:");
				CCommonLog.outimageCreateLog.LogToMemory(0, "FileName:" + idxFileName + " Section:" + idxSecName + " key:" + key3);
			}
			string fontFace = CMessageMan.getMessage(3000);
			GetFontSize(fileName, fontFace, text, width, outputDPI, out var fontSize);
			strLogFont.lfHeight = -(int)((double)fontSize / 72.0 * (double)outputDPI);
			strLogFont.lfWidth = 0;
			strLogFont.lfEscapement = 0;
			strLogFont.lfOrientation = 0;
			strLogFont.lfWeight = 0;
			strLogFont.lfItalic = 0;
			strLogFont.lfUnderline = 0;
			strLogFont.lfStrikeOut = 0;
			strLogFont.lfCharSet = int.Parse(CMessageMan.getMessage(3018));
			strLogFont.lfOutPrecision = 3;
			strLogFont.lfClipPrecision = 2;
			strLogFont.lfQuality = 2;
			strLogFont.lfPitchAndFamily = 34;
			strLogFont.lfFaceName = string.Copy(fontFace);
			string key4 = CCommonCtrlConfig.contConfig.idxKey.IDX_DATETIMEPOS;
			string key5 = CCommonCtrlConfig.contConfig.idxKey.IDX_DATETIMEHEIGHT;
			StringBuilder read_textBase2 = new StringBuilder(64);
			ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileString(idxSecName, key4, "Err", read_textBase2, 64u, idxFileName);
			string read_text10 = read_textBase2.ToString();
			if (read_text10 == "Err")
			{
				CCommonLog.outimageCreateLog.LogToMemory(0, "MakeDateTimeLogfont() IndexInfoFileReadErr:");
				CCommonLog.outimageCreateLog.LogToMemory(0, "FileName:" + idxFileName + " Section:" + idxSecName + " key:" + key4);
			}
			string[] pos = read_text10.Split(',', ' ');
			float.Parse(pos[0]);
			int posY = (int)float.Parse(pos[1]);
			strLogFont.PositionX = x + (int)((float)w * float.Parse(pos[0]) / 100f);
			strLogFont.SizeCX = w * horizontal / 100;
			StringBuilder read_textBase3 = new StringBuilder(16);
			ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileString(idxSecName, key5, "0", read_textBase3, 16u, idxFileName);
			string read_text11 = read_textBase3.ToString();
			strLogFont.SizeCY = (int)((double)float.Parse(read_text11) * (double)fDpiComp);
			if (strLogFont.SizeCY < 0)
			{
				strLogFont.SizeCY = -(int)((double)float.Parse(read_text11) * (double)fDpiComp);
				strLogFont.PositionY = (int)((float)y + (float)h - (float)strLogFont.SizeCY);
			}
			else
			{
				// With a positive height, the line's top sits posY percent down the rectangle, in
				// integer arithmetic, so 33 percent of 200 gives 66.
				strLogFont.PositionY = y + h * posY / 100;
			}
			string key6 = CCommonCtrlConfig.contConfig.idxKey.IDX_DATETIMEARRANGEMENT;
			strLogFont.LocateH = (int)ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileInt(idxSecName, key6, 1, idxFileName);
			strLogFont.LocateV = 1;
			string key7 = CCommonCtrlConfig.contConfig.idxKey.IDX_FILE_TEXT_COLOR_PREFIX;
			string key8 = CCommonCtrlConfig.contConfig.idxKey.IDX_FILE_BACK_COLOR_PREFIX;
			string key9 = CCommonCtrlConfig.contConfig.idxKey.IDX_DATETIMEBACKNODO;
			StringBuilder read_text12BaseT = new StringBuilder(32);
			ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileString(idxSecName, key7, "0,0,0", read_text12BaseT, 32u, idxFileName);
			string read_text12T = read_text12BaseT.ToString();
			string[] read_text16 = read_text12T.Split(',', ' ');
			strLogFont.TextColorR = int.Parse(read_text16[0]);
			strLogFont.TextColorG = int.Parse(read_text16[1]);
			strLogFont.TextColorB = int.Parse(read_text16[2]);
			StringBuilder read_text17Base = new StringBuilder(32);
			ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileString(idxSecName, key8, "255,255,255", read_text17Base, 32u, idxFileName);
			string read_text17 = read_text17Base.ToString();
			string[] backColor = read_text17.Split(',', ' ');
			strLogFont.BackColorR = int.Parse(backColor[0]);
			strLogFont.BackColorG = int.Parse(backColor[1]);
			strLogFont.BackColorB = int.Parse(backColor[2]);
			strLogFont.BackTransparency = (int)ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileInt(idxSecName, key9, 0, idxFileName);
			strLogFont.TextEdgeColorR = strLogFont.TextColorR;
			strLogFont.TextEdgeColorG = strLogFont.TextColorG;
			strLogFont.TextEdgeColorB = strLogFont.TextColorB;
			strLogFont.TextEdgeThin = 0;
		}

		/// <summary>
		/// Finds the largest point size at which stFileName fits a height limit and, if needed, a
		/// width limit, measured at outReso DPI. stAria is the height limit as an integer string,
		/// and its sign is ignored. The first loop grows the size from 1 until the measured height
		/// exceeds the limit, then steps back one. If the last measured text is wider than komaW, a
		/// second loop does the same for width, and the smaller size is used. It always returns
		/// true.
		/// </summary>
		public static bool GetFontSize(string stFileName, string fontFace, string stAria, int komaW, float outReso, out int iFontPnt)
		{
			int i_length = int.Parse(stAria);
			if (i_length < 0)
			{
				int absValue = Math.Abs(i_length);
				i_length = absValue;
			}
			int i2 = 0;
			int i3 = 0;
			SizeF tStr = default(SizeF);
			// Each step creates and disposes its own bitmap, graphics and font. Font(string,
			// float) takes the size in points, and MeasureString reports pixels at the bitmap's
			// resolution.
			for (i2 = 1; i2 < 500; i2++)
			{
				Bitmap bitMap2 = new Bitmap(10, 10);
				bitMap2.SetResolution(outReso, outReso);
				Graphics g2 = Graphics.FromImage(bitMap2);
				Font iFont = new Font(fontFace, i2);
				tStr = g2.MeasureString(stFileName, iFont);
				bitMap2.Dispose();
				g2.Dispose();
				iFont.Dispose();
				// If size 1 already exceeds the limit the result is 0; if no size below 500
				// exceeds it, the loop ends with i2 at 500.
				if (tStr.Height > i_length)
				{
					i2--;
					break;
				}
			}
			// tStr holds the measurement from the last step of the first loop, which is one size
			// above i2 when that loop stopped on the height limit.
			if (tStr.Width > komaW)
			{
				for (i3 = 1; i3 < 500; i3++)
				{
					Bitmap bitMap = new Bitmap(10, 10);
					bitMap.SetResolution(outReso, outReso);
					Graphics g = Graphics.FromImage(bitMap);
					Font iFont2 = new Font(fontFace, i3);
					tStr = g.MeasureString(stFileName, iFont2);
					bitMap.Dispose();
					g.Dispose();
					iFont2.Dispose();
					int num = (int)tStr.Width;
					if (num > komaW)
					{
						i3--;
						break;
					}
				}
			}
			// i3 is 0 when the width loop never ran, or when size 1 was already too wide; in both
			// cases the height result is used.
			if (i3 == 0)
			{
				iFontPnt = i2;
			}
			else if (i3 < i2)
			{
				iFontPnt = i3;
			}
			else
			{
				iFontPnt = i2;
			}
			return true;
		}

		private static uint OnlyFormatCheck(int FormatNo, uint FCode)
		{
			uint fixIndexID = 0u;
			string sectionkeyPrefix = string.Copy(CCommonCtrlConfig.contConfig.idxKey.IDX_SECTION_PREFIX);
			string sectionName = sectionkeyPrefix + FormatNo.ToString();
			string key = CCommonCtrlConfig.contConfig.idxKey.IDX_NAME;
			ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileInt(sectionName, key, 0, CCommonCtrlConfig.contConfig.PathReference.FixIDX);
			return fixIndexID;
		}
	}
}
