/*
 * Builds the price sheet for a media copy order. SetMediaCopyInfo queues entries, and Make adds
 * the header, the first queued media-copy entry and the total and date sections. It then calls
 * _SetCalcPriceInfo and _AllClearPrintReq before composing the image to OutPath.
 */
namespace ZENROTIX.OutImageCreate.Price.PriceSheet {
	using Common = ZENROTIX.Controller.Common;

	///複数媒体コピー明細書
	public class PriceSheetSecMediaCopy : PriceSheetSecBase {
		/// <summary>複数媒体印刷情報の設定</summary>
		public override void SetMediaCopyInfo(PriceSheetCmnDataDef.T_MediaCopyInfo MediaCopyInf) {
			// Entries accumulate across calls, but Make reads only the first one.
			m_MediaCopyInf.Add(MediaCopyInf);
		}

		/// <summary>作成</summary>
		/// <remarks>出力パスに更新後の画像を出力する</remarks>
		public override bool Make(string OutPath) {
			if (m_HeadInf.Count > 0) {
				_AddHeadSection(m_HeadInf[0]);
			}
			if (m_MediaCopyInf.Count > 0) {
				_AddMediaCopySection(m_MediaCopyInf[0]);
			}

			_AddTotalSection();
			_AddDateSection(m_CalStyle);
			_SetCalcPriceInfo();
			_AllClearPrintReq();
			return _Composite(OutPath);
		}

		///<summary>
		///<para>メインセッション作成</para>
		///</summary>
		///<remarks>
		///<para>料金は計算して作成</para>
		///</remarks>
		protected void _AddMediaCopySection(PriceSheetCmnDataDef.T_MediaCopyInfo MediaCopyInf) {
			//基本ページの作成
			_AddString(false, MediaCopyInf.ServiceStr, eUseFontKind.STD_NORMAL, m_Form.GetItemOffset(), m_Form.GetWritableWidth(), _GetTextColor(), eStrLocateH.LEFT, false);
			// A bar the full writable width separates the service title from its line items.
			_AddRect(false, m_Form.GetItemOffset(), m_Form.GetWritableWidth(), 1, _GetGrpBarColor());
			//基本サービス
			string StdPriceStr = string.Empty;
			string StdTotalPriceStr = string.Empty;
			StdPriceStr = m_PriceCalc.ConvertStringPrice(MediaCopyInf.StdPrice);
			// The standard service is always billed at quantity 1. The media line uses MediaCnt
			// both for the shown count and for building its total with AddPrice.
			StdTotalPriceStr = m_PriceCalc.ConvertStringPrice(m_PriceCalc.AddPrice(MediaCopyInf.StdPrice, 1));
			_AddStringSubItem(Common.CMessageMan.getMessage(3370), StdPriceStr, 1, StdTotalPriceStr);
			//メディアサービス
			string MediaPriceStr = string.Empty;
			string MediaTotalPriceStr = string.Empty;
			MediaPriceStr = m_PriceCalc.ConvertStringPrice(MediaCopyInf.MediaPrice);
			MediaTotalPriceStr = m_PriceCalc.ConvertStringPrice(m_PriceCalc.AddPrice(MediaCopyInf.MediaPrice, MediaCopyInf.MediaCnt));
			_AddStringSubItem(MediaCopyInf.MediaName, MediaPriceStr, MediaCopyInf.MediaCnt, MediaTotalPriceStr);
			//余白
			_AddBlank(m_Form.GetHeightPix(PriceSheetSecForm.eHeightKind.SMALL));
		}

	}
}
