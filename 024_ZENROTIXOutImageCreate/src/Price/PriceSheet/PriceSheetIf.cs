/*
 * Builds a price-sheet print image and writes it to the path given in the common settings. Each
 * CreatePrintImage overload packs its request into a T_MakePsSecReq and picks a matching
 * PriceSheetSecBase subclass, then hands off to _MakePsPrintImgReal. That method settles the
 * output resolution and gets a package handle from Collect for the format info file. It renders
 * the price-sheet section into area 0 and fitted put-in images into the other areas, queuing each
 * piece in m_IcsIf and its temp path in m_TmpPathList. It then composites everything onto a
 * template-sized background, optionally applies CMS, converts from bmp to the requested extension,
 * and records size and resolution in m_OutImgInfo for GetOutInfo.
 */
using System;
using System.Text;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.Common;
using System.Collections.Generic;

namespace ZENROTIX.OutImageCreate.Price.PriceSheet
{
	/// ************************************************************************************
	/// <summary>
	///		価格シート作成IF
	/// </summary>
	/// ************************************************************************************
	public class PriceSheetIf
	{

		#region パブリック プロパティ

		/// <summary>
		/// 価格シートプロモーションプリント
		/// </summary>
		public PriceSheetCmnDataDef.T_PriceSheetPromoPrint m_PromoPrint;


		#endregion パブリック プロパティ


		#region インスタンス変数・定数

		/// <summary>
		/// 画像合成IF
		/// </summary>
		protected IcsCompIf m_IcsIf = new IcsCompIf();

		/// <summary>
		/// 通常用紙の最大フォーマットNo
		/// </summary>
		protected const uint m_NORMALFORMAT_MAX = 100;

		/// <summary>
		/// 出力画像情報
		/// </summary>
		protected PriceSheetCmnDataDef.T_OUTIMG_INFO m_OutImgInfo;

		/// <summary>
		/// テンポラリパスリスト
		/// </summary>
		protected List<string> m_TmpPathList = new List<string>();


		#endregion インスタンス変数・定数


		#region コンストラクタ・デストラクタ

		/// <summary>
		/// Nothing to set up here; m_IcsIf and m_TmpPathList are created at declaration, and
		/// m_PromoPrint is set by the caller through the public field before a CreatePrintImage
		/// call.
		/// </summary>
		public PriceSheetIf()
		{
		}

		#endregion コンストラクタ・デストラクタ



		#region パブリック メソッド

