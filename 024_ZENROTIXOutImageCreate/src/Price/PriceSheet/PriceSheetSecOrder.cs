/*
 * Builds the standard order price sheet. Make adds, in order, the header, order, input media,
 * print and media output sections, each from the first queued entry when one exists, then the
 * total and date sections, and composes the result to OutPath. The order section draws a priority
 * icon scaled from a bitmap in the image data directory. The patch, order number and priority text
 * follow, placed right of the icon.
 */
namespace ZENROTIX.OutImageCreate.Price.PriceSheet {
	using Common = ZENROTIX.Controller.Common;

	/// <summary>
	/// オーダー明細書を作成するクラス(規定型明細書)
	/// </summary>
	public class PriceSheetSecOrder : PriceSheetSecBase {
		/// <summary>オーダー優先度</summary>
		private enum eOrderPriorty { NORMAL = 0, EXPRESS, SUPEREXPRESS, DELAY, NONE};
		/// <summary>
		/// Indexed directly by the order priority value, so the entries follow eOrderPriorty order
		/// from NORMAL to NONE; EXPRESS and SUPEREXPRESS share one message. The lookups run once
		/// per instance, when it is constructed.
		/// </summary>
		private readonly string[] m_PriStrTbl = new string[] { Common.CMessageMan.getMessage(10476), Common.CMessageMan.getMessage(41069), Common.CMessageMan.getMessage(41069), Common.CMessageMan.getMessage(10488), Common.CMessageMan.getMessage(2955) };

		//優先度アイコンのファイル名
		private const string m_PRIBMP_EXPLESS = "ILST_Receipt_Print_Priority_express.bmp";	//エキスプレスモードのアイコンファイル名
		private const string m_PRIBMP_SLOW = "ILST_Receipt_Print_Priority_slower.bmp";		//スローモードのアイコンファイル名
		private const string m_PRIBMP_OTHER = "ILST_Receipt_Print_Priority_other.bmp";		//ほかのモードのアイコンファイル名

		/// <summary>作成</summary>
		/// <remarks>出力パスに更新後の画像を出力する</remarks>
		public override bool Make(string OutPath) {
			if (m_HeadInf.Count > 0) {
				_AddHeadSection(m_HeadInf[0]);
			}
			if (m_OrderInf.Count > 0) {
				_AddOrderSection(m_OrderInf[0]);
			}
			if (m_InpMediaInf.Count > 0) {
				_AddInputSection(m_InpMediaInf[0]);
			}
			if (m_PrintInf.Count > 0) {
				_AddPrintSection(m_PrintInf[0]);
			}
			// Read after the print section and before the media output section, so moving this
			// line changes which sections have been added when the tax is taken.
			m_TaxOp1 = m_PriceCalc.GetTaxPrice();
			if (m_MediaOutInf.Count > 0) {
				_AddMediaOutSection(m_MediaOutInf[0]);
			}
			_AddTotalSection();
			_AddDateSection(m_CalStyle);
			_SetCalcPriceInfo();
			_AllClearPrintReq();
			return _Composite(OutPath);
		}

		/// <summary>オーダー情報のセッションを追加する</summary>
		/// <param name="OrderInfo">(in):オーダー情報</param>
		protected void _AddOrderSection(PriceSheetCmnDataDef.T_PriceSheetOrderInfo OrderInfo) {
			string PriIconPath = _GetPriIconPath(OrderInfo.OrderPriority);
			// A missing icon file or a failed resize is logged and skipped, and the text lines
			// below are added either way.
			if (System.IO.File.Exists(PriIconPath)) {
				System.Drawing.Size DstSize;
				// Square target the size of the priority mark width, 9 mm at the form's
				// resolution, drawn at the item offset.
				DstSize = new System.Drawing.Size((int)m_Form.GetPriortyMarkWidth(), (int)m_Form.GetPriortyMarkWidth());
				string TmpPriIconPath = _CreateTmpFilePath(".bmp");
				if (_MakePriIcon(PriIconPath, TmpPriIconPath, DstSize)) {
					_AddCompImage(TmpPriIconPath, m_Form.GetItemOffset());
					// The temporary bitmap path is recorded in m_TmpPathList after it is handed to
					// _AddCompImage.
					m_TmpPathList.Add(TmpPriIconPath);
				} else {
					Common.CCommonLog.outimageCreateLog.LogToMemory((int)Common.eLOG_Kind.SYS_ERR, string.Format("PriceSheetSecOrder::_AddOrderSection() オーダー優先度アイコン作成失敗"));
				}
			} else {
				Common.CCommonLog.outimageCreateLog.LogToMemory((int)Common.eLOG_Kind.SYS_ERR, string.Format("PriceSheetSecOrder::_AddOrderSection() オーダー優先度アイコンファイルが存在しない"));
				Common.CCommonLog.outimageCreateLog.LogToMemory((int)Common.eLOG_Kind.SYS_ERR, string.Format("アイコンパス:" + PriIconPath));
			}

			//オーダー情報
			//「パッチ使用状況」
			string PchInfoStr = '[' + OrderInfo.PchNo.ToString("d3") + ']' + OrderInfo.PchStr;
			// The patch number is zero-padded to three digits in brackets, so PchNo 7 with PchStr
			// ABC gives [007]ABC.
			_AddString(false, PchInfoStr, eUseFontKind.STD_NORMAL, m_Form.GetOrderInfoOffset(), m_Form.GetOrderInfoWidth(), _GetTextColor() , eStrLocateH.LEFT, false);
			//オーダーフィルム情報
			//「注文NO(Fid情報)
			string OrderNoStr = OrderInfo.OrderFidInfo.OrderNo;
			// Only the first fid is shown, as upper-lower with three digits each: order A1 with 12
			// and 34 gives A1(012-034). Without fids the order number stands alone.
			if (OrderInfo.OrderFidInfo.fid.Count > 0) {
				OrderNoStr = OrderNoStr + "(" + OrderInfo.OrderFidInfo.fid[0].Upper.ToString("d3") + "-" + OrderInfo.OrderFidInfo.fid[0].Lower.ToString("d3") + ")";
			}
			_AddString(false, OrderNoStr, eUseFontKind.STD_NORMAL, m_Form.GetOrderInfoOffset(), m_Form.GetOrderInfoWidth(), _GetTextColor() , eStrLocateH.LEFT, false);
			//「優先」
			T_COLORREF PriTextColor;
			PriTextColor = _GetTextColor();
			// SUPEREXPRESS and DELAY get their own text colours, and all other priorities keep the
			// normal text colour.
			if (OrderInfo.OrderPriority == (long)eOrderPriorty.SUPEREXPRESS) {
				PriTextColor = _GetPriExpTextColor();
			} else if (OrderInfo.OrderPriority == (long)eOrderPriorty.DELAY) {			//エキスプレスモード & スローモード は特殊テキスト色
				PriTextColor = _GetPriSlowTextColor();
			}
			_AddString(false, m_PriStrTbl[OrderInfo.OrderPriority], eUseFontKind.STD_NORMAL, m_Form.GetOrderInfoOffset(), m_Form.GetOrderInfoWidth(), PriTextColor , eStrLocateH.LEFT, false);
			//区切り線
			_AddSectionBar();
		}

