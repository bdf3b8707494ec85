/*
 * Builds the layout and correction inputs for output images and writes those images by three
 * routes: a correction engine driven by an ICCS structure, an edit route that enlarges, optionally
 * colour-converts and then format-converts through temporary BMP files, and a plug-in writer that
 * attaches Exif data. DoCalcCoodinate and SetCalcCoordinateMediaValue fill a T_OUTFITTING_INFO
 * from frame data ahead of coordinate calculation. SetImgFltInf copies fixed rectangles into an
 * ImgFltInf, the form CreateMOImgNormal places into the ICCS. All plug-in writes share one static
 * lock. Working XML files get random names in the Tmp folder beside the startup folder.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.IO;
using ZENROTIX.Controller.Common;
using System.Diagnostics;
using ZENROTIX.Controller.TALMEVEXImgIFCs;
using System.Windows.Forms;
using System.Drawing;
using ZENROTIX.Controller.Common.TalmevexException;
using ZENROTIX.Controller.Common.XMLACC;

namespace ZENROTIX.OutImageCreate
{
	public static partial class Collect
	{
		/// <summary>
		/// Static, so the lock in the private CreateMOImgPlugIn overload lets only one thread in
		/// the process write through the plug-in at a time, whichever handle it uses.
		/// </summary>
		private static object _lockCreateMOImgPlugIn = new object();

		#region Public メソッド
		// 画像補正（出力画像作成）
		public class ExecCorrectImage_Arg
		{
			public ZENROTIX.Controller.Common.XMLACC.Print_Info printInfo;
			public ZENROTIX.Controller.Common.XMLACC.Paper_Info paperInfo;
			public ZENROTIX.Controller.Common.XMLACC.Piece_Info pieceInfo;
			public ZENROTIX.Controller.Common.XMLACC.Printers_Info printerInfo;
			public ZENROTIX.Controller.Common.XMLACC.CONFIGXML configInfo;
			public ZENROTIX.Controller.Common.XMLACC.PRINTERPROFILEINFOXML PProfile;
			public int number;
			public ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings pchSetting;
			public string Order_ID;
			public string SaveCompositeImage;
		}

		//指標調整定義ファイル
		private static string INDEX_AS_FILE = "/../../../common/Data/IndexAs.txt";
		//指標定義ファイルのセクション名
		private static string INDEX_AS_SECTION_SHARPNESS = "Sharpness";
		//指標定義ファイルから取得する情報のキー
		private static string INDEX_AS_KEY_INDEXAS = "IndexAs";

		//ラベルインデックス定義情報バイナリファイルの保存先
		private static string m_sLblIdxCstmFileName = "CustomLabel.idx";

		/// <summary>
		/// Fills the valid size, rotation, trim offsets and input rotation of OutFittingInf from
		/// the frame, then hands it to CalcCoordinate4Print, which produces TImgFltInf. Fields the
		/// caller set earlier, such as SpAdjFileName, are kept and read here.
		/// </summary>
		public static void DoCalcCoodinate(
			Piece_Info pieceInfo, bool thmJudge, bool IsEdit, Frame_Info FrameInf, int CalcAngle_Scan, 
			ref T_OUTFITTING_INFO OutFittingInf, ref tagT_IMGFLTINF TImgFltInf)
		{
			Size ScanSize_Org = new Size();

			// Only element [0] of each frame list is read, so every list used below must hold at
			// least one entry.
			ScanSize_Org.Height = (int)FrameInf.m_FOriginal_Image_Source.m_VFullScan_Image_Size_H[0];
			ScanSize_Org.Width = (int)FrameInf.m_FOriginal_Image_Source.m_VFullScan_Image_Size_W[0];
			// A scan angle of 90 or 270 leaves a remainder of 90, so height and width trade
			// places. For example, a 4000x6000 scan at 90 degrees becomes 6000x4000. Angles 0 and
			// 180 keep the order.
			if ((CalcAngle_Scan % 180) != 0)
			{
				int temp = ScanSize_Org.Height;
				ScanSize_Org.Height = ScanSize_Org.Width;
				ScanSize_Org.Width = temp;
			}

			// Non-thumbnail or edit work takes the full-scan valid size. Thumbnail work outside
			// editing prefers the PJP size.
			if ((thmJudge == false) || (IsEdit == true))
			{
				OutFittingInf.ValidSizeW = (int)FrameInf.m_FOriginal_Image_Source.m_VFullScan_Image_Valid_Size_W[0];
				OutFittingInf.ValidSizeH = (int)FrameInf.m_FOriginal_Image_Source.m_VFullScan_Image_Valid_Size_H[0];
			}
			else
			{
				// The PJP size is used only when both its length and height lists are non-empty.
				// Otherwise the full-scan valid size is the fallback, so a missing PJP entry
				// cannot cause an index error here.
				if ((FrameInf.m_FOriginal_Image_Source.m_VPJP_Size_L.Count != 0) && (FrameInf.m_FOriginal_Image_Source.m_VPJP_Size_H.Count != 0))
				{
					OutFittingInf.ValidSizeW = (int)FrameInf.m_FOriginal_Image_Source.m_VPJP_Size_L[0];
					OutFittingInf.ValidSizeH = (int)FrameInf.m_FOriginal_Image_Source.m_VPJP_Size_H[0];
				}
				else
				{
					OutFittingInf.ValidSizeW = (int)FrameInf.m_FOriginal_Image_Source.m_VFullScan_Image_Valid_Size_W[0];
					OutFittingInf.ValidSizeH = (int)FrameInf.m_FOriginal_Image_Source.m_VFullScan_Image_Valid_Size_H[0];
				}				
			}
			//---サムネイル初期化で変更あり
			OutFittingInf.RotAngle = ClacAngle(pieceInfo,FrameInf,OutFittingInf,IsEdit,thmJudge,false);
			// Trim offsets are kept as fractions of the thumbnail size, not as pixels. For
			// example, a GUI offset of 40 on an 800-wide thumbnail gives 0.05, which the
			// coordinate step can apply to any resolution.
			OutFittingInf.TrimOffsetW = (double)FrameInf.m_VGui_Info[0].m_VOffsetWidth[0] / FrameInf.m_FOriginal_Image_Source.m_VThumbnail_Image_Size_W[0];
			OutFittingInf.TrimOffsetH = (double)FrameInf.m_VGui_Info[0].m_VOffsetHeight[0] / FrameInf.m_FOriginal_Image_Source.m_VThumbnail_Image_Size_H[0];
			// The integer cast drops any fractional part of the stored angle.
			OutFittingInf.InputRotAngle = (int)FrameInf.m_FOriginal_Image_Source.m_VRotation_Angle[0];
			if (OutFittingInf.SpAdjFileName != null)
			{
				// The enlargement rotation is added only when a special adjustment file is set.
				// Taking the result modulo 360 keeps it in range: 270 + 180 = 450 becomes 90.
				OutFittingInf.InputRotAngle += (int)GetEnlargeRotate(FrameInf.m_VGui_Info[0]);
				OutFittingInf.InputRotAngle %= 360;
			}
			// The limit-feed flag is cleared before every calculation, so a value left by an
			// earlier call cannot carry into CalcCoordinate4Print.
			OutFittingInf.LimitFeedFlg = 0;

			CalcCoordinate4Print(ref OutFittingInf, out TImgFltInf);
			return;
		}

		/// <summary>
		/// Builds a fresh T_OUTFITTING_INFO for media output. Input size and rotation are copied as
		/// given, and the output size, paper fit and size rate depend on whether a thumbnail is
		/// being made.
		/// </summary>
		public static void SetCalcCoordinateMediaValue(int InW, int InH, int ClacAngle_Img,
				int dstSize_W, int dstSize_H, Frame_Info FrameInf, out T_OUTFITTING_INFO OutFittingInf, bool thmJudge)
		{
			T_OUTFITTING_INFO _OutFittingInf = new T_OUTFITTING_INFO();
			try
			{
				_OutFittingInf.InW = InW;
				_OutFittingInf.InH = InH;
				_OutFittingInf.RotAngle = ClacAngle_Img;

				if (thmJudge == false)
				{
					Size ScanSize_Org = new Size();
					ScanSize_Org.Width = dstSize_W;
					ScanSize_Org.Height = dstSize_H;

					// Puts the destination size in landscape order, longer side first. For
					// example, 1200x1800 becomes OutW 1800 and OutH 1200, whatever the rotation
					// angle.
					if (ScanSize_Org.Width < ScanSize_Org.Height)
					{
						int temp = ScanSize_Org.Width;
						ScanSize_Org.Width = ScanSize_Org.Height;
						ScanSize_Org.Height = temp;
					}
					_OutFittingInf.OutW = ScanSize_Org.Width;
					_OutFittingInf.OutH = ScanSize_Org.Height;
					// Non-thumbnail output uses paper-fit mode 10 at a size rate of 1000.
					// Thumbnails use the fixed 160x120 size with paper fit 0.
					_OutFittingInf.PaperFit = 10;
					_OutFittingInf.SizeRate = 1000;
				}
				else
				{
					//---寸法は均等=指標と赤目は補正しない情報
					_OutFittingInf.OutW = 160;
					_OutFittingInf.OutH = 120;
					_OutFittingInf.PaperFit = 0;
					_OutFittingInf.SizeRate = 1000;
				}

				// 特殊調整のMD補正はここで補正式パスをセット
				if (_OutFittingInf.SpAdjFileName == null)
				{
					_OutFittingInf.SpAdjFileName = null;
				}
				else
				{
					// The special adjustment path is taken from the frame only when the field is
					// already non-null and a frame was supplied.
					if (FrameInf != null)
					{
						_OutFittingInf.SpAdjFileName = FrameInf.m_VGui_Info[0].m_VSpecialAdjFileName[0];
					}
				}
				OutFittingInf = _OutFittingInf;
			}
			catch
			{
				// Even when a step throws, the out parameter receives whatever was filled in so
				// far, so callers always get a value and no exception.
				OutFittingInf = _OutFittingInf;
			}
		}
		// 画像補正値再作成（出力画像作成）
		public static bool RevisionprocessMedia(ICCS iccs, int CalcAngle_Scan, Frame_Info FrameInf, bool thmJudge)
		{
			// Sends the ICCS through MapSPCorrExe using the frame's PJP coordinate size and scan
			// size, then passes it as an XML string to CorrectImg. Returns true on success, and
			// false after showing error 6831.
			string tmpPath;

			// Retries random file names until one does not exist in the Tmp folder, so an existing
			// file is never overwritten.
			do
			{
				tmpPath = Application.StartupPath + "\\..\\Tmp\\" + Path.GetRandomFileName() + ".xml";
			}
			while (File.Exists(tmpPath) == true);

			XmlAccess.XMLStruct2File<ICCS>(iccs, tmpPath);

			MapSpCorrParam mapSpCorParam = new MapSpCorrParam();

			Size pjpSize = new Size();
			Size iSize = new Size();
			pjpSize.Width = (int)FrameInf.m_VGui_Info[0].m_VOutPJPCoordSizeX[0];
			pjpSize.Height = (int)FrameInf.m_VGui_Info[0].m_VOutPJPCoordSizeY[0];
			iSize.Width = (int)FrameInf.m_FOriginal_Image_Source.m_VFullScan_Image_Size_W[0];
			iSize.Height = (int)FrameInf.m_FOriginal_Image_Source.m_VFullScan_Image_Size_H[0];
			// MapSPCorrExe takes the ICCS by ref, so the XML serialized below holds the mapped
			// correction values, not the caller's originals.
			mapSpCorParam.MapSPCorrExe(ref iccs, CalcAngle_Scan, pjpSize, iSize);

			Byte[] Byte4Send;

			// The structure is serialized to bytes and then to a string because CorrectImg takes
			// XML text.
			XmlAccess.XMLStruct2Mem<ICCS>(iccs, out Byte4Send);
			String XmlStorage = XmlAccess.XMLMem2String(Byte4Send);
			TALMEVEXImgIFCs talmevexImgIFCs = new TALMEVEXImgIFCs();
			//---CorrectImgを呼出し
			if (talmevexImgIFCs.CorrectImg(XmlStorage) == true)
			{
			}
			else
			{
				//---エラー番号取得
				int iErr = talmevexImgIFCs.GetLastError();

				//---エラー表示
				CtrlCommon.DispErrorAttention(ERROR_ATTN.ERRATTN_6831, 0x00, (uint)iErr);

				//---モード毎のセマフォ・ハンドルをメモリにセット
				commonGlobal.ErrAttn6831Semaphore.WaitOne();
				// 終了

				return (false);
			}
			// Reached only when CorrectImg reports success. The failure branch shows attention
			// 6831 with the engine's last error code, then blocks on the shared 6831 semaphore
			// before returning false, so the call does not return until that semaphore is
			// released.
			return true;
		}

		// 250MD対応-s Editor_2.0 欠陥にたいする想定不備問題対応
		// CMの引数ｘ、ｙをpixelに変更-s
		/********************************************************************
		 * 関数名	:GetFilmCM(Scan画像サイズで渡して下さい)
		 * 概要	:
		 *			    Scan画像サイズで渡して下さい
		 * 戻り値	:
		 *		出力画像の撮影位置情報を格納する領域
		 * 備考	:none
		 *******************************************************************/
		private static Size GetFilmCM(Piece_Info pieceInf, int ScanPix_x, int ScanPix_y)
		{
			// Returns 0x0 for non-film input, or when the conversion throws.
			Size size = new Size(0, 0);
			try
			{
				if (0 < pieceInf.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count)
				{
					uint sResol = pieceInf.m_VScanning_Info[0].m_FFullScan_Resolution;
					// Pixels are divided by the full-scan resolution and multiplied by 25.4 and
					// 1000. If the resolution is in pixels per inch, the result is in thousandths
					// of a millimetre. For example, 3000 px at 4000 gives 0.75 × 25.4 × 1000 =
					// 19050.
					size.Width = (int)((double)ScanPix_x * 1000 / (double)sResol * 25.4);
					size.Height = (int)((double)ScanPix_y * 1000 / (double)sResol * 25.4);
				}
			}
			catch (System.Exception ex)
			{
				// Failures are logged with the stack trace and written to file, not rethrown, so
				// callers get the size reached so far.
				ZENROTIX.Controller.Common.CCommonLog.outimageCreateLog.LogToMemory(0, "GetFilmCM() Parameter Error" + ex.Message + " : " + ex.GetType().ToString());
				ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(ZENROTIX.Controller.Common.CCommonLog.outimageCreateLog, ex.StackTrace);
				ZENROTIX.Controller.Common.CCommonLog.outimageCreateLog.FileOut();
			}
			return (size);
		}

		private static UInt16 GetFilmSize(Piece_Info pieceInf)
		{
			// 0xFF is the default, kept for non-film input, for unlisted film types and when
			// decoding the film code throws.
			UInt16 FilmSize = 0xFF;

			if (0 < pieceInf.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count)
			{
				try
				{
					FilmeType tmpFilmType = CheckFilmCode.FilmCodeAnalysis(pieceInf.m_VScanning_Info[0].m_FFilm_Code);
					switch (tmpFilmType)
					{
						// The listed film types map to size code 0x00, 120 TLR maps to 0x01, and
						// other types stay 0xFF. The value goes into the Exif data of plug-in
						// writes.
						case FilmeType.eFilm_135:
						case FilmeType.eFilm_HDNSntFX:
						case FilmeType.eFilm_HDNSntPX:
						case FilmeType.eFilm_HDPrnFX:
						case FilmeType.eFilm_APXXX:
						case FilmeType.eFilm_XPXXX:
							FilmSize = 0x00;
							break;
						case FilmeType.eFilm_120TLR:
							FilmSize = 0x01;
							break;
						default:
							//---ﾌｨﾙﾑｻｲｽﾞは使わないので255を固定設定
							FilmSize = 0xFF;
							break;
					}
				}
				catch (System.Exception ex)
				{
					ZENROTIX.Controller.Common.CCommonLog.outimageCreateLog.LogToMemory(0, "GetFilmSize() Parameter Error" + ex.Message + " : " + ex.GetType().ToString());
					ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(ZENROTIX.Controller.Common.CCommonLog.outimageCreateLog, ex.StackTrace);
					ZENROTIX.Controller.Common.CCommonLog.outimageCreateLog.FileOut();
				}
			}
			return (FilmSize);
		}

		//貯蔵IFに出力する画像補正（わ紙足し込み時）
		private static bool CreateMOImgNormal(Piece_Info PieceInfo, string SrcPath, string DstPath, Size SrcSize,
												int DatBpc, int Quality, int bFilmCorrect, string CmsPath,
												ICCS baseICCS, ImgFltInf imgFltInf, bool IsPhotoBookCorrectOrder)
		{
			// Builds an ICCS for one source-to-destination conversion with trimming, CMS and film
			// rules, then runs the correction engine. Returns the engine's result, and throws if
			// the working XML cannot be written.
			bool retFlg = true;

			//---作業用の補正式ファイル
			string tmpPath;
			do
			{
				tmpPath = Application.StartupPath + "\\..\\Tmp\\" + Path.GetRandomFileName() + ".xml";
			}
			while(File.Exists(tmpPath) == true);
			// The unchanged base ICCS is written to a uniquely named working XML file first. A
			// failed write stops the method with an exception before any initialisation.
			if (XmlAccess.XMLStruct2File<ICCS>(baseICCS, tmpPath) == false)
			{
				throw new talmevexCreateImageException("ExecCorrectImageMedia()_1");
			}

			ICCS iccs = baseICCS;
			// Photo-book correct-order jobs use their own initialisation. Other jobs use the
			// standard one. Both run before the per-image fields below are set.
			if (!IsPhotoBookCorrectOrder)
			{
				InitializeICCS(ref iccs);
			}
			else
			{
				InitializeICCSForPhotoBookCorrectOrder(ref iccs);
			}

			iccs.m_VCmdHD[0].m_FCmdID = GetCommandID(PieceInfo);
			// Each list is cleared before its single value is added, so only index 0 takes effect
			// and values from the base ICCS are not carried over.
			iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcImg.Clear();
			iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcImg.Add(SrcPath);
			iccs.m_VFramPara[0].m_VImgInf[0].m_VDstImg.Clear();
			iccs.m_VFramPara[0].m_VImgInf[0].m_VDstImg.Add(DstPath);
			Size dstSize;
			// The destination width and height come from the image filter information, not from
			// SrcSize. This keeps the engine's output size in step with the trimming and zoom in
			// the filter.
			dstSize = Collect.GetIccsDstSizeImgFlt(imgFltInf);

			iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcWid.Clear();
			iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcWid.Add(SrcSize.Width);
			iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcHei.Clear();
			iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcHei.Add(SrcSize.Height);
			iccs.m_VFramPara[0].m_VImgInf[0].m_VDstWid.Clear();
			iccs.m_VFramPara[0].m_VImgInf[0].m_VDstWid.Add(dstSize.Width);
			iccs.m_VFramPara[0].m_VImgInf[0].m_VDstHei.Clear();
			iccs.m_VFramPara[0].m_VImgInf[0].m_VDstHei.Add(dstSize.Height);
			iccs.m_VFramPara[0].m_VImgInf[0].m_VQlt.Clear();
			iccs.m_VFramPara[0].m_VImgInf[0].m_VQlt.Add(Quality);

			//出力解像度変更に伴い出力画像サイズも変更。そのため、最終的な出力画像サイズが分からない状態で作成するImgFltInfは
			//DoCms4PrintのIccs作成前に作成し、Iccsに設定する。
			//---ImageCorrect_MBに渡す為の補正式にImageFilterを格納
			iccs.m_VFramPara[0].m_VImgFltInf.Clear();
			iccs.m_VFramPara[0].m_VImgFltInf.Add(imgFltInf);

			// The destination bit depth is written only for depths above 8. At 8 or below, the
			// list keeps whatever the initialisation left in it.
			if (DatBpc > 8)
			{
				iccs.m_VFramPara[0].m_VImgInf[0].m_VDstBpc.Clear();
				iccs.m_VFramPara[0].m_VImgInf[0].m_VDstBpc.Add(DatBpc);
			}

			//---色変換アプリを使用してデータを設定する（CMS補正がオンだと使用しない場合であってもプロファイルを記述する必要がある為）
			Collect.DoCms4Print(iccs, CmsPath);
			//指標校正がOFFの場合のみNoCorrICCSの設定を行う
			if (PieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count > 0 && bFilmCorrect == 0)
			{
				eFilmType filmType = SrcIDAnalyze.GetFilmType(PieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute[0]);
				SetNoCorrICCS4Film(filmType, ref iccs);
			}
			//---ExecTALMEVEXImgの前にCmsを使うかどうか判断するように変更
			retFlg = ExecTALMEVEXImg(iccs);
			return (retFlg);
		}

		//貯蔵IFに出力する画像補正（編集時）
		private static bool CreateMOImgEdit(Piece_Info PieceInfo, string SrcPath, string DstPath, Size SrcSize, int DatBpc, int Quality, string CmsPath, ImgFltInf imgFltInf)
		{
			//---関数戻り値
			string ErrLog = String.Empty;
			// Edit-image route: enlarges the source into a temporary BMP, optionally
			// colour-converts it into a second temporary BMP, and converts the result to DstPath.
			// Each temporary file is deleted after its next step.
			bool Status = false;

			//---CMSをかけるかどうかの判定
			bool isCMS = ((CmsPath != string.Empty) ? (true) : (false));

			// A null CmsPath is not equal to string.Empty, so it also selects the CMS branch. Only
			// an empty string skips colour conversion.
			string CmdPath = CreateTmpFilePath(".bmp");

            Status = Do32BmpEnlarge(SrcPath, CmdPath, imgFltInf);                               //イメージ編集画像特有
			if (Status == false)
			{
				CCommonLog.outimageCreateLog.LogToMemory(0, "Edit MediaOut Image Do32BmpEnlarge() Failured");
				return (Status);
			}

			//---CMSかけないならDoExtChangeIfに繋げば良い
			//---CMSかけるならDoCmsIfそしてDoExtChangeIfに繋げば良いのでは？
			if (true == isCMS)
			{
                //---Cms処理 色変換
                string CmsdPath = CreateTmpFilePath(".bmp");
                    // The enlarged BMP is deleted right after the CMS step, whether or not that
                    // step worked.
                    Status = DoCmsIf(CmdPath, CmsdPath, CmsPath, 3);

				DelTmpFile(CmdPath);

				// On CMS failure the conversion step is skipped and Status stays false. The error
				// text is logged once at the end.
				if (Status == true)
				{
					//---IF判定 貯蔵IF or JPEGSettingIF
					//---DLL使用 ExtChangeGAKBD / ExtChangeJPEG
					Status = DoExtChangeIf(CmsdPath, DstPath, Quality, DatBpc);	//---貯蔵IF

					//---一時ファイル使用後のファイルは全て削除して下さい
					DelTmpFile(CmsdPath);
					if (Status == false)
					{
						ErrLog = "Edit MediaOut Image DoExtChangeIf() Failured";
					}
				}
				else
				{
					ErrLog = "Edit MediaOut Image DoCmsIf() Failured";
				}
			}
			else
			{
				//---CMS処理がかからなければ直接似EXTかける
				//---IF判定 貯蔵IF or JPEGSettingIF
				//---DLL使用 ExtChangeGAKBD / ExtChangeJPEG
				Status = DoExtChangeIf(CmdPath, DstPath, Quality, DatBpc);	//---貯蔵IF

				//---一時ファイル使用後のファイルは全て削除して下さい
				DelTmpFile(CmdPath);

				if (Status == false)
				{
					ErrLog = "Edit MediaOut Image DoExtChangeIf() Failured";
				}
			}

			// Each branch sets at most one error text. A non-empty text means a step failed, and
			// it is logged before the status is returned.
			if (ErrLog != string.Empty)
			{
				CCommonLog.outimageCreateLog.LogToMemory(0, ErrLog);
			}
			return (Status);
		}

		//プラグインを使用して、貯蔵IF用出力画像（編集画像以外）を作成する
		public static bool CreateMOImgPlugIn(Piece_Info pieceInfo, Frame_Info FrameInf, string SrcPath, string DstPath,
											 System.Drawing.Size ImgSize)
		{
			// Runs one plug-in write for a non-edit image and opens and closes its own plug-in
			// interface. A handle of -1 means the interface failed to start, and false is returned
			// without writing.
			IntPtr plgInIfHdl = new IntPtr();

			//プラグインIF初期化
			plgInIfHdl = OutImagePlugIn.StartPlugInIf();

			bool bRet = false;
			if (plgInIfHdl.ToInt32() != -1)
			{
				bool IsOutPicCD = false;
				bool IsVol6AfterPicCD = false;
				bool thmJudge = false;

				//---画像の実測値を取得
				using (Bitmap srcBmp = new Bitmap(SrcPath, false))
				{
					// The real bitmap size replaces the size passed in. Size is a value type, so
					// the caller's variable is unchanged. The using block releases the file before
					// the plug-in opens it.
					ImgSize.Height = srcBmp.Height;
					ImgSize.Width = srcBmp.Width;
				}
				// Fixed settings for this entry point: quality 95, no Picture CD flags, no
				// thumbnail and colour set 0. ColorSet 0 lets a frame whose work colour space is 1
				// be tagged sRGB.
				bRet = CreateMOImgPlugIn(plgInIfHdl, pieceInfo, FrameInf, SrcPath, DstPath, 95, IsOutPicCD, IsVol6AfterPicCD, thmJudge, ImgSize, 0);

				// The interface is closed after the write, even when the write returns false. A
				// throw from the bitmap load skips this close.
				OutImagePlugIn.EndPlugInIf(plgInIfHdl);
			}

			return bRet;
		}

		/// <summary>
		/// Fills the plug-in write arguments with paths, quality and Exif data, and calls
		/// WriteImage under the shared lock. Every failure, whether a missing output folder, a
		/// plug-in error code or any exception, ends in a false return and never escapes.
		/// </summary>
		private static bool CreateMOImgPlugIn(IntPtr plgInIfHdl, Piece_Info pieceInfo, Frame_Info FrameInf, string SrcPath, string DstPath,
											 uint ImgQuality, bool IsOutPicCD, bool IsVol6AfterPicCD, bool thmJudge, System.Drawing.Size ImgSize,
											 uint ColorSet)
		{
			lock (_lockCreateMOImgPlugIn)
			try
			{
				//関数戻り値
				bool Status = false;

				//プラグイン実施クラス
				OutImagePlugIn PlgInIF = new OutImagePlugIn();

				//プラグイン引数設定
				T_PLUGIN_WRITE_ARG WriteArgInf = new T_PLUGIN_WRITE_ARG();

				WriteArgInf.Hdl = plgInIfHdl;
				WriteArgInf.InImgPath = SrcPath;
				WriteArgInf.OutImgPath = DstPath;
				WriteArgInf.Quality = ImgQuality;
				// Exif information is copied from the frame when present. Otherwise null is passed
				// so the plug-in writes without source Exif.
				if (FrameInf.m_FOriginal_Image_Source.m_VEXIF_Info.Count > 0)
				{
					WriteArgInf.ExifInf.ExifInfo = FrameInf.m_FOriginal_Image_Source.m_VEXIF_Info[0];
				}
				else
				{
					WriteArgInf.ExifInf.ExifInfo = null;
				}

				// The film size is computed from the full-scan valid size, not from ImgSize, so it
				// describes the scanned area rather than the output pixels.
				WriteArgInf.ExifInf.FilmCM = GetFilmCM(pieceInfo, (int)FrameInf.m_FOriginal_Image_Source.m_VFullScan_Image_Valid_Size_W[0], (int)FrameInf.m_FOriginal_Image_Source.m_VFullScan_Image_Valid_Size_H[0]);
				WriteArgInf.ExifInf.FilmSize = GetFilmSize(pieceInfo);
				WriteArgInf.ExifInf.IsPictureCD = IsOutPicCD;
				WriteArgInf.ExifInf.IsPictureCDAfter6 = IsVol6AfterPicCD;
				WriteArgInf.ExifInf.IsThumb = thmJudge;
				WriteArgInf.ExifInf.KomaNo = (ushort)FrameInf.m_VFrame_No_InOrder[0];
				WriteArgInf.ExifInf.Orientation = (int)FrameInf.m_VGui_Info[0].m_VTopBottomInf[0];
				WriteArgInf.ExifInf.OutSize.Width = ImgSize.Width;
				WriteArgInf.ExifInf.OutSize.Height = ImgSize.Height;

				// 彩度補正画像（カラープリント）のExifタグの色空間に
				if (ColorSet == 0 && FrameInf.m_VWorkColorSpac[0] == 1u)
				{
					//Exiftag - 0xA001
					//エクシーフイメージの彩度特性
					//0x1 - sRGB, 0x2 - other
					WriteArgInf.ExifInf.ColorSpace = 1; //sRGB
				}
				else
				{
					WriteArgInf.ExifInf.ColorSpace = 0; //other
				}

				int ret = 0;
				// The output folder must already exist. Nothing is created here, and a missing
				// folder returns false without calling the plug-in.
				if (Directory.Exists(Path.GetDirectoryName(WriteArgInf.OutImgPath)))
				{
					ret = PlgInIF.WriteImage(ref WriteArgInf);
				}
				else
				{
					return (false);
				}
				// On a non-success code, the logs record the code, both paths, and whether each
				// file exists. The exception thrown next is caught by the empty catch below, so
				// callers see only false.
				if (ret != (int)EMapResult.eSuccess)
				{
					Status = false;
					string ErrLog = "PlugInによる画像出力(BMP⇒JPEG失敗) ErrorCode = " + ret.ToString();
					ZENROTIX.Controller.Common.CCommonLog.outimageCreateLog.LogToMemory(0, ErrLog);
					ErrLog = "In画像Path=" + WriteArgInf.InImgPath + ",Out画像Path=" + WriteArgInf.OutImgPath;
					ZENROTIX.Controller.Common.CCommonLog.outimageCreateLog.LogToMemory(0, ErrLog);

					if (!File.Exists(WriteArgInf.InImgPath))
					{
						ErrLog = "In画像が存在しない Path=" + WriteArgInf.InImgPath;
						ZENROTIX.Controller.Common.CCommonLog.outimageCreateLog.LogToMemory(0, ErrLog);
					}
					if (!File.Exists(WriteArgInf.OutImgPath))
					{
						ErrLog = "Out画像が存在しない Path=" + WriteArgInf.OutImgPath;
						ZENROTIX.Controller.Common.CCommonLog.outimageCreateLog.LogToMemory(0, ErrLog);
					}

					throw new talmevexCreateImageException("ExecCorrectImageMedia()_3");
				}

				Status = true;
				return (Status);
			}
			catch
			{
			}
			return (false);
		}

		//250MD版以前の出力フォーマット転送用構造体にイメージフィルタの情報をセットする
		//(注)印刷とフィルム編集のDLLとの間で通信を行う。構造体を一旦バイナリにして送るとフィールドを増やした場合、
		//  一緒に作業する方が戻されるとまずい。
		public static void SetImgFltInf(ref tagT_IMGFLTINF srcImgFlt, out ImgFltInf dstImgFlt)
		{
			// Builds a new ImgFltInf and appends four values per rectangle in array order, plus
			// zoom width, zoom height and angle. Each source rectangle array must hold at least
			// four elements.
			dstImgFlt = new ImgFltInf();
			dstImgFlt.m_VTrmRct1.Add(srcImgFlt.TrmRect[0]);
			dstImgFlt.m_VTrmRct1.Add(srcImgFlt.TrmRect[1]);
			dstImgFlt.m_VTrmRct1.Add(srcImgFlt.TrmRect[2]);
			dstImgFlt.m_VTrmRct1.Add(srcImgFlt.TrmRect[3]);
			dstImgFlt.m_VZmWid.Add(srcImgFlt.OutWid);
			dstImgFlt.m_VZmHei.Add(srcImgFlt.OutHei);
			dstImgFlt.m_VDeg.Add(srcImgFlt.Deg);
			dstImgFlt.m_VTrmRct2.Add(srcImgFlt.TrmRect2[0]);
			dstImgFlt.m_VTrmRct2.Add(srcImgFlt.TrmRect2[1]);
			dstImgFlt.m_VTrmRct2.Add(srcImgFlt.TrmRect2[2]);
			dstImgFlt.m_VTrmRct2.Add(srcImgFlt.TrmRect2[3]);
			dstImgFlt.m_VTrmRct3.Add(srcImgFlt.TrmRect3[0]);
			dstImgFlt.m_VTrmRct3.Add(srcImgFlt.TrmRect3[1]);
			dstImgFlt.m_VTrmRct3.Add(srcImgFlt.TrmRect3[2]);
			dstImgFlt.m_VTrmRct3.Add(srcImgFlt.TrmRect3[3]);
		}

        /// <summary>
        /// Sets an ICCS so the engine makes no automatic corrections for a film job. The film type
        /// sets the correction type and the colour and contrast interpretation values, and every
        /// filter, balance, slope and CMS switch is set to its off value.
        /// </summary>
        private static void SetNoCorrICCS4Film(eFilmType FilmType, ref ICCS retIccs)
        {

            //---色、コントラスト補正の違いからFilmTypeを特定
            int iCorType = 0;
            int iColCorInt = 0;
            int iConCorInt = 0;
            // Dpd film gets 0/0/0. E6 and every other film type share 1/1/0 for the correction
            // type, colour value and contrast value.
            switch (FilmType)
            {
                case eFilmType.eDpd:            //---Dpdフィルムの場合
                    iCorType = 0;
                    iColCorInt = 0;
                    iConCorInt = 0;
                    break;
                case eFilmType.eE6:             //---E6フィルムの場合
                    iCorType = 1;
                    iColCorInt = 1;
                    iConCorInt = 0;
                    break;
                default:                        //---Colorフィルムの場合
                    iCorType = 1;
                    iColCorInt = 1;
                    iConCorInt = 0;
                    break;
            }

            //---4つの補正値が常時補正されないようにICCSのパラメータを設定
            // CorTypeタグの項目を設定
            if (retIccs.m_VFramPara[0].m_VCorType.Count == 0)
            {
                // Missing sub-entries are created, and the values are then written into element 0.
                // This works whether or not the initialised ICCS already has these tags.
                retIccs.m_VFramPara[0].m_VCorType.Add(new CorType());
            }
            CorType corType = retIccs.m_VFramPara[0].m_VCorType[0];
            corType.m_VCorType.Clear();
            corType.m_VCorType.Add(iCorType);
            corType.m_VColCorInt.Clear();
            corType.m_VColCorInt.Add(iColCorInt);
            corType.m_VConCorInt.Clear();
            corType.m_VConCorInt.Add(iConCorInt);

            // FrameInf タグの設定
            if (retIccs.m_VFramPara[0].m_VFrameInf.Count == 0)
            {
                retIccs.m_VFramPara[0].m_VFrameInf.Add(new FrameInf());
            }
            FrameInf frameInf = retIccs.m_VFramPara[0].m_VFrameInf[0];
            // <<鮮鋭度無効
            frameInf.m_VAcVal.Clear();      frameInf.m_VAcVal.Add(-20);
            // Sharpness uses -20 as its off value. The other sharpness parts, and most switches
            // below, use 0.
            frameInf.m_VAcSVal.Clear();     frameInf.m_VAcSVal.Add(0);
            frameInf.m_VAcHVal.Clear();     frameInf.m_VAcHVal.Add(0);
            // <<非修飾無効
            frameInf.m_VAsVal.Clear();      frameInf.m_VAsVal.Add(-32768);              // NotACouple
            // <<彩度無効
            frameInf.m_VSatVal.Clear();     frameInf.m_VSatVal.Add(0);
            // <<粒状度無効
            frameInf.m_VGrainVal.Clear();   frameInf.m_VGrainVal.Add(0);
            // <<モアレ無効
            frameInf.m_VMoireVal.Clear();   frameInf.m_VMoireVal.Add(0);
            // <<ポスタリ無効
            frameInf.m_VPntMode.Clear();    frameInf.m_VPntMode.Add(0);
            // <<デジタルダスト無効
            frameInf.m_VDodVal.Clear();     frameInf.m_VDodVal.Add(0);
            // <<赤目無効
            frameInf.m_VRedEyeSW.Clear();   frameInf.m_VRedEyeSW.Add(0);
            // <<ソフトフィルター無効
            frameInf.m_VSftFilSW.Clear();   frameInf.m_VSftFilSW.Add(0);
			//<< ダスキュロー(白枠)無効
			frameInf.m_VCrsFilSW.Clear(); frameInf.m_VCrsFilSW.Add(0); //ダスキュロー無効に追加
			// << スポットフィルター無効    
			frameInf.m_VSptFilSW.Clear(); frameInf.m_VSptFilSW.Add(0);
            // <<マージ無効
            frameInf.m_VMrgSW.Clear();      frameInf.m_VMrgSW.Add(0);
            // <<アバタ無効
            frameInf.m_VAbrSW.Clear();      frameInf.m_VAbrSW.Add(0);
            // <<拡散無効
            frameInf.m_VDstSW.Clear();      frameInf.m_VDstSW.Add(0);
            // <<トーンゾーン無効
            frameInf.m_VTpzSW.Clear();      frameInf.m_VTpzSW.Add(0);
            // <<レベル補正無効
            frameInf.m_VTotalBal.Clear();
            frameInf.m_VTotalBal.Add(0);
            frameInf.m_VTotalBal.Add(0);
            frameInf.m_VTotalBal.Add(0);
            // <<コントラスト強さ無効
            frameInf.m_VSlopeBVal.Clear();  frameInf.m_VSlopeBVal.Add(0);
            // <<コントラスト強さ（シアンレッド側）無効
            frameInf.m_VSlopeRVal.Clear();  frameInf.m_VSlopeRVal.Add(0);
            // <<スキャナスロープ無効
            int i = 0, j = 0;
            // Four scanner-slope entries are created only when the list is empty. The loop below
            // reads indexes 0 to 3, so a list with one to three entries is not filled out here.
            if (frameInf.m_VScnSlp.Count == 0)
            {
                for (i = 0; i < 4; i++)
                {
                    frameInf.m_VScnSlp.Add(new ScnSlp());
                }
            }
            for (i = 0; i < 4; i++)
            {
                ScnSlp scnSlope = frameInf.m_VScnSlp[i];
                scnSlope.m_VBal.Clear();
                for (j = 0; j < 3; j++)
                {
                    // Each slope gets three zero balance values, one for each of the three
                    // channels the loop writes, plus zero saturation and contrast.
                    scnSlope.m_VBal.Add(0);
                }
                scnSlope.m_VSat.Clear();    scnSlope.m_VSat.Add(0);
                scnSlope.m_VCon.Clear();    scnSlope.m_VCon.Add(0);
            }

            //---CMS DLL 
            // << CMS無効
            if (retIccs.m_VFramPara[0].m_VCmsInf.Count == 0)
            {
                retIccs.m_VFramPara[0].m_VCmsInf.Add(new CmsInf());
            }
            CmsInf cmsInf = retIccs.m_VFramPara[0].m_VCmsInf[0];
            cmsInf.m_VCmsSW.Clear();
            // CMS is turned off here. CreateMOImgNormal calls this after DoCms4Print, so film jobs
            // without correction are not colour-converted.
            cmsInf.m_VCmsSW.Add(0);
        }