		/// *********************************************************************
		/// <summary>
		///		指定フォーマットのペーパー長を取得する[Collect置換え]
		/// </summary>
		/// <param name="FormatNo">フォーマット番号</param>
		/// <param name="FormatFile">フォーマットファイル名</param>
		/// <returns>ペーパー長[mm]</returns>
		/// *********************************************************************
		public static uint GetPaperLength(uint FormatNo, string FormatFile)
		{
			// The format size comes from the info file chosen by _FormDataFilePath, so a non-empty
			// FormatFile wins over the FormatNo-based choice.
			Size PaperSize = Collect.GetFormatSize(_FormDataFilePath(FormatNo, FormatFile), (int)FormatNo);

			// 不正値[失敗]
			if ((PaperSize.Width == 0) || (PaperSize.Height == 0))
			{
				CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.ERROR, string.Format("PriceSheetIf::GetPaperLength() 価格シートペーパー情報取得失敗"));
				CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.ERROR, string.Format("情報ファイルPath:" + _FormDataFilePath(FormatNo, FormatFile) + ", FormatNo:" + FormatNo.ToString()));
			}
			return (uint)PaperSize.Height;
		}

		/// *********************************************************************
		/// <summary>
		///		価格シートプリント画像作成
		/// </summary>
		/// <param name="Request">価格シートプリント画像作成引数</param>
		/// <param name="strOrderID">オーダーID</param>
		/// <param name="CalcPriceInf">計算価格データ</param>
		/// <returns>処理結果[T:成功 F:失敗]</returns>
		/// *********************************************************************
		public bool CreatePrintImage(PriceSheetCmnDataDef.T_PriceSheetOrderReq Request, string strOrderID, ref PriceSheetCmnDataDef.T_CALC_PRICE_INFO CalcPriceInf)
		{
			// The order overload uses the order-reception section maker and forwards only the
			// first entry of each media-input, print-output and media-output list; any further
			// entries are ignored.
			PriceSheetSecBase PsSecMakeCls = new PriceSheetSecOrder();
			T_MakePsSecReq makeReq = new T_MakePsSecReq();

			// OrderInfo is always added, so the section maker gets exactly one SetOrderInfo call
			// for this request type.
			makeReq.odrReq.Add(Request.OrderInfo);
			if (0 < Request.MediaInputInfo.Count) { makeReq.MediaInpReq.Add(Request.MediaInputInfo[0]); }
			if (0 < Request.PrintOutputInfo.Count) { makeReq.PrnReq.Add(Request.PrintOutputInfo[0]); }
			if (0 < Request.MediaOutputInfo.Count) { makeReq.MediaOutReq.Add(Request.MediaOutputInfo[0]); }

			bool bresult = _MakePsPrintImgReal(PsSecMakeCls, makeReq, Request.CommonSetting, strOrderID);
			// The calculated price is read back from the section maker even when image creation
			// failed, so CalcPriceInf is overwritten on both outcomes.
			CalcPriceInf = PsSecMakeCls.GetCalcPriceInfo();
			return bresult;
		}

		/// *********************************************************************
		/// <summary>
		///		価格シートプリント画像作成
		/// </summary>
		/// <param name="Request">価格シートプリント画像作成引数</param>
		/// <param name="strOrdeID">オーダーID</param>
		/// <param name="CalcPriceInf">計算価格データ</param>
		/// <returns>処理結果[T:成功 F:失敗]</returns>
		/// *********************************************************************
		public bool CreatePrintImage(PriceSheetCmnDataDef.T_PriceSheetMediaCopyReq Request, string strOrdeID, ref PriceSheetCmnDataDef.T_CALC_PRICE_INFO CalcPriceInf)
		{
			// The media-copy overload fills only the MediaCopy list, so _MakePsSecImage makes
			// exactly one SetMediaCopyInfo call and skips every other setter loop.
			PriceSheetSecBase PsSecMakeCls = new PriceSheetSecMediaCopy();
			T_MakePsSecReq makeReq = new T_MakePsSecReq();

			makeReq.MediaCopy.Add(Request.MediaCopyInfo);


			bool bresult = _MakePsPrintImgReal(PsSecMakeCls, makeReq, Request.CommonSetting, strOrdeID);
			CalcPriceInf = PsSecMakeCls.GetCalcPriceInfo();
			return bresult;
		}

		/// *********************************************************************
		/// <summary>
		///		価格シートプリント画像作成
		/// </summary>
		/// <param name="Request">価格シートプリント画像作成引数</param>
		/// <param name="strOrderID">オーダーID</param>
		/// <param name="CalcPriceInf">計算価格データ</param>
		/// <returns>処理結果[T:成功 F:失敗]</returns>
		/// *********************************************************************
		public bool CreatePrintImage(PriceSheetCmnDataDef.T_PriceSheetFluralMediaOutReq Request, string strOrderID, ref PriceSheetCmnDataDef.T_CALC_PRICE_INFO CalcPriceInf)
		{
			// The plural media-output overload builds one order entry per FID record, each
			// carrying only OrderFidInfo; three FID records give three SetOrderInfo calls in the
			// same order.
			PriceSheetSecBase PsSecMakeCls = new PriceSheetSecFluralMediaOut();
			T_MakePsSecReq makeReq = new T_MakePsSecReq();
			int WkiI;
			PriceSheetCmnDataDef.T_PriceSheetOrderInfo adddataOrder;

			for (WkiI = 0; WkiI < Request.OrderFidInfo.Count; WkiI++)
			{
				adddataOrder = new PriceSheetCmnDataDef.T_PriceSheetOrderInfo();
				adddataOrder.OrderFidInfo = Request.OrderFidInfo[WkiI];
				makeReq.odrReq.Add(adddataOrder);
			}
			// As in the order overload, only the first media-output and print-output entries are
			// used.
			if (0 < Request.MediaOutputInfo.Count) { makeReq.MediaOutReq.Add(Request.MediaOutputInfo[0]); }
			if (0 < Request.PrintOutputInfo.Count) { makeReq.PrnReq.Add(Request.PrintOutputInfo[0]); }

			bool bresult = _MakePsPrintImgReal(PsSecMakeCls, makeReq, Request.CommonSetting, strOrderID);
			CalcPriceInf = PsSecMakeCls.GetCalcPriceInfo();
			return bresult;
		}

		/// <summary>
		/// OutImg情報取得
		/// </summary>
		/// <returns></returns>
		public PriceSheetCmnDataDef.T_OUTIMG_INFO GetOutInfo()
		{
			// Holds values only after _MakePsPrintImgReal has reached its final step; before that,
			// or after an early failure, it still has whatever an earlier run left in it.
			return this.m_OutImgInfo;
		}


		#endregion パブリック メソッド


		#region プロテクト メソッド

		/// *********************************************************************
		/// <summary>
		///		価格シートプリント画像作成[実体]
		/// </summary>
		/// <param name="Request">価格シートプリント画像作成引数</param>
		/// <param name="strOrderID">オーダーID</param>
		/// <returns>処理結果[T:成功 F:失敗]</returns>
		/// *********************************************************************
		protected bool _MakePsPrintImgReal(PriceSheetSecBase PsSecMakeCls, T_MakePsSecReq Makereq, PriceSheetCmnDataDef.T_PriceSheetCommon cmnSet, string strOrderID)
		{
			// Steps run in a fixed order (resolution, package handle, price-sheet section, put-in
			// images, composite, CMS, format change), and each later step reads files or state
			// left by the earlier ones.
			bool bRes = true;
			CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.DEBUG, "PriceSheet:価格シートプリント作成開始");

			///////////////////////////////////////////////////////////////////////////////
			// Step1 出力条件整理
			///////////////////////////////////////////////////////////////////////////////
			// 出力解像度を補正する

			// 現在の設定の最小解像度を取得する
			Paper_Info tmpPapInfo;
			// Serializing cmnSet.PapInfo to bytes and reading it back gives tmpPapInfo as an
			// object rebuilt from those bytes; only its first resolution slot is then replaced,
			// with the minimum resolution Collect reports for this paper.
			XmlAccess.XMLStruct2Mem<Paper_Info>(cmnSet.PapInfo, out byte[] byteArray);
			XmlAccess.XMLMem2Struct(byteArray, out tmpPapInfo);
			// Index 0 of m_VSetResolusion is the only resolution slot this class reads or writes;
			// it is stored in tenths of a dpi, which is why the log line below and the pitch
			// calculations divide it by 10.
			tmpPapInfo.m_VSetResolusion[0] = (int)Collect.GetMinResoInfo(tmpPapInfo);
			cmnSet.PapInfo = tmpPapInfo;

			//[PaperKind]EZCタブレットペーパーの対応
			// 片翼方向解像度を1/2にして作成する。(プリンタで引き伸ばし)
			if ((0 < cmnSet.PrinterInfo.m_VNPS_Kind.Count)
				   && (cmnSet.PrinterInfo.m_VNPS_Kind[0] == PRINTER_NAME_NO.EZC)
				   && (9144u < cmnSet.PaperSizeH))
			{
				Resol_Info Resinfo = Collect.GetRosolInfo(tmpPapInfo.m_VResol_Info, tmpPapInfo.m_VSetResolusion[0]);
				// Integer halving truncates, so an odd value loses its remainder.
				tmpPapInfo.m_VSetResolusion[0] /= 2;
				Resinfo.m_FResolusion /= 2;
				cmnSet.PapInfo = tmpPapInfo;
			}

			// Four zero values are passed with the size to the over-size check.
			int[] Soft = new int[4];
			Soft[0] = Soft[1] = Soft[2] = Soft[3] = 0;
			// オーバーサイズチェック
			if (Collect.IsOverICCSLimitSizeIf((int)cmnSet.PaperSizeW, 0, (int)cmnSet.PaperSizeH, Soft, cmnSet.PapInfo, cmnSet.CreatedImagePath, 8, Collect.EOutImageType.ePrint, out int iResulution))
			{
				Resol_Info tmpRosol = Collect.GetRosolInfo(tmpPapInfo.m_VResol_Info, tmpPapInfo.m_VSetResolusion[0]);
				CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.DEBUG, string.Format("PriceSheet: RoundOff OutputResolution {0,0:F}dpi ⇒ {1,0:F}dpi, ", tmpPapInfo.m_VSetResolusion[0] / 10.0f, iResulution / 10.0f));
				tmpPapInfo.m_VSetResolusion[0] = tmpRosol.m_FResolusion = iResulution;
				cmnSet.PapInfo = tmpPapInfo;
			}

			//パッケージ作成に必要な情報ハンドルを取得する
			IntPtr pakcageDataPtr = _MakePsInfoData(cmnSet);
			// Minus one is the failure value of _MakePsInfoData; nothing has been queued for
			// compositing or written yet at this point.
			if ((System.IntPtr)(-1) == pakcageDataPtr) { return false; }

			// エリア数を取得する
			int tokukatuArea = Collect.GetPutInAreaNum(pakcageDataPtr);
			bool tks_imgdata_put_flg = true; // 価格シート焼き込みフラグ

			// Area 0 is the price-sheet area. A non-empty memo there names an image file to put in
			// instead, which switches off the price-sheet section and lets _AddImgDataSec treat
			// area 0 as an ordinary put-in area.
			if (tokukatuArea >= 1)
			{
				// 先頭エリアに嵌め込み画像の指定があれば価格シート部は作成しない
				StringBuilder tmpStrBuil = new StringBuilder();
				string tmpmemofile = string.Empty;
				Collect.GetMemoInfo(tmpStrBuil, pakcageDataPtr, 0);
				tmpmemofile = tmpStrBuil.ToString();
				if (tmpmemofile.Length != 0)
				{
					tks_imgdata_put_flg = false;
				}
			}

			CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.DEBUG, "PriceSheet:価格シート部作成開始");
			// 価格シート部作成
			if (tks_imgdata_put_flg && !_MakePsSecImage(PsSecMakeCls, Makereq, pakcageDataPtr, cmnSet))
			{
				CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.ERROR, "PriceSheetIf::_MakePsPrintImgReal() 価格シート部作成失敗");
				return false;
			}

			CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.DEBUG, "PriceSheet:画像データ部作成開始");
			// 画像データ部を作成
			_AddImgDataSec(pakcageDataPtr, cmnSet.ImgFit, tks_imgdata_put_flg);

			///////////////////////////////////////////////////////////////////////////////
			// Step4 全データを合わせて指定フォーマットの大きさにする。
			// 印刷ページ画像データ作成
			///////////////////////////////////////////////////////////////////////////////
			CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.DEBUG, "PriceSheet:全データ合成開始");

			// The template size from the package becomes the composite canvas and is later
			// reported as the output image size.
			Size TempletSize = Collect.GetTempleteSize(pakcageDataPtr);
			string tmpPath = cmnSet.CreatedImagePath;
			// 出力先の拡張子を取得する
			string ext = string.Empty;
			// GetExtension can throw on a path with invalid characters, which ends the run before
			// any file is written.
			try
			{
				ext = System.IO.Path.GetExtension(cmnSet.CreatedImagePath);
			}
			catch (Exception e)
			{
				CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.ERROR, "PriceSheetIf::_MakePsPrintImgReal() 拡張子取得失敗");
				CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.ERROR, "ErrorMsg:" + e.Message + " : " + e.GetType().ToString());
				return false;
			}

			// 特殊フォーマット(bmp)チェック
			bool bAddExChg = false;
			bool bAddCms = false;
			// Only ".BMP" and ".bmp" count as bitmap; any other spelling, such as ".Bmp" or an
			// empty extension, goes through the final format conversion.
			if ((ext != ".BMP") && (ext != ".bmp"))
			{
				bAddExChg = true;
			}

			// CMSチェック
			CmsData m_CmsData = new CmsData(cmnSet.PrinterProfile);
			// An empty path means no CMS correction; a non-empty path names a CMS data file that
			// this method deletes once it is done with it.
			string CmsDataPath = m_CmsData.GetPrintCmsDataPath(cmnSet.PrinterInfo, cmnSet.PapInfo, (int)CmsData.CMSFILE_KIND.PRINT, null, null);

			// In EZSM mode the per-order image-processing pattern for the first page of the
			// price-sheet print may swap the CMS path for another one, or empty it to turn CMS
			// off.
			if (RunningMode.IsEZSMMode())
			{
				uint DoImgProcPattern = 0;

				if (COrderEZSMDataAcc.GetDoImgProcOnEZSM_OnOrderEZSMData(ref DoImgProcPattern, strOrderID, ePrintStyle.PRICESHEET_PRINT, (uint)ePageNo.First, 1))
				{
					m_CmsData.GetCmsPathForEZKidsMode(DoImgProcPattern, cmnSet.PrinterInfo, tmpPapInfo, ref CmsDataPath);
					if (CmsDataPath == string.Empty) { CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.INFO, string.Format("[EZC KIDS]  _MakePsPrintImgReal CMS は適用しない")); }
					else { CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.INFO, string.Format("[EZC KIDS]  _MakePsPrintImgReal CMS を適用する CmaPath : {0}", CmsDataPath)); }
				}
				else { CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.DEBUG, "EZSMでの画像処理動作パターン取得失敗"); }
			}

			if (CmsDataPath != string.Empty)
			{
				bAddCms = true;
			}

			// 合成処理
			if ((bAddExChg) || (bAddCms))
			{
				tmpPath = _CreateTmpFilePath(".bmp");
			}
			// The background colour comes from the common settings, and the canvas takes the
			// template size.
			IcsCompIf.T_COMPINFO_BASE_NOTEXIST tmpIcsInfo = default(IcsCompIf.T_COMPINFO_BASE_NOTEXIST);
			tmpIcsInfo.BackColorR = cmnSet.BackColorR;
			tmpIcsInfo.BackColorG = cmnSet.BackColorG;
			tmpIcsInfo.BackColorB = cmnSet.BackColorB;
			tmpIcsInfo.BaseSizeW = (uint)TempletSize.Width;
			tmpIcsInfo.BaseSizeH = (uint)TempletSize.Height;
			tmpIcsInfo.CreatedImagePath = tmpPath;

			// Composite reads the piece files queued by _MakePsSecImage and _AddImgDataSec, so
			// _DeleteTmpFile must run only after it; it runs on both outcomes, which also empties
			// m_TmpPathList.
			bRes = m_IcsIf.Composite(tmpIcsInfo);
			_DeleteTmpFile();
			if (!bRes)
			{
				// On composite failure the CMS data file is removed here, because the CMS step
				// that would otherwise delete it is never reached.
				CmsData.DelCmsDataFile(cmnSet.PrinterInfo, CmsDataPath);
				CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.ERROR, "PriceSheetIf::_MakePsPrintImgReal() 価格シートプリント画像作成失敗");
				return false;
			}

			///////////////////////////////////////////////////////////////////////////////
			// Step5 CMS補正を行う
			///////////////////////////////////////////////////////////////////////////////
			string tmpPath2 = cmnSet.CreatedImagePath;
			// CMS reads the composite at tmpPath and writes to tmpPath2. For a bmp target tmpPath2
			// is the final path; otherwise it is a second temp bmp that the conversion step
			// consumes.
			if (bAddCms)
			{
				// CMS補正
				CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.DEBUG, "PriceSheet:CMS変換開始");
				// 合成処理
				if (bAddExChg)
				{
					// 出来る限り最終出力で実施して画質劣化を防ぐこと
					tmpPath2 = _CreateTmpFilePath(".bmp");
				}

				bRes = Collect.DoCmsIf(tmpPath, tmpPath2, CmsDataPath, (int)CmsData.CORRECTION_LEVEL.Normal);

				// テンポラリを削除する
				try
				{
					// tmpPath is always a temp file here, because bAddCms forced a temp composite
					// path above.
					System.IO.File.Delete(tmpPath);
				}
				catch (Exception e)
				{
					CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.ERROR, "PriceSheetIf::_MakePsPrintImgReal() CMS変換 テンポラリファイルの削除");
					CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.ERROR, "FilePath:" + tmpPath);
					CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.ERROR, "ErrorMsg:" + e.Message + " : " + e.GetType().ToString());
				}

				// The CMS data file is deleted whether or not the correction succeeded.
				CmsData.DelCmsDataFile(cmnSet.PrinterInfo, CmsDataPath);
				if (!bRes)
				{
					CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.ERROR, "PriceSheetIf::_MakePsPrintImgReal() CMS補正失敗");
					return false;
				}
			}
			else
			{
				// Without CMS the composite itself is the conversion input, which is the temp bmp
				// when a format change is needed and the final path when it is not.
				tmpPath2 = tmpPath;
			}

			///////////////////////////////////////////////////////////////////////////////
			// Step9 bmp以外なら特殊フォーマットに変換する
			///////////////////////////////////////////////////////////////////////////////
			if (bAddExChg)
			{
				// 特殊フォーマットに変換する(bmp ⇒ *)
				CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.DEBUG, "PriceSheet:フォーマット変換開始 .bmp ⇒ " + ext);
				// The bmp at tmpPath2 is converted into the final file with the requested
				// extension, and the temp input is then deleted.
				bRes = Collect.DoExtChangeIfRemotePJP(tmpPath2, cmnSet.CreatedImagePath, 100);
				try
				{
					System.IO.File.Delete(tmpPath2);
				}
				catch (Exception e)
				{
					CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.ERROR, "PriceSheetIf::_MakePsPrintImgReal() フォーマット変換 テンポラリファイルの削除");
					CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.ERROR, "FilePath:" + tmpPath2);
					CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.ERROR, "ErrorMsg:" + e.Message + " : " + e.GetType().ToString());
				}
				// A conversion failure is logged but does not return early; bRes stays false,
				// m_OutImgInfo is still filled and false is returned at the end.
				if (!bRes)
				{
					CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.ERROR, "PriceSheetIf::_MakePsPrintImgReal() フォーマット変換失敗");
					CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.ERROR, "入力画像:" + tmpPath2 + ", 出力画像:" + cmnSet.CreatedImagePath);
				}
			}

			///////////////////////////////////////////////////////////////////////////////
			// Step10 作成完了
			///////////////////////////////////////////////////////////////////////////////
			this.m_OutImgInfo.OutReso = (uint)cmnSet.PapInfo.m_VSetResolusion[0];
			this.m_OutImgInfo.ImgWidth = (uint)TempletSize.Width;
			this.m_OutImgInfo.ImgHeight = (uint)TempletSize.Height;
			CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.DEBUG, "PriceSheet:価格シートプリント作成完了 結果:" + bRes.ToString());

			return bRes;
		}

		/// *********************************************************************
		/// <summary>
		///		価格シート部を作成する。
		/// </summary>
		/// <param name="PsSecMakeCls">価格シート作成クラス</param>
		/// <param name="Makereq">価格シート作成で使う情報</param>
		/// <param name="psHdl">[Collect]で作ったハンドル</param>
		/// <param name="cmnSet">共通セッティング</param>
		/// <returns></returns>
		/// *********************************************************************
		protected bool _MakePsSecImage(PriceSheetSecBase PsSecMakeCls, T_MakePsSecReq Makereq, IntPtr psHdl, PriceSheetCmnDataDef.T_PriceSheetCommon cmnSet)
		{
			int i;
			bool bRes = true;
			// Pixels per millimetre are derived from the tenth-dpi resolution and passed to the
			// section maker as its pitch.
			double pitch = (double)cmnSet.PapInfo.m_VSetResolusion[0] / 10.0;

			///////////////////////////////////////////////////////////////////////////////
			// 価格シート部分の情報を取得
			///////////////////////////////////////////////////////////////////////////////
			_GetPriceSheetSec(psHdl, out Size PsSecSize, out int[] OffestSize, out Point PastPnt, out int Angle);

			///////////////////////////////////////////////////////////////////////////////
			// 情報を元に価格シートを作る
			///////////////////////////////////////////////////////////////////////////////
			// CPriceSheetSecBaseクラスにデータをセットする。
			PsSecMakeCls.SetBaseInfo((uint)PsSecSize.Width, (uint)PsSecSize.Height, OffestSize, pitch, cmnSet.PriceSetting, cmnSet.CalStyle);
			// The setters must all run before Make, which renders from whatever the section maker
			// has collected; each list in Makereq may be empty, in which case its setter is never
			// called.
			PsSecMakeCls.SetHeadInfo(cmnSet.Head);

			// 注文受付の場合
			for (i = 0; i < Makereq.odrReq.Count; i++)
			{
				PsSecMakeCls.SetOrderInfo(Makereq.odrReq[i]);
			}

			// メディア入力引数の場合
			for (i = 0; i < Makereq.MediaInpReq.Count; i++)
			{
				PsSecMakeCls.SetInpMediaInfo(Makereq.MediaInpReq[i]);
			}

			// プリント出力引数の場合
			for (i = 0; i < Makereq.PrnReq.Count; i++)
			{
				PsSecMakeCls.SetPrintOutInfo(Makereq.PrnReq[i]);
			}

			// メディア出力引数の場合
			for (i = 0; i < Makereq.MediaOutReq.Count; i++)
			{
				PsSecMakeCls.SetMediaOutInfo(Makereq.MediaOutReq[i]);
			}

			// メディアコピーの場合
			for (i = 0; i < Makereq.MediaCopy.Count; i++)
			{
				PsSecMakeCls.SetMediaCopyInfo(Makereq.MediaCopy[i]);
			}

			// 画像作成
			string tmpFilePath = _CreateTmpFilePath(".bmp");
			// A failed render is logged at DEBUG level and returns false before anything is
			// queued, so the caller stops without compositing.
			if (!PsSecMakeCls.Make(tmpFilePath))
			{
				CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.DEBUG, "PriceSheetIf::CreatePrintImage() 価格シート部画像データ作成失敗[オーダー処理]");
				bRes = false;
				return bRes;
			}

			bRes = true;
			string srcPath = tmpFilePath;
			///////////////////////////////////////////////////////////////////////////////
			// 指定された角度で画像を回転させる。
			///////////////////////////////////////////////////////////////////////////////
			if (Angle != 0)
			{
				RotateFlipType rotateflp = RotateFlipType.RotateNoneFlipNone;
				switch (Angle)
				{
					case 90: rotateflp = RotateFlipType.Rotate90FlipNone; break;
					case 180: rotateflp = RotateFlipType.Rotate180FlipNone; break;
					case 270: rotateflp = RotateFlipType.Rotate270FlipNone; break;
				}

				// 画像データの回転
				Bitmap loadBmp = new Bitmap(tmpFilePath);
				string tmpSaveFilePath = _CreateTmpFilePath(".bmp");
				// RotateFlip changes the bitmap in memory; the result goes to a new temp file so
				// the loaded source file can be released and deleted afterwards.
				loadBmp.RotateFlip(rotateflp);

				try
				{
					// 画像データを別名でテンポラリ保存する
					loadBmp.Save(tmpSaveFilePath, System.Drawing.Imaging.ImageFormat.Bmp);
				}
				catch (Exception e)
				{
					CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.ERROR, "PriceSheetIf::_MakePsSecImage() 価格シート部ファイル保存失敗");
					CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.ERROR, "SavePath:" + tmpSaveFilePath);
					CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.ERROR, "ErrorMsg:" + e.Message + " : " + e.GetType().ToString());
				}

				// 画像のハンドルを解放
				loadBmp.Dispose();

				// 処理前の画像データを削除する
				try
				{
					System.IO.File.Delete(tmpFilePath);
				}
				catch (Exception e)
				{
					CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.ERROR, "PriceSheetIf::_MakePsSecImage() テンポラリファイル削除失敗");
					CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.ERROR, "FilePath:" + tmpFilePath);
					CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.ERROR, "ErrorMsg:" + e.Message + " : " + e.GetType().ToString());
				}

				srcPath = tmpSaveFilePath;
			}

			///////////////////////////////////////////////////////////////////////////////
			// ICSCompに渡す為の情報を作成する
			///////////////////////////////////////////////////////////////////////////////
			ZENROTIX.Controller.Common.XMLACC.CompositeImage tmpImg = new ZENROTIX.Controller.Common.XMLACC.CompositeImage();
			// The upper-left paste point comes from area 0 of the package.
			tmpImg.m_FImageFilePath = srcPath;
			tmpImg.m_FStart.m_FX = PastPnt.X;
			tmpImg.m_FStart.m_FY = PastPnt.Y;
			m_IcsIf.AddCompImage(tmpImg);
			// Recording the path lets _DeleteTmpFile remove the rendered section once compositing
			// is finished.
			m_TmpPathList.Add(srcPath);

			return bRes;
		}

		/// *********************************************************************
		/// <summary>
		///		画像データ部を作って価格シートに焼きこむ
		/// </summary>
		/// <param name="hdl">[Collect]ハンドル</param>
		/// <param name="ImgFit">ぴったりフラグ</param>
		/// <param name="bPriceSheet">価格シート部の有無フラグ</param>
		/// *********************************************************************
		protected void _AddImgDataSec(IntPtr hdl, uint ImgFit, bool bPriceSheet)
		{

			StringBuilder sb = new StringBuilder(256);
			string strName = string.Empty;
			bool tmpResult = false;
			int areaNum = Collect.GetPutInAreaNum(hdl);
			// With a price sheet present, area 0 is already used, so fewer than two areas leaves
			// nothing to put in.
			if (areaNum < 2 && bPriceSheet) { return; }		// 嵌め込み画像作成無し＆価格シート有の場合は終わり

			int loopCount;
			// The loop skips area 0 when the price sheet occupies it; for example, three areas
			// with a price sheet visit seek numbers 1 and 2, and without one visit 0, 1 and 2.
			if (bPriceSheet) { loopCount = areaNum - 1; }	// 画像データ部を作るループ回数[情報が価格シート＋画像データ分存在しているはず]
			else { loopCount = areaNum; }
			int seekNo = 0;							// シーク

			for (int wkI = 0; wkI < loopCount; wkI++)
			{
				if (bPriceSheet) { seekNo = wkI + 1; }
				else { seekNo = wkI; }
				Collect.GetMemoInfo(sb, hdl, seekNo);

				// プロモーションプリント
				if (!string.IsNullOrEmpty(m_PromoPrint.File)) { strName = m_PromoPrint.File; }
				else { strName = sb.ToString(); }

				// 画像の嵌め込みを行う
				if (strName != string.Empty)
				{
					string TmpFilePath = ZENROTIX.Controller.Common.CCommonCtrlConfig.contConfig.PathReference.PuFormatDataDir + @"\" + strName;
					// A source file missing from the format-data folder only skips that area; the
					// other areas are still processed.
					if (!File.Exists(TmpFilePath))
					{
						CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.DEBUG, "PriceSheetIf::_AddImgDataSec() 嵌め込み画像作成が存在しない");
						CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.DEBUG, "FilePath:" + TmpFilePath);
						continue;
					}

					// 画像嵌め込み画像を作る
					string tmpWorkPath = _CreateTmpFilePath(".bmp");
					Size PutInImgSize;
					if (!string.IsNullOrEmpty(m_PromoPrint.File))
					{
						TmpFilePath = ZENROTIX.Controller.Common.CCommonCtrlConfig.contConfig.PathReference.PuFormatDataDir + @"\" + m_PromoPrint.File;
						// Promotion prints use the variant that chooses its own rotation and
						// centre crop; ordinary put-ins rely on Collect's fitting.
						tmpResult = _MakePutInImagePromoPrint(hdl, seekNo, ImgFit, TmpFilePath, tmpWorkPath, out PutInImgSize);
					}
					else
					{
						tmpResult = _MakePutInImage(hdl, seekNo, ImgFit, TmpFilePath, tmpWorkPath, out PutInImgSize);
					}

					if (!tmpResult)
					{
						CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.ERROR, "PriceSheetIf::_AddImgDataSec() 嵌め込み画像作成失敗");
						continue;
					}

					// The paste point centres the produced image in its area, using the size
					// actually produced by the filter step.
					Point tmpPutInPnt = _GetPutInPoint(hdl, seekNo, PutInImgSize);

					ZENROTIX.Controller.Common.XMLACC.CompositeImage tmpImg = new ZENROTIX.Controller.Common.XMLACC.CompositeImage();
					tmpImg.m_FImageFilePath = tmpWorkPath;
					tmpImg.m_FStart.m_FX = tmpPutInPnt.X;
					tmpImg.m_FStart.m_FY = tmpPutInPnt.Y;

					m_IcsIf.AddCompImage(tmpImg);
					// Each put-in image is queued for the composite and recorded for deletion, in
					// the same way as the price-sheet section.
					m_TmpPathList.Add(tmpWorkPath);
				}
			}
		}

		/// *********************************************************************
		/// <summary>
		///		情報ファイルを指定された内容に基づいて作成する
		/// </summary>
		/// <returns>価格シートのデータハンドル[失敗時は-1]</returns>
		/// *********************************************************************
		protected IntPtr _MakePsInfoData(PriceSheetCmnDataDef.T_PriceSheetCommon CommonSetting)
		{
			// ミリとピクセルの 倍率 dpi
			double pitch = (double)CommonSetting.PapInfo.m_VSetResolusion[0] / 10.0;

			// Allocation margins are looked up for the paper height and current paper info and are
			// converted to pixels below.
			Allocation_Info allocationinfo = Collect.GetAllocationInfo(CommonSetting.PaperSizeH, CommonSetting.PapInfo);

			Collect.T_MAKEALBUMPACK_ARG WkMaPaAr;
			WkMaPaAr = default(Collect.T_MAKEALBUMPACK_ARG);
			// Make Album Infoファイルパス
			WkMaPaAr.InfoFilePath = _FormDataFilePath(CommonSetting.FormatNo, m_PromoPrint.FormatFile);

			// 原稿テンプレートサイズ[ペーパー長、メインペーパー幅]
			WkMaPaAr.OrgTempSize_H = WkMaPaAr.DstSize_H = Collect.ConverPixfromMm((int)CommonSetting.PaperSizeH, pitch);
			// Template and destination sizes are equal, so the package is laid out at 1:1 in
			// pixels at the current resolution.
			WkMaPaAr.OrgTempSize_W = WkMaPaAr.DstSize_W = Collect.ConverPixfromMm((int)CommonSetting.PaperSizeW, pitch);

			// 出力解像度
			WkMaPaAr.OutResolution = CommonSetting.PapInfo.m_VSetResolusion[0];

			// PACKAGE番号
			WkMaPaAr.PackFormatNo = (int)CommonSetting.FormatNo;
			// 回転の必要なし
			WkMaPaAr.RotAngle = 0;
			// 等倍
			WkMaPaAr.SizeRate = 1000;
			// オーバースペックの設定(価格シート分の余白は外に出力する
			WkMaPaAr.SpillOver = new int[4];
			// SpillOver holds the allocation margins in the order top, left, bottom, right,
			// converted from millimetres to pixels with the same pitch.
			WkMaPaAr.SpillOver[0] = Collect.ConverPixfromMm(allocationinfo.m_FTop, pitch); ;
			WkMaPaAr.SpillOver[1] = Collect.ConverPixfromMm(allocationinfo.m_FLeft, pitch); ;
			WkMaPaAr.SpillOver[2] = Collect.ConverPixfromMm(allocationinfo.m_FBottom, pitch); ;
			WkMaPaAr.SpillOver[3] = Collect.ConverPixfromMm(allocationinfo.m_FRight, pitch); ;

			// ホワイトバランス用幅補正
			WkMaPaAr.WB_HabaHosei = new int[4];
			// Only the left and right entries get a white-balance correction, each the negated
			// paper adjustment; the top and bottom entries stay 0.
			WkMaPaAr.WB_HabaHosei[0] = WkMaPaAr.WB_HabaHosei[2] = 0;
			WkMaPaAr.WB_HabaHosei[1] = -CommonSetting.PapInfo.m_FWBAdjustLeft;
			WkMaPaAr.WB_HabaHosei[3] = -CommonSetting.PapInfo.m_FWBAdjustRight;

			IntPtr tmpHdl;
			// The handle returned here is the one every later Collect call in this class uses;
			// minus one signals failure and is only logged before it is returned.
			tmpHdl = Collect.MakePackageInfoData(ref WkMaPaAr);
			if (tmpHdl == (IntPtr)(-1))
			{
				CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.ERROR, "PriceSheetIf::_MakePsInfoData() 価格シート情報取得失敗");
				CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.ERROR, "情報ファイルPath:" + WkMaPaAr.InfoFilePath + ", FormatNo:" + WkMaPaAr.PackFormatNo.ToString());
			}
			else
			{
				CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.DEBUG, "PriceSheetIf:情報ファイルPath:" + WkMaPaAr.InfoFilePath + ", FormatNo:" + WkMaPaAr.PackFormatNo.ToString());
			}
			return tmpHdl;
		}

		/// *********************************************************************
		/// <summary>
		///		コレクトから価格シート部の情報を取得する
		/// </summary>
		/// <param name="hdl">[Collect]パッケージハンドル</param>
		/// <param name="PsSecSize">価格シートサイズ</param>
		/// <param name="OffestSize">価格シートオフセット</param>
		/// <param name="PastPnt">価格シート貼り付け座標</param>
		/// <param name="Angle">価格シート回転角度</param>
		/// *********************************************************************
		protected void _GetPriceSheetSec(IntPtr hdl, out Size PsSecSize, out int[] OffsetSize, out Point PastPnt, out int Angle)
		{
			// サイズを取得する.
			PsSecSize = new Size(0, 0);

			// All outputs start at zero so they hold defined values before Collect fills in the
			// area info.
			OffsetSize = new int[4];

			Angle = 0;

			PastPnt = new Point(0, 0);

			int AreaNo = 0;

			Collect.T_PACK_AREAINFO tmpAreaInfo;
			tmpAreaInfo = new Collect.T_PACK_AREAINFO();
			Collect.GetAreaPutInInfo(out tmpAreaInfo, hdl, AreaNo);


			// Position is read as top, left, bottom, right, so an unrotated area is right minus
			// left wide and bottom minus top high; for 90 or 270 the two spans are swapped so the
			// section is built in its upright shape before rotation.
			Angle = tmpAreaInfo.Angle;
			switch (Angle)
			{
				case 90:
				case 270:
					PsSecSize.Width = tmpAreaInfo.Position[2] - tmpAreaInfo.Position[0];
					PsSecSize.Height = tmpAreaInfo.Position[3] - tmpAreaInfo.Position[1];
					break;
				default:
					PsSecSize.Width = tmpAreaInfo.Position[3] - tmpAreaInfo.Position[1];
					PsSecSize.Height = tmpAreaInfo.Position[2] - tmpAreaInfo.Position[0];
					break;
			}

			// The four offsets are rotated along with the section, so each side refers to the
			// upright image. For 90 degrees, for example, the input offsets (a, b, c, d) become
			// (d, a, b, c).
			switch (tmpAreaInfo.Angle)
			{
				case 90:
					OffsetSize[0] = tmpAreaInfo.Offset[3];
					OffsetSize[1] = tmpAreaInfo.Offset[0];
					OffsetSize[2] = tmpAreaInfo.Offset[1];
					OffsetSize[3] = tmpAreaInfo.Offset[2];
					break;
				case 180:
					OffsetSize[0] = tmpAreaInfo.Offset[2];
					OffsetSize[1] = tmpAreaInfo.Offset[3];
					OffsetSize[2] = tmpAreaInfo.Offset[0];
					OffsetSize[3] = tmpAreaInfo.Offset[1];
					break;
				case 270:
					OffsetSize[0] = tmpAreaInfo.Offset[1];
					OffsetSize[1] = tmpAreaInfo.Offset[2];
					OffsetSize[2] = tmpAreaInfo.Offset[3];
					OffsetSize[3] = tmpAreaInfo.Offset[0];
					break;
				default:
					OffsetSize[0] = tmpAreaInfo.Offset[0];
					OffsetSize[1] = tmpAreaInfo.Offset[1];
					OffsetSize[2] = tmpAreaInfo.Offset[2];
					OffsetSize[3] = tmpAreaInfo.Offset[3];
					break;
			}

			// 貼りつけ座標取得
			Collect.POINT tmpPoint;

			// The paste point comes from Collect directly rather than from Position, and it is
			// used unchanged for the rotated section.
			tmpPoint = Collect.GetPutInPoint(hdl, AreaNo);
			PastPnt.X = tmpPoint.x;
			PastPnt.Y = tmpPoint.y;
		}

		/// *********************************************************************
		/// <summary>
		///		画像データ部を作る
		/// </summary>
		/// <param name="hdl">[Collect]価格シート情報</param>
		/// <param name="AreaNo">エリア番号</param>
		/// <param name="ImgFit">ぴったりフラグ</param>
		/// <param name="SrcPath">原稿パス</param>
		/// <param name="DstPath">嵌め込み画像出力先</param>
		/// <param name="DstImgSize">作成した嵌め込み画像サイズ</param>
		/// <returns>処理結果</returns>
		/// *********************************************************************
		protected bool _MakePutInImage(IntPtr hdl, int AreaNo, uint ImgFit, string SrcPath, string DstPath, out Size DstImgSize)
		{
			bool bres = false;

			// 原稿の画像情報を取得する
			OutImageCreate.BitmapInfoStruct tmpImgInfo;
			// Without readable source dimensions the method returns false with a zero size, which
			// makes _AddImgDataSec skip the area.
			if (!OutImageCreate.GetBitmapImgSize(SrcPath, out tmpImgInfo))
			{
				CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.ERROR, "_MakePutInImage()  GetBitmapImgSize() Return value : false");
				DstImgSize = new Size(0, 0);
				return bres;
			}

			// パラメータを作成する
			Collect.T_IMGFITPUTIN_ARG srcinput;
			srcinput = default(Collect.T_IMGFITPUTIN_ARG);
			// 加工するのは価格シート焼き込み画像
			Collect.tagT_IMGFLTINF imgfltinf;
			imgfltinf = default(Collect.tagT_IMGFLTINF);


			srcinput.AreaNo = AreaNo;
			// The whole source is treated as valid, with no trim offset and no rotation, leaving
			// all fitting to Collect.
			srcinput.SrcSize_W = srcinput.ValidSizeW = tmpImgInfo.bmpWidth;
			srcinput.SrcSize_H = srcinput.ValidSizeH = tmpImgInfo.bmpHeight;

			srcinput.InputRotAngle = 0;

			srcinput.TrimOffsetH = 0.0;
			srcinput.TrimOffsetW = 0.0;
			srcinput.RotAngle = 0;

			//ぴったり or ふち有りの切り出し情報設定
			srcinput.PaperFitSW = (int)ImgFit;

			// Collect fills imgfltinf with the crop, scale and output settings for this area; the
			// filter step then applies them to write DstPath and report the resulting size.
			Collect.CalcCoordinate4PutInImage(hdl, ref srcinput, out imgfltinf, (int)0);

			// 画像加工に必要なコレクト値が出たので画像作成
			bres = Collect.ImgFltEditExec(SrcPath, DstPath, imgfltinf, out DstImgSize);
			return bres;
		}

		/// *********************************************************************
		/// <summary>
		///		プロモーションプリント用画像データ部を作る
		/// </summary>
		/// <param name="hdl">[Collect]価格シート情報</param>
		/// <param name="AreaNo">エリア番号</param>
		/// <param name="ImgFit">ぴったりフラグ</param>
		/// <param name="SrcPath">原稿パス</param>
		/// <param name="DstPath">嵌め込み画像出力先</param>
		/// <param name="DstImgSize">作成した嵌め込み画像サイズ</param>
		/// <returns>処理結果</returns>
		/// *********************************************************************
		protected bool _MakePutInImagePromoPrint(IntPtr hdl, int AreaNo, uint ImgFit, string SrcPath, string DstPath, out Size DstImgSize)
		{
			bool bres = false;

			// 原稿の画像情報を取得する
			OutImageCreate.BitmapInfoStruct tmpImgInfo;
			if (!OutImageCreate.GetBitmapImgSize(SrcPath, out tmpImgInfo))
			{
				CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.ERROR, "_MakePutInImage()  GetBitmapImgSize() Return value : false");
				DstImgSize = new Size(0, 0);
				return bres;
			}

			// パラメータを作成する
			Collect.T_IMGFITPUTIN_ARG srcinput;
			srcinput = default(Collect.T_IMGFITPUTIN_ARG);
			// 加工するのは価格シート焼き込み画像
			Collect.tagT_IMGFLTINF imgfltinf;
			imgfltinf = default(Collect.tagT_IMGFLTINF);


			srcinput.AreaNo = AreaNo;
			srcinput.SrcSize_W = srcinput.ValidSizeW = tmpImgInfo.bmpWidth;
			srcinput.SrcSize_H = srcinput.ValidSizeH = tmpImgInfo.bmpHeight;

			srcinput.InputRotAngle = 0;

			srcinput.TrimOffsetH = 0.0;
			srcinput.TrimOffsetW = 0.0;
			srcinput.RotAngle = 0;

			//ぴったり or ふち有りの切り出し情報設定
			srcinput.PaperFitSW = (int)ImgFit;

			Collect.CalcCoordinate4PutInImage(hdl, ref srcinput, out imgfltinf, (int)0);

			// The area size is read from TrmRect3 as filled by Collect, with index 3 used as width
			// and index 2 as height.
			int imageWidth = srcinput.SrcSize_W;
			int imageHeight = srcinput.SrcSize_H;
			int areaWidth = imgfltinf.TrmRect3[3];
			int areaHeight = imgfltinf.TrmRect3[2];
			bool tmpWAO;
			int tmpLWSS, tmpLHSS;
			// A positive product means the image and the area have the same orientation (both
			// wider or both taller), so no rotation is needed.
			if ((imageWidth - imageHeight) * (areaWidth - areaHeight) > 0)
			{
				tmpWAO = false;
				tmpLWSS = imageWidth;
				tmpLHSS = imageHeight;
				imgfltinf.Deg = 0;
				imgfltinf.OutWid = areaWidth;
				imgfltinf.OutHei = areaHeight;
			}
			else
			{
				imgfltinf.Deg = 0;
				// Otherwise a wide image turns 90 degrees and a tall one 270. A square image turns
				// 90 only when the area is taller than wide; for a square area it stays at 0,
				// where the product was also 0.
				if (imageWidth > imageHeight)
				{
					// 横長
					imgfltinf.Deg = 90;
				}
				else if (imageHeight > imageWidth)
				{
					imgfltinf.Deg = 270;
				}
				else if (areaHeight > areaWidth)
				{
					imgfltinf.Deg = 90;
				}

				if (imgfltinf.Deg == 0)
				{
					tmpWAO = false;
					tmpLWSS = imageWidth;
					tmpLHSS = imageHeight;
					imgfltinf.OutWid = areaWidth;
					imgfltinf.OutHei = areaHeight;
				}
				else
				{
					// When rotated, the image sides are swapped for the crop maths and the output
					// size is given in the rotated area's terms.
					tmpWAO = true;
					tmpLWSS = imageHeight;
					tmpLHSS = imageWidth;
					imgfltinf.OutWid = areaHeight;
					imgfltinf.OutHei = areaWidth;
				}
			}

			double zoomRate;
			int trimWidth, trimL, trimHeight, trimR;
			// The crop keeps the full side that limits the scale and trims the other side equally
			// at both ends. Example: a 4000x2000 image in a 1000-wide, 1500-high area turns 90
			// degrees and becomes 2000x4000; 1000/1500 is more than 2000/4000, so zoomRate =
			// 1000/2000 = 0.5, trimL = (4000 - 1500/0.5)/2 = 500, trimR = 2000 and trimHeight =
			// 3500.
			if (((double)areaWidth / (double)areaHeight) > ((double)tmpLWSS / (double)tmpLHSS))
			{
				zoomRate = (double)areaWidth / (double)tmpLWSS;
				trimWidth = 0;
				trimL = (int)((tmpLHSS - (areaHeight / zoomRate)) / 2);
				trimR = tmpLWSS;
				trimHeight = tmpLHSS - trimL;
			}
			else
			{
				zoomRate = (double)areaHeight / (double)tmpLHSS;
				trimWidth = (int)((tmpLWSS - (areaWidth / zoomRate)) / 2);
				trimL = 0;
				trimR = tmpLWSS - trimWidth;
				trimHeight = tmpLHSS;
			}

			// TrmRect is stored as top, left, bottom, right in source pixels. When rotated, the
			// values are mapped back to the source axes; in the example the source keeps rows 0 to
			// 2000 and columns 500 to 3500, a 3000x2000 centre crop.
			if (!tmpWAO)
			{
				imgfltinf.TrmRect[1] = trimWidth;
				imgfltinf.TrmRect[0] = trimL;
				imgfltinf.TrmRect[3] = trimR;
				imgfltinf.TrmRect[2] = trimHeight;
			}
			else
			{
				imgfltinf.TrmRect[1] = trimL;
				imgfltinf.TrmRect[0] = trimWidth;
				imgfltinf.TrmRect[3] = trimHeight;
				imgfltinf.TrmRect[2] = trimR;
			}

			// TrmRect2 is cleared so the filter applies no second trim on top of the computed
			// crop.
			imgfltinf.TrmRect2[1] = 0;
			imgfltinf.TrmRect2[0] = 0;
			imgfltinf.TrmRect2[3] = 0;
			imgfltinf.TrmRect2[2] = 0;
			DstImgSize = new Size(0, 0);
			// Any exception from the filter is logged with its stack trace, and false is returned
			// with a zero size.
			try
			{
				bres = Collect.ImgFltEditExec(SrcPath, DstPath, imgfltinf, out DstImgSize);
			}
			catch (Exception e)
			{
				CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.ERROR, "ERROR _MakePutInImagePromoPrint-Collect.ImgFltEditExec : " + e.Message + " / " + e.GetType().ToString());
				CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, e.StackTrace);
			}
			return bres;
		}

		/// *********************************************************************
		/// <summary>
		///		テンポラリのファイルフルパスを作成する
		/// </summary>
		/// <returns>作成したファイルフルパス</returns>
		/// *********************************************************************
		protected string _CreateTmpFilePath(string ExStr)
		{
			string TempFilePath = string.Empty;

			do
			{
				// Names land in the Tmp folder beside the startup folder. The loop draws random
				// names until one does not exist, but it creates no file, so the path is only
				// reserved by being written next.
				TempFilePath = Application.StartupPath + @"\..\Tmp\" + Path.GetRandomFileName() + ExStr;
			} while (File.Exists(TempFilePath));

			return TempFilePath;
		}

		/// <summary>
		/// フォーマットファイル名を取得する
		/// </summary>
		/// <param name="FormatNo"></param>
		/// <param name="FormatFile"></param>
		/// <returns></returns>
		protected static string _FormDataFilePath(uint FormatNo, string FormatFile)
		{
			// Make Album Infoファイル名(‘通常ペーパー用'と'フル管理ペーパー用')
			string wkStr = ZENROTIX.Controller.Common.CCommonCtrlConfig.contConfig.PathReference.PuFormatDataDir + @"\";
			// A non-empty format file name wins. Otherwise FormatNo above 100 selects the extended
			// data file and 100 or below the normal one; for example, 101 gives the extended file
			// and 100 the normal file.
			if (!string.IsNullOrEmpty(FormatFile)) { wkStr += FormatFile; }
			else if (FormatNo > m_NORMALFORMAT_MAX) { wkStr += ZENROTIX.Controller.Common.CCommonCtrlConfig.contConfig.PathReference.PuFormatExDataFile; }
			else { wkStr += ZENROTIX.Controller.Common.CCommonCtrlConfig.contConfig.PathReference.PuFormatDataFile; }

			return wkStr;
		}

		/// <summary>
		/// テンポラリファイルを削除する
		/// </summary>
		protected void _DeleteTmpFile()
		{
			// Only files that still exist are deleted, and a failed delete is logged at DEBUG
			// level without stopping the loop.
			for (int WkI = 0; WkI < m_TmpPathList.Count; WkI++)
			{
				if (System.IO.File.Exists(m_TmpPathList[WkI]))
				{
					try { System.IO.File.Delete(m_TmpPathList[WkI]); }
					catch (Exception e)
					{
						CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.DEBUG, "PriceSheetIf::_DeleteTmpImgFile() テンポラリファイル削除で例外発生　ファイル名:" + m_TmpPathList[WkI]);
						CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.DEBUG, "ErrorMsg:" + e.Message + " : " + e.GetType().ToString());
					}
				}
			}
			// The list is cleared even when some deletes failed, so those files are no longer
			// tracked.
			m_TmpPathList.Clear();
		}

		/// *********************************************************************
		/// <summary>
		///		貼り付ける画像を中心に合成するように座標を補正する
		/// </summary>
		/// <param name="hdl">パッケージハンドル</param>
		/// <param name="AreaNo">エリア番号</param>
		/// <param name="PutInImgSize">貼りつける画像サイズ</param>
		/// <returns>座標補正済み情報</returns>
		/// *********************************************************************
		protected Point _GetPutInPoint(IntPtr hdl, int AreaNo, Size PutInImgSize)
		{
			Collect.T_PACK_AREAINFO tmpAreaInfo;
			tmpAreaInfo = new Collect.T_PACK_AREAINFO();
			Collect.GetAreaPutInInfo(out tmpAreaInfo, hdl, AreaNo);

			// Area spans use the same top, left, bottom, right layout as in _GetPriceSheetSec.
			int width = tmpAreaInfo.Position[3] - tmpAreaInfo.Position[1];
			int height = tmpAreaInfo.Position[2] - tmpAreaInfo.Position[0];

			Point tmpPutInPoint;
			tmpPutInPoint = new Point(0, 0);
			tmpPutInPoint.X = tmpAreaInfo.Position[1];
			tmpPutInPoint.Y = tmpAreaInfo.Position[0];

			// A smaller image is centred, while an equal or larger one stays at the area's
			// top-left corner. Example: area top 100, left 50, bottom 500, right 450 is 400x400; a
			// 300x200 image lands at X = (400 - 300)/2 + 50 = 100 and Y = (400 - 200)/2 + 100 =
			// 200.
			if (width - PutInImgSize.Width > 0)
			{
				tmpPutInPoint.X = (width - PutInImgSize.Width) / 2 + tmpAreaInfo.Position[1];
			}

			if (height - PutInImgSize.Height > 0)
			{
				tmpPutInPoint.Y = (height - PutInImgSize.Height) / 2 + tmpAreaInfo.Position[0];
			}

			return tmpPutInPoint;
		}

		#endregion プロテクト メソッド

		/// <summary>
		/// 価格シート作成引数を纏めて保持するクラス
		/// </summary>
		protected class T_MakePsSecReq
		{
			/// <summary>
			/// The constructor creates every list, so an unused request kind is an empty list and
			/// its setter loop in _MakePsSecImage simply does not run.
			/// </summary>
			public List<PriceSheetCmnDataDef.T_PriceSheetOrderInfo> odrReq;		// オーダー受付
			public List<PriceSheetCmnDataDef.T_MediaInputInfo> MediaInpReq;		// メディア入力
			public List<PriceSheetCmnDataDef.T_PrintOutputInfo> PrnReq;		// プリント出力
			public List<PriceSheetCmnDataDef.T_MediaOutputInfo> MediaOutReq;	// メディア出力
			public List<PriceSheetCmnDataDef.T_MediaCopyInfo> MediaCopy;		// メディアコピー


			/// <summary>
			/// コンストラクタ
			/// </summary>
			public T_MakePsSecReq()
			{
				this.odrReq = new List<PriceSheetCmnDataDef.T_PriceSheetOrderInfo>();
				this.MediaInpReq = new List<PriceSheetCmnDataDef.T_MediaInputInfo>();
				this.PrnReq = new List<PriceSheetCmnDataDef.T_PrintOutputInfo>();
				this.MediaOutReq = new List<PriceSheetCmnDataDef.T_MediaOutputInfo>();
				this.MediaCopy = new List<PriceSheetCmnDataDef.T_MediaCopyInfo>();
			}
		}
	}
}
