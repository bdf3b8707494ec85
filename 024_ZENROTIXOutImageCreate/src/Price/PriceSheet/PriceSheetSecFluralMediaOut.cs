/*
 * Builds a price sheet image by adding the head, order, media output, print, total and date
 * sections in turn, then computing prices, clearing print requests and compositing to the output
 * path. Only the first entry of the head, media output and print lists is used, while the whole
 * order list goes to the order section. The order section lays out up to ten order numbers in two
 * columns of five that start at the same height of the shared m_AddPtr cursor.
 */
namespace ZENROTIX.OutImageCreate.Price.PriceSheet {
    using System;
    using System.Collections.Generic;
    using System.Drawing;

    using Controller.Common;

    using OrderInfo = PriceSheetCmnDataDef.T_PriceSheetOrderInfo;

    /// <summary>
    /// フラル構成セクション(メディア出力オーダー印字対応)
    /// </summary>
    public class PriceSheetSecFluralMediaOut :
        PriceSheetSecBase {

        #region 定数
        /// <summary>
        /// 1行に並ぶオーダー出力最大数
        /// </summary>
        private const UInt32 m_MAXORDERINLINE = 5;
        #endregion

        /// <summary>
        /// 帳票生成
        /// </summary>
        /// <param name="OutPath">生成先パス</param>
        /// <returns>帳票生成結果(true:正常, false:失敗)</returns>
        public override bool Make(string OutPath) {
            // Sections are appended top to bottom through m_AddPtr, so this order sets their
            // vertical order on the sheet.
            if (m_HeadInf.Count > 0) {
                _AddHeadSection(m_HeadInf[0]);
            }
            if (m_OrderInf.Count > 0) {
                _AddOrderSection(m_OrderInf);
            }
            if (m_MediaOutInf.Count > 0) {
                _AddMediaOutSection(m_MediaOutInf[0]);
            }
            if (m_PrintInf.Count > 0) {
                _AddPrintSection(m_PrintInf[0]);
            }
            _AddTotalSection();
            _AddDateSection(m_CalStyle);

            // Prices are computed only after every section has been added.
            _SetCalcPriceInfo();
            _AllClearPrintReq();

            return _Composite(OutPath);
        }

        /// <summary>
        /// オーダー情報セクション
        /// </summary>
        /// <param name="OrderInfoList">オーダー情報</param>
        protected void _AddOrderSection(List<OrderInfo> OrderInfoList) {
            // EndLinePos keeps the top of the order block so the second column can restart there;
            // tEndLinePos tracks the bottom of the first column.
            UInt32 EndLinePos = m_AddPtr;
            UInt32 tEndLinePos = m_AddPtr;
            UInt32 tLeftOffset = 0;
            Int32 orderNumInLine;
            eStrLocateH eLocalH = eStrLocateH.LEFT;
            for (int i = 0; i < OrderInfoList.Count; i++) {
                #region 格納上限チェック(10オーダー)
                orderNumInLine = i + 1;
                // Caps output at ten orders; for example a list of 12 logs the count 12 and stops
                // after the tenth.
                if ((orderNumInLine) > (m_MAXORDERINLINE * 2)) {
                    CCommonLog.outimageCreateLog.LogToMemory(
                        (int)eLOGLEVEL.OutImageCreate, string.Format("PriceSheetSecFluralMediaOut::_AddOrderSection() 印字可能オーダー数を超えた オーダー数:{0}", OrderInfoList.Count)
                    );
                    break;
                }
                #endregion

                #region 印字チェック
                // The sixth order moves the cursor back to the block top, so orders 6 to 10 line
                // up beside orders 1 to 5.
                if (orderNumInLine == (m_MAXORDERINLINE + 1)) {
                    m_AddPtr = EndLinePos;
                }
                #endregion

                #region 格納位置計算
                if (orderNumInLine <= m_MAXORDERINLINE) {
                    tLeftOffset = m_Form.GetFlural1stOrderOffset();
                    eLocalH = eStrLocateH.LEFT;
                } else {
                    tLeftOffset = m_Form.GetFlural2ndOrderOffset();
                    eLocalH = eStrLocateH.LEFT;
                }
                #endregion

                #region 印字文字列作成(オーダー番号 + FID(視認用))
                string baseOrderNo = OrderInfoList[i].OrderFidInfo.OrderNo;
                // Appends the first FID as zero-padded three-digit parts; for example Upper 7 and
                // Lower 42 give "(007-042)".
                if (OrderInfoList[i].OrderFidInfo.fid.Count > 0) {
                    baseOrderNo = baseOrderNo + "(" + OrderInfoList[i].OrderFidInfo.fid[0].Upper.ToString("d3") + "-" + OrderInfoList[i].OrderFidInfo.fid[0].Lower.ToString("d3") + ")";
                }
                #endregion

                #region オーダーNo出力
                _AddString(false, baseOrderNo, eUseFontKind.STD_NORMAL, tLeftOffset, m_Form.GetFluralOrderWidth(), _GetTextColor(), eLocalH, false);
                #endregion

                #region 印字位置記憶
                if (orderNumInLine <= m_MAXORDERINLINE) {
                    // Only first-column positions are kept, so tEndLinePos ends at the cursor
                    // reached after the fifth or last order.
                    tEndLinePos = m_AddPtr;
                }
                #endregion
            }
            #region 初段配置するオーダー初期配置位置にクライアント名以降の印字を戻す
            // Later sections continue below the first column rather than wherever the second
            // column left the cursor.
            m_AddPtr = tEndLinePos;
            #endregion

            #region 印字オーダー2段配置時(6オーダー以上)
            if (OrderInfoList.Count > m_MAXORDERINLINE) {
                // With six or more orders, draws a 1-wide bar from the block top down to the first
                // column's bottom.
                Point p = new Point((Int32)m_Form.GetFluralOrderSecOffset(), (Int32)EndLinePos);
                _AddRect(p, 1, tEndLinePos - EndLinePos, _GetGrpBarColor());
            }
            #endregion

            #region セクション境界線追加
            _AddSectionBar();
            #endregion
        }
    }
}