#endregion

#region private enum
		/// <summary>
		/// Order is top, bottom, left, right, so the values differ from BDDirectionRotCalcCordDLL:
		/// BDD_LEFT is 2 here but 1 there. Values must not be cast between the two enums.
		/// </summary>
		private enum BDDirectionPch
		{
			BDD_TOP,				// 上側基準（下に余白を足す）		    //拡大縮小時に使用
			BDD_BOTTOM,				// 下側基準（上に余白を足す）		    //拡大縮小時に使用
			BDD_LEFT,				// 左側基準（右に余白を足す）		    //拡大縮小時に使用
			BDD_RIGHT				// 右側基準（左に余白を足す）		    //拡大縮小時に使用
		}
		private enum EIccsLimitRev{
			eRev_1					= 1,
			eRev_2					= 2
		}

#endregion

#region public enum
		// 出力画像種別での区別
		public enum EOutImageType
		{
			ePrint,
			ePrintImgMO,
			eEZLabOut,
			/// <summary>
			/// Media is an alias with the same value as ePrintImgMO (1), so either name can be
			/// used.
			/// </summary>
			Media = ePrintImgMO,
		}

		/// <summary>
		/// Values run top, left, bottom, right, as in ETrimPos, and BDD_COUNT (4) is the number of
		/// directions.
		/// </summary>
		public enum BDDirectionRotCalcCordDLL
		{
			BDD_TOP,				// 上側基準（下に余白を足す）
			BDD_LEFT,				// 左側基準（右に余白を足す）
			BDD_BOTTOM,				// 下側基準（上に余白を足す）
			BDD_RIGHT,				// 右側基準（左に余白を足す）
			BDD_COUNT
		}

		public enum MAKE_RESULT
		{
			Success		= 0,
			Failure		= 1,
		}
		public enum EInpMediaType
		{
			eFilm_240			= 0,																//入力画像がフィルムで240MD
			eFilm_Other			= 1,																//入力画像がフィルムで240MD以外
			eMedia				= 2,																//入力画像がメディア
			eUnknownType		= 3,																//入力の種類が不明
		}
		
		public enum ETrimPos
		{
			eTop = 0,
			eLeft = 1,
			eBottom = 2,
			eRight = 3,
			eMax = 4,
		}

		/// <summary>
		/// eSuccess (0) is the only code CreateMOImgPlugIn treats as a successful plug-in write.
		/// Any other return value makes it fail.
		/// </summary>
		public enum EMapResult
		{
			eSuccess			= 0,																//成功
			eInvalidParam		= 1,																//無効なパラメータ
			eInvalidHandle		= 2,																//無効なハンドル			
		};