		/// <summary>優先度の作成</summary>
		protected bool _MakePriIcon(	string SrcImgPath	///元画像
										,string DstImgPath	///作成後画像
										,System.Drawing.Size DstSize	///作成画像サイズ
									) {
			string Msg;
			OutImageCreate.BitmapInfoStruct BmpSize;
			// The source size is read before the bitmap is opened. On failure this logs and
			// returns false without creating the output.
			if (!OutImageCreate.GetBitmapImgSize(SrcImgPath, out BmpSize)) {
				Msg = "_MakePriIcon()  GetBitmapImgSize() Return value : false";
				Common.CCommonLog.outimageCreateLog.LogToMemory((int)Common.eLOG_Kind.SYS_ERR, Msg);
				return false;
			}
			System.Drawing.Bitmap SrcBmp = new System.Drawing.Bitmap(SrcImgPath);
			Collect.tagT_IMGFLTINF Flt;
			System.Drawing.Size OutImgSize;
			//変更フィルタ情報ヲ作ル
			Flt = new Collect.tagT_IMGFLTINF();
			// Every filter field set here is zero except the source size and the output size
			// DstSize.
			Flt.TrmRect = new int[4];
			Flt.TrmRect2 = new int[4];
			Flt.TrmRect3 = new int[4];
			Flt.SrcSizeWid = BmpSize.bmpWidth;
			Flt.SrcSizeHei = BmpSize.bmpHeight;
			Flt.TrmRect[0] = Flt.TrmRect[1] = Flt.TrmRect[2] = Flt.TrmRect[3] = 0;
			Flt.OutWid = DstSize.Width;	///アイコンの出力サイズ
			Flt.OutHei = DstSize.Height;	///アイコンの出力サイズ
			Flt.Deg = (double)0;
			Flt.TrmRect2[0] = Flt.TrmRect2[1] = Flt.TrmRect2[2] = Flt.TrmRect2[3] = 0;
			Flt.TrmRect3[0] = Flt.TrmRect3[1] = Flt.TrmRect3[2] = Flt.TrmRect3[3] = 0;
			Flt.LRTurn = Flt.UDTurn = 0;
			//映像変更実行
			bool Result = Collect.ImgFltEditExec(SrcBmp, DstImgPath, Flt, out OutImgSize);
			return Result;
		}

		/// <summary>優先度アイコンへのパスを取得する</summary>
		protected string _GetPriIconPath(int Priority) {
			string FileName = string.Empty;
			if (Priority == (int)eOrderPriorty.SUPEREXPRESS) {
				FileName = m_PRIBMP_EXPLESS;
			} else if (Priority == (int)eOrderPriorty.DELAY) {		//DELAY=遅いモード
				FileName = m_PRIBMP_SLOW;
			} else {
				FileName = m_PRIBMP_OTHER;
			}
			string PriIconPath;
			// Joins the configured image data directory and the file name with a backslash; the
			// caller checks whether the file exists.
			PriIconPath = Common.CCommonCtrlConfig.contConfig.PathReference.ImgDataDir + '\\' + FileName;
			return PriIconPath;
		}
	}
}