#endregion

		//アルバムパック平装用 出力画像作成時の情報
		public struct T_IMGFITINPTRIM_ARG
		{
			public Int32 SrcSize_W;	/* 図柄サイズＷ：初期イメージの横		*/
			public Int32 SrcSize_H;	/* 図柄サイズＨ：初期イメージの縦 		*/

			public Int32 ValidSize_W;	/* 画像オリジナルサイズW */
			public Int32 ValidSize_H;	/* 画像オリジナルサイズH */

			public double TrimOffsetW;
			public double TrimOffsetH;

			/// <summary>
			/// Rotation of the input image, stored with the trim offsets to describe how the source
			/// was placed.
			/// </summary>
			public Int32 InputRotAngle;
			//特殊調整定義ファイル
			[MarshalAs(UnmanagedType.LPStr)]
			public string SpAdjFileName;
		}


		//アルバムパック用情報(平装用)
		public struct T_MAKEALBUMPACK_ARG
		{
			/// <summary>
			/// LPStr marshals the string as a pointer to an ANSI, null-terminated string for native
			/// callers.
			/// </summary>
			[MarshalAs(UnmanagedType.LPStr)]
			public string InfoFilePath;		/* 中間イメージ情報定義ファイルパス */
			public Int32 OrgTempSize_W;		/* 原稿寸法：原稿面付情報定義ファイルに定義した原稿幅 */
			public Int32 OrgTempSize_H;		/* 原稿寸法：原稿面付情報定義ファイルに定義した原稿長 */
			public Int32 DstSize_W;		// 出力イメージ情報幅
			public Int32 DstSize_H;		// 出力イメージ情報長
			public int RotAngle; // 画像回転度
			/// <summary>
			/// ByValArray with SizeConst 4 embeds four Int32 values inline in the native layout, so
			/// the array should hold four entries, one per side.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
			public int[] SpillOver; // イメージはみ出し量
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
			public int[] WB_HabaHosei; // 白枠幅補正量
			public Int32 SizeRate; // 寸法比率
			public Int32 PackFormatNo;			//アルバムパック用フォーマット番号
			public Int32 OutResolution;			//画像出力解像度
		}
	
		//特殊経由位置用情報
		public struct POINT
		{
			public int x;
			public int y;
		}
		
		//切り抜き情報構成体

		public struct T_CROP_INFO
		{
			/// <summary>
			/// The crop rectangle is four inline Int32 values, followed by rotation and tilt.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray,SizeConst=4)] public Int32[] CropRect;
			public Int32 rotate;
			public Int32 Tilt;
		}
		
		public struct T_IMGDPLXFIT_ARG
		{
			public Collect.T_OUTFITTING_INFO baseArg;
			/// <summary>
			/// Holds one of the direction values and is given with a margin, so the image can be
			/// fitted toward one edge and padded on the other.
			/// </summary>
			public Int32 BD_Direction;		// 拡大縮小方向
			public Int32 BD_Margin;			// 余白
			public Int32 BD_ImgRot180;
		}


		//*************************
		// 構造体定義
		//*************************
		public struct T_IMGFITPUTIN_ARG
		{
			public Int32 SrcSize_W;	/* 図柄サイズＷ：初期イメージの横		*/
			public Int32 SrcSize_H;	/* 図柄サイズＨ：初期イメージの縦 		*/
			public Int32 PaperFitSW;	/* 紙フィット指示フラグ	0x00:なし 0x01:あり	*/
			public Int32 RotAngle;		/* 画像回転指示Deg:0,90,180,270 */
			public Int32 AreaNo;
			public Int32 ValidSizeW;	/* 図柄サイズＷ：初期イメージの横		*/
			public Int32 ValidSizeH;	/* 図柄サイズＨ：初期イメージの縦 		*/
			public double TrimOffsetW;
			public double TrimOffsetH;
			public Int32 InputRotAngle;
		}

		public struct T_IMGFCROP_ARG
		{
				public Int32 ValidSize_W;	// Scan画像の整合サイズ
				public Int32 ValidSize_H;	//Scan画像
				public Int32 DstSize_W;	// 出力媒体の横サイズ
				public Int32 DstSize_H;	//縦サイズ
				/// <summary>
				/// Each of the three border arrays is marshalled inline as four Int32 values. Their
				/// order is not set by this struct.
				/// </summary>
				[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
			public Int32[] SpilOverPix;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
			public Int32[] WBHanbaPix;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
			public Int32[] WBHanbaHoseiPix;
				public Int32 SizeRate;	// サイズ比率
				public Int32 RotAngle;
				public Int32 PaperFit;
				//特殊調整定義ファイル
				[MarshalAs(UnmanagedType.LPStr)]
				public string SpAdjFileName;
				public Int32 OutPutResolution;
				public Int32 LimitFeedFlg;
		}

		//箇所出力印刷サイズリミット取得用構造体
		public struct T_LIMITSIZE_INFO{
			/// <summary>
			/// Maximum and minimum printable sizes for each direction, in the units the code that
			/// fills them uses.
			/// </summary>
			public Int32 MaxWidth;	//横方向印刷サイズMax値
			public Int32 MaxHeight;	//縦方向印刷サイズMax値
			public Int32 MinWidth;	//横方向印刷サイズMin値
			public Int32 MinHeight;	//縦方向印刷サイズMin値
		}
    }
}
