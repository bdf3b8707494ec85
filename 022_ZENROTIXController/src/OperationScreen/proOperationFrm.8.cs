/*
 * Provides the nested helpers of the operation form: a keyword search over order items that can
 * narrow earlier results and undo them, an abstract 40-pixel row panel that draws an order's
 * count, paper and output columns with a shared shrinking font table, a base for right-click
 * menus, a result-row panel that paints one order and handles selection and in-place memo editing,
 * and a base for order list panels. Each result row shows the order at index (row index + scroll
 * bar value) of either the result list or the search list, depending on the screen's mode. All
 * rows share static fonts, icons and a single memo text box, so only one memo can be edited at a
 * time and that box moves between rows as they repaint.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using System.Security.Principal;
using ZENROTIX.Controller.Common;

namespace ZENROTIX.Controller.OperationScreen
{
    /// <summary>
    /// オペレーションフォーム
    /// </summary>
    public partial class proOperationFrm : Form
    {

        #region // 検索文字列の制御用クラス //

        /// <summary>
        /// 検索文字列の制御用クラス
        /// </summary>
        public class CSearchOrder
        {
            /// <summary>
            /// Holds each keyword string in the order it was entered; Undo drops the last one and
            /// rebuilds the result from the rest.
            /// </summary>
            private LinkedList<string> m_strKeywordHistory = new LinkedList<string>();  // 検索文字列の履歴
            /// <summary>
            /// Set only by the four-argument Search; Undo searches this list again from the start.
            /// </summary>
            private List<OpeScreenOrder_Item> m_inOrderList;  // 元になる情報が詰まったリストへの参照
            /// <summary>
            /// The caller's own list, filled in place, so the caller sees every change made by
            /// Search and Undo.
            /// </summary>
            private List<OpeScreenOrder_Item> m_outOrderList;  // 検索した結果が詰まったリストへの参照
            /// <summary>
            /// The split keywords of the current step; Match requires all of them to be found.
            /// </summary>
            private List<string> m_strKeywords;  // 検索文字列を区切ってリストにしたもの

            /// <summary>
            /// 文字列が検索とインターフェイスの条件を満たしているかチェック
            /// </summary>
            public bool CheckParameters(string strKeyword, List<OpeScreenOrder_Item> inOrderList)
            {
                // 元になるリストのアイテム数がゼロだったら失敗
                if (inOrderList.Count == 0) return false;

                // 検索語句を前後の空白を取り除く
                strKeyword = strKeyword.Trim();

                // 空なら検索しない
                if (strKeyword.Length == 0) return false;

                // The trimmed copy is used only for this check; the caller's string and the later
                // Search call still get the untrimmed text, which DivKeyword splits on whitespace
                // anyway.
                return true;
            }

            /// <summary>
            /// 新規に検索を行なう
            /// </summary>
            /// <param name="strKeyword">検索ワード</param>
            /// <param name="inOrderList">検索したいリスト</param>
            /// <param name="outOrderList">結果を詰めたいリスト</param>
            public void Search(string strKeyword, List<OpeScreenOrder_Item> inOrderList, List<OpeScreenOrder_Item> outOrderList)
            {
                // Both list references must be set here before the one-argument Search or Undo can
                // work, because they use these fields without setting them.
                m_inOrderList = inOrderList;
                m_outOrderList = outOrderList;
                // The result list is emptied first, so an item that was in it before stays only if
                // it matches again.
                m_outOrderList.Clear();

                // 過去の検索ワードの履歴は削除
                m_strKeywordHistory.Clear();

                // 検索ワードを履歴に格納、分割しておく
                m_strKeywordHistory.AddLast(strKeyword);
                // The history is reset and then holds just this keyword, so a later Undo after
                // only this call clears the result and returns false.
                m_strKeywords = DivKeyword(strKeyword);

                // 結果を格納
                foreach (OpeScreenOrder_Item item in m_inOrderList)
                {
                    // Items are appended in source order, so the result keeps the order of the
                    // input list.
                    if (Match(item))
                    {
                        m_outOrderList.Add(item);
                    }
                }
            }
            /// <summary>
            /// 過去に行なった検索の結果を利用して検索を行なう
            /// </summary>
            /// <param name="strKeyword">検索ワード</param>
            public void Search(string strKeyword)
            {
                // 検索ワードを履歴に格納、分割しておく
                m_strKeywordHistory.AddLast(strKeyword);
                // Only the new words are checked, because every item still in the result already
                // matched the earlier keywords; for example "A4" then "gloss" leaves items
                // containing both.
                m_strKeywords = DivKeyword(strKeyword);

                // 前回の結果から検索
                for (int i = 0; i < m_outOrderList.Count; i++)
                {
                    if (!(Match(m_outOrderList[i])))
                    {
                        // The index is decremented after removal so the next loop step checks the
                        // item that moved into this slot.
                        m_outOrderList.RemoveAt(i--);
                    }
                }
            }
            /// <summary>
            /// undo(一つ戻る)
            /// </summary>
            /// <returns>成功したか？</returns>
            public bool Undo()
            {
                // 参照先がないなら失敗
                if (m_outOrderList == null) return false;

                // とりあえずクリア
                m_outOrderList.Clear();

                // ワードの履歴を一つ前にする

                // 履歴が空なら失敗
                if (m_strKeywordHistory.Count > 0) m_strKeywordHistory.RemoveLast();
                // Example: with history ["a", "b c"], Undo leaves ["a"] and searches again for
                // "a"; with only ["a"], the history becomes empty, the result stays cleared and
                // false is returned.
                if (m_strKeywordHistory.Count == 0) return false;

                // 現在の履歴のストリングを取得し、区切っておく
                m_strKeywords = GetHistoryKeywordList();

                // 再検索
                foreach (OpeScreenOrder_Item item in m_inOrderList)
                {
                    // Searches the full input list again, since the narrowed result cannot be
                    // widened back in place.
                    if (Match(item))
                    {
                        m_outOrderList.Add(item);
                    }
                }

                return true;
            }

            /// <summary>
            /// 検索ワードの履歴のリストを返す
            /// </summary>
            /// <returns>検索ワードの履歴のリスト</returns>
            public List<string> GetHistoryKeywordList()
            {
                // Words from all history entries are put into one flat list, so Match requires
                // every word ever entered in the remaining steps.
                List<string> retList = new List<string>();

                // 履歴を区切りながらリストに格納
                foreach (string strRow in m_strKeywordHistory)
                {
                    // Example: history ["A4", "memo x"] gives ["A4", "memo", "x"].
                    retList.AddRange(DivKeyword(strRow));
                }

                return retList;
            }

            /// <summary>
            /// 文字列を区切る
            /// </summary>
            private List<string> DivKeyword(string strKeyword)
            {
                // Passing a null separator array splits on any whitespace, and RemoveEmptyEntries
                // drops the gaps, so "  A4   gloss " becomes ["A4", "gloss"] and a blank string
                // gives an empty list.
                return new List<string>(strKeyword.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
            }
            /// <summary>
            /// 依頼日時の文字列取得
            /// </summary>
            private string GetDateTimeString(DateTime dateTime)
            {
                // The date order follows the same display setting that DrawReceiptTime uses, so a
                // user can search for the text exactly as it is shown.
                switch (CCommonConfigXml.configXml.m_FSystem_Settings.m_FCal_Dsp_Style)
                {
                    case 0:       // YY/MM/DD
                        return dateTime.ToString("yyyy/MM/dd HH:mm");
                    case 1:       // MM/DD/YY
                        return dateTime.ToString("MM/dd/yyyy HH:mm");
                    case 2:       // DD/MM/YY
                        return dateTime.ToString("dd/MM/yyyy HH:mm");
                    default:
                        // For an unknown setting the date text is empty, so no keyword can match
                        // on the date.
                        return string.Empty;
                }
            }
            /// <summary>
            /// 用紙の文字列取得
            /// </summary>
            private string GetPaperString(List<string> strPapers)
            {
                // Each paper name gets a trailing space, so ["A4", "Gloss"] becomes "A4 Gloss ".
                string retStr = string.Empty;
                foreach (string item in strPapers)
                {
                    // Keywords never contain spaces after DivKeyword, so the separator only keeps
                    // a match from joining the end of one name to the start of the next.
                    retStr += item + " ";
                }
                // An empty paper list gives an empty string, which no keyword can match.
                return retStr;
            }
            /// <summary>
            /// アイテムが検索に反するか
            /// </summary>
            private bool Match(OpeScreenOrder_Item item)
            {
                // 依頼日時の文字列取得
                string strDateTime = GetDateTimeString(item.receipt);

                // 完了日時の文字列取得
                string strFinTime = GetDateTimeString(item.finished);

                // 用紙の文字列取得
                string strPaper = GetPaperString(item.paper);

                // keyword文字列の処理
                foreach (string strKeyword in m_strKeywords)
                {
                    // RefID表示がRefIDであればそちらで検索
                    if (string.IsNullOrEmpty(item.m_strRefIdDisp))
                    {
                        // OrderID
                        if (item.Order_No_Disp.IndexOf(strKeyword, StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            // Orders without a RefID are checked by their displayed order number;
                            // the RefID branch below is used otherwise, so only the number that is
                            // on screen is searched.
                            continue;
                        }
                    }
                    else
                    {
                        // RefID
                        if (item.m_strRefIdDisp.IndexOf(strKeyword, StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            // When a RefID exists, the order number is not checked at all.
                            continue;
                        }
                    }

                    // All checks ignore case, so "a4" matches "A4".
                    if (item.m_strMemo.IndexOf(strKeyword, StringComparison.OrdinalIgnoreCase) >= 0
                        || strDateTime.IndexOf(strKeyword, StringComparison.OrdinalIgnoreCase) >= 0
                        || strPaper.IndexOf(strKeyword, StringComparison.OrdinalIgnoreCase) >= 0
                        )
                    {
                        // A keyword passes if it is found as a substring of any one field;
                        // different keywords may match different fields.
                        continue;
                    }

                    // 一つも合致しなかった場合は検索から弾く
                    return false;
                }

                // Reached when every keyword was found, or when the keyword list is empty, in
                // which case every item matches.
                return true;
            }
        }
        #endregion // 検索文字列の制御用クラス //
        #region // 注文の行を表現するクラス //

        /// <summary>
        /// 注文の行を表現する抽象クラス
        /// </summary>
        protected abstract class COrderElementPanel : Panel
        {
            /// <summary>
            /// The owning form, whose scroll bar value and result panel are read by the subclasses.
            /// </summary>
            protected proOperationFrm m_mainForm;
            /// <summary>
            /// Read from Parent while the constructor runs, before the panel is added to any
            /// container.
            /// </summary>
            protected Panel m_parent;
            /// <summary>
            /// Holds the screen state read while painting and selecting, such as the mode, the
            /// order lists and the selection counters.
            /// </summary>
            protected OprationScreenValue m_opeScrnVal;
            /// <summary>
            /// The row's position among the visible rows; it is added to the scroll value to choose
            /// which order to show.
            /// </summary>
            protected int m_panelID;
            /// <summary>
            /// One shared black pen for the border of every row.
            /// </summary>
            protected static Pen m_pen = new Pen(Brushes.Black);
            /// <summary>
            /// Static, so one instance is shared by all rows.
            /// </summary>
            protected static CContextMenuStrip m_contextMenuStrip;

            // フォント テーブル
            protected static Font[] m_fntTbl;
            /// <summary>
            /// The three table fonts (7, 8 and 9 point) and these three fonts are static and are
            /// shared by every row panel of every subclass.
            /// </summary>
            protected static Font m_fnt09;
            protected static Font m_fnt12;
            protected static Font m_fnt15;

            public abstract string GetOrderID();

            protected abstract void OrderTbl_MouseClick(object sender, MouseEventArgs e);
            /// <summary>
            /// テーブルを何かの理由で描画したときのもの
            /// </summary>
            /// <remarks>
            /// 基本的にテーブルの色の設定・文字の描画・オプションアイコンの描画をここで行なう
            /// </remarks>
            protected abstract void OrderTbl_Paint(object sender, PaintEventArgs e);

            /// <summary>
            /// The top position and index are given by the caller, and Tag holds the same index.
            /// </summary>
            protected COrderElementPanel(int width, int top, int index
                                    , proOperationFrm mainForm, OprationScreenValue opeScrnVal)
            {
                m_mainForm = mainForm;
                // The row's own font is the 9 point base scaled by the running mode, while the
                // table fonts below use fixed sizes until UpdateFont is called.
                Font = new Font(Font.FontFamily, RunningMode.msf(9f));
                m_parent = (Panel)Parent;
                m_opeScrnVal = opeScrnVal;
                m_panelID = index;

                // フォント テーブル
                if (m_fntTbl == null)
                {
                    // Index 0 to 2 goes from smallest to largest; GetLimitString depends on this
                    // order when it looks for a font that fits.
                    m_fntTbl = new Font[3];
                    m_fntTbl[0] = new Font(Font.FontFamily, 7f);
                    m_fntTbl[1] = new Font(Font.FontFamily, 8f);
                    m_fntTbl[2] = new Font(Font.FontFamily, 9f);
                    m_fnt09 = new Font(Font.FontFamily, 9f);
                    m_fnt12 = new Font(Font.FontFamily, 12f);
                    m_fnt15 = new Font(Font.FontFamily, 15f);
                }

                Width = width;
                // This is the starting height; the result row sets Height and Top again on every
                // paint.
                Height = 40;

                Left = 0;
                Top = top;

                BackColor = Color.Black;

                Tag = index;

                // イベント
                Paint += new PaintEventHandler(OrderTbl_Paint);
                // The abstract handlers are attached here, so every subclass has painting and
                // clicking wired without further setup.
                MouseClick += new MouseEventHandler(OrderTbl_MouseClick);
            }

            /// <summary>
            /// Builds the fonts again at the base sizes times rate, for example rate 1.5 gives
            /// 10.5, 12 and 13.5 point table fonts; nothing happens before the first panel has
            /// created the table.
            /// </summary>
            public void UpdateFont(float rate)
            {
                if (m_fntTbl != null)
                {
                    m_fntTbl[0] = new Font(Font.FontFamily, 7f * rate);
                    m_fntTbl[1] = new Font(Font.FontFamily, 8f * rate);
                    m_fntTbl[2] = new Font(Font.FontFamily, 9f * rate);
                    m_fnt09 = new Font(Font.FontFamily, 9f * rate);
                    m_fnt12 = new Font(Font.FontFamily, 12f * rate);
                    m_fnt15 = new Font(Font.FontFamily, 15f * rate);
                }
            }

            /// <summary>
            /// 枚数 仕上がり 用紙を描画
            /// </summary>
            protected void DrawOrderCommonInfo(Graphics g, OpeScreenOrder_Item item,
                                           ref int x, int yPos1, int yPos2, Brush b)
            {
                // 枚数
                if (item.countAll > 0)
                {
                    // Only shown when the total is positive; the current count is large and the
                    // total small, as in "3 / 10".
                    String strCount = item.count.ToString();
                    String strCountAll = item.countAll.ToString();

                    // メモリ上で文字が表示するのに必要な大きさを計算
                    SizeF sizeCount = g.MeasureString(strCount, m_fnt12);
                    SizeF sizeCountAll = g.MeasureString(strCountAll, m_fnt09);

                    // 枚数は右揃え
                    int begin = (int)(x - sizeCount.Width);

                    // The count ends at x, the slash sits just left of x and the total starts just
                    // right of it, so the slash stays in the same place whatever the numbers are.
                    g.DrawString(strCount, m_fnt12, b, begin, 5);
                    g.DrawString("/", m_fnt09, b, x - 3, 17);
                    g.DrawString(strCountAll, m_fnt09, b, x + 4, yPos2);
                    // Called after the count is drawn, with the panel's screen state passed by
                    // reference so the call may update it.
                    OperationScreen.CheckProcessingStatus(ref m_opeScrnVal);
                }
                // x moves forward even when no count is drawn, so the paper column starts in the
                // same place on every row.
                x += RunningMode.msf(40);

                // 仕上がり
                if (item.paper.Count >= 1)
                {
                    String str1;
                    // The first two paper names go on the upper and lower text lines; each is
                    // fitted into 55 pixels by choosing a smaller font or shortening the text.
                    int font_index1 = GetLimitString(item.paper[0].ToString(), 55, out str1, g);
                    g.DrawString(str1, m_fntTbl[font_index1], b, x, yPos1);
                }

                if (item.paper.Count >= 2)
                {
                    String str2;
                    int font_index2 = GetLimitString(item.paper[1].ToString(), 55, out str2, g);
                    g.DrawString(str2, m_fntTbl[font_index2], b, x, yPos2);
                }
                // On return, x points past the paper column, where the caller draws the next
                // column.
                x += RunningMode.msf(58);
            }

            /// <summary>
            /// 出力カラム描画
            /// </summary>
            protected void DrawOutput(Graphics g, OpeScreenOrder_Item item,
                                      ref int x, int yPos1, int yPos2, Brush b)
            {
                // Up to four output entries are drawn in two columns of two lines each, filled top
                // to bottom and then left to right, each limited to 75 pixels.
                if (item.Output.Count >= 1)
                {
                    String str1;
                    int font_index1 = GetLimitString(item.Output[0].ToString(), 75, out str1, g);
                    g.DrawString(str1, m_fntTbl[font_index1], b, x, yPos1);
                }

                if (item.Output.Count >= 2)
                {
                    String str2;
                    int font_index2 = GetLimitString(item.Output[1].ToString(), 75, out str2, g);
                    g.DrawString(str2, m_fntTbl[font_index2], b, x, yPos2);
                }
                // Only the first column moves x; the caller's x ends at the start of the second
                // output column.
                x += RunningMode.msf(82);

                // A third or fourth entry is drawn only when the list has that many; any further
                // entries are not shown.
                if (item.Output.Count >= 3)
                {
                    String str3;
                    int font_index3 = GetLimitString(item.Output[2].ToString(), 75, out str3, g);
                    g.DrawString(str3, m_fntTbl[font_index3], b, x, yPos1);
                }

                if (item.Output.Count >= 4)
                {
                    String str4;
                    int font_index4 = GetLimitString(item.Output[3].ToString(), 75, out str4, g);
                    g.DrawString(str4, m_fntTbl[font_index4], b, x, yPos2);
                }
            }

            /// <summary>
            /// Returns the index in the table fonts of the largest font in which the text is
            /// narrower than width, and gives back in limitString the text to draw.
            /// </summary>
            protected int GetLimitString(string mes, int width, out string limitString, Graphics g)
            {
                int index = 2;
                bool found = false;
                limitString = mes;

                // Tries 9, then 8, then 7 point; for example a name 70 pixels wide at 9 point and
                // 50 at 8 point returns index 1 when the limit is 55.
                for (int i = 2; i >= 0; i--)
                {
                    SizeF size = g.MeasureString(mes, m_fntTbl[i]);
                    // An empty string measures 0, so it is always found at index 2.
                    if (size.Width < width)
                    {
                        index = i;
                        found = true;
                        break;
                    }
                }

                // When even the 7 point font is too wide, the text is cut one character at a time
                // from the end until it fits in the smallest font.
                if (!found)
                {
                    int length = mes.Length;
                    for (int i = length; i >= 1; i--)
                    {
                        string str = mes.Substring(0, i);
                        if (g.MeasureString(str, m_fntTbl[0]).Width < width)
                        {
                            index = 0;
                            // If not even one character fits, limitString stays the full text
                            // while the index is 0.
                            limitString = str;
                            break;
                        }
                    }
                }
                return index;
            }

        }

        #endregion // 注文の行を表現するクラス //

        #region // 右ボタンメニュー用クラス //
        /// <summary>
        /// 右ボタンメニュー用クラスの基底
        /// </summary>
        protected abstract class CContextMenuStrip : ContextMenuStrip
        {
            /// <summary>
            /// The row the menu was opened for; whoever opens the menu sets it.
            /// </summary>
            protected COrderElementPanel m_panel;
            /// <summary>
            /// Static, so all menus share one form reference, which must be set through MainForm
            /// before use.
            /// </summary>
            protected static proOperationFrm m_mainForm;
            public COrderElementPanel Panel
            {
                get { return m_panel; }
                set { m_panel = value; }
            }
            public static proOperationFrm MainForm
            {
                get { return m_mainForm; }
                set { m_mainForm = value; }
            }

            protected abstract void CContextMenuStrip_Opening(object sender,
                                                              System.ComponentModel.CancelEventArgs e);

            public CContextMenuStrip()
            {
                // Subclasses decide in the Opening handler which items to show, and can set Cancel
                // to stop the menu from opening.
                this.Opening +=
                    new System.ComponentModel.CancelEventHandler(CContextMenuStrip_Opening);
            }
        }

        #endregion // 右ボタンメニュー用クラス //
        #region // 結果を表示するエレメント
        /// <summary>
        /// 結果表示のテーブル コントロールのクラス
        /// </summary>
        protected class CResultOrderElementPanel : COrderElementPanel
        {
            /// <summary>
            /// Memo column start in unscaled units; it is scaled when the editor is placed, and
            /// compared as it is to the mouse X on double-click.
            /// </summary>
            private const int m_memoX = 498;
            /// <summary>
            /// Time icon variants: index 0 for an unselected row and 1 for a selected row, matching
            /// colorNo in the paint code.
            /// </summary>
            private static Image[] m_receiptTimeImage = new Image[2];
            /// <summary>
            /// Indexed by result status and colorNo; only statuses 2 and 3 have images, so statuses
            /// 0 and 1 draw no icon.
            /// </summary>
            private static Image[,] m_resultProcessingImage = new Image[4, 2];
            /// <summary>
            /// The order this row painted last, or null when it shows no order; the memo box and
            /// double-click read it.
            /// </summary>
            private OpeScreenOrder_Item m_item;
            /// <summary>
            /// Makes sure the click handler below is attached to the form's result panel only once.
            /// </summary>
            private static bool m_bFirst = true;
            /// <summary>
            /// One editor shared by all rows, created when the class is first used.
            /// </summary>
            private static CTextBoxMemo m_textBoxMemo = new CTextBoxMemo();

            static CResultOrderElementPanel()
            {
                //ResultStatus error
                m_resultProcessingImage[2, 0] = global::OperationScreen.Properties.Resources.ICON_LIST_Status_error_unsel;
                // Each status has an unselected and a selected variant, matching the gray and
                // orange row backgrounds.
                m_resultProcessingImage[2, 1] = global::OperationScreen.Properties.Resources.ICON_LIST_Status_error_result;
                //ResultStatus delete
                m_resultProcessingImage[3, 0] = global::OperationScreen.Properties.Resources.ICON_LIST_Status_Trash_Unsel;
                m_resultProcessingImage[3, 1] = global::OperationScreen.Properties.Resources.ICON_LIST_Status_Trash_Result;

                //receipt time color
                m_receiptTimeImage[0] = global::OperationScreen.Properties.Resources.ICON_LIST_Time_unsel;
                m_receiptTimeImage[1] = global::OperationScreen.Properties.Resources.ICON_LIST_Time_result;
            }

            public CResultOrderElementPanel(int width, int top, int index
                                            , proOperationFrm mainForm, OprationScreenValue opeScrnVal)
                : base(width, top, index, mainForm, opeScrnVal)
            {
                // Double-click opens the memo editor; single clicks go through the base class's
                // MouseClick handler.
                DoubleClick += new EventHandler(ResultOrderElementPane_DoubleClick);

                // Clicking an empty area of the result panel then commits any memo being edited,
                // just as losing focus does.
                if (m_bFirst)
                {
                    // 初回のみお膳立てをする
                    m_mainForm.pnlResult.Click += new EventHandler(m_textBoxMemo.textBoxMemo_LostFocus);
                    m_bFirst = false;
                }
            }

            #region // イベント //

            /// <summary>
            /// 結果画面のアイテムにマウスがクリックされたとき
            /// </summary>
            protected override void OrderTbl_MouseClick(object sender, MouseEventArgs e)
            {
                // Selection changes before the memo is committed, so one click both sets the row's
                // selection and closes the editor.
                SelectOrder(e);
                m_textBoxMemo.FixMemo();
            }
            /// <summary>
            /// 選択加減算
            /// </summary>
            private void SelectOrder(MouseEventArgs e)
            {
                // The same row panels serve both the result view and the search view; the mode
                // chooses which list and which counter are used.
                if (m_opeScrnVal.opeScrnData.resultMode == eOpeScreenOrderResultDispMode.Result)
                {
                    // 結果画面
                    SelectOrderHelper(m_opeScrnVal.opeScrnData.orderResult,
                                      ref m_opeScrnVal.opeScrnData.selectCountResult,
                                      e);
                }
                else
                {
                    // Search画面
                    SelectOrderHelper(m_opeScrnVal.opeScrnData.orderSearch,
                                      ref m_opeScrnVal.opeScrnData.selectCountSerarch,
                                      e);
                }
            }

            /// <summary>
            /// 選択加減算
            /// </summary>
            private void SelectOrderHelper(List<OpeScreenOrder_Item> ordersList,
                                           ref int counter, MouseEventArgs e)
            {
                // Rows are reused while scrolling: row 3 with scroll value 10 works on order 13.
                int tagCount = this.m_panelID + m_mainForm.barOrderCountR.Value;

                //受付+検索中のエレメント以外であれば処理しない
                if (ordersList.Count <= tagCount)
                {
                    // Rows below the last order show nothing and ignore clicks.
                    return;
                }

                //右クリックで選択状態であればなにもしない 
                if (e.Button == MouseButtons.Right && ordersList[tagCount].SelectFlag != 0)
                {
                    // A right-click keeps an existing selection so the context menu acts on it; a
                    // right-click on an unselected row selects it.
                    return;
                }

                {
                    OpeScreenOrder_Item item = ordersList[tagCount];
                    // An unselected item gets the current counter value and the counter goes up,
                    // so later selections get larger values; a selected item is reset to 0.
                    item.SelectFlag = item.SelectFlag == 0 ? counter++ : 0;

                    Refresh();
                }
            }
            ///<summary>
            ///結果画面のアイテム描画時
            ///</summary>
            protected override void OrderTbl_Paint(object sender, PaintEventArgs e)
            {
                // グラフィック
                Graphics g = e.Graphics;

                // An error while painting one row is written to the operation log and the file,
                // and is not thrown on, so the other rows still paint.
                try
                {
                    // 描画
                    DispOrderItem(m_opeScrnVal.opeScrnData.resultMode == eOpeScreenOrderResultDispMode.Result
                            ? m_opeScrnVal.opeScrnData.orderResult : m_opeScrnVal.opeScrnData.orderSearch,
                            m_panelID + m_mainForm.barOrderCountR.Value,
                            g);
                }
                catch (Exception ex)
                {
                    CCommonLog.opeLog.LogToMemory(0, "[ProOperation        ]pnlResultOrderTbl_Paint() : " + ex.Message + " : " + ex.GetType().ToString());
                    CCommonLog.putLogStackTrace(CCommonLog.opeLog, ex.StackTrace);
                    CCommonLog.opeLog.FileOut();
                }
            }

            #endregion // イベント //
            #region // 描画 //

            /// <summary>
            /// オーダを描画
            /// </summary>
            private void DispOrderItem(List<OpeScreenOrder_Item> orderList, int tagCount, Graphics g)
            {
                //エレメントより件数が少ない場合
                if (orderList.Count > tagCount)
                {
                    // The item is stored for the double-click and memo handling that come after
                    // painting.
                    m_item = orderList[tagCount];
                    DispResultOrderItemString(g, m_item);
                }
                else
                {
                    // 空欄
                    m_item = null;
                    // Empty rows are shown as plain black with no text.
                    BackColor = Color.Black;
                }

                // Each paint lets the shared memo box move onto this row or away from it,
                // depending on which order the row now shows.
                m_textBoxMemo.Show(this);
                // Called on every paint of every row, with the list that is currently shown.
                m_mainForm.UpdateResultScreen(orderList);
            }
            /// <summary>
            /// オーダを描画
            /// </summary>
            private void DispResultOrderItemString(Graphics g, OpeScreenOrder_Item item)
            {
                int colorNo;
                // 背景色
                if (item.SelectFlag == 0)
                {
                    // Gray for unselected and orange for selected; colorNo picks the icon variant
                    // that matches the background.
                    BackColor = Color.FromArgb(128, 128, 128);  //color gray
                    colorNo = 0;
                }
                else
                {
                    BackColor = Color.FromArgb(231, 101, 31);   //color orange
                    colorNo = 1;
                }
                // Height and Top are set again on each paint from the row index, so row i is
                // always at i times the scaled row height.
                this.Height = RunningMode.msf(40);
                this.Top = this.m_panelID * RunningMode.msf(40);
                g.DrawRectangle(m_pen, 0, 0, this.Width, this.Height);

                // ResultStatus
                this.DrawImage_ResultStatus(g, (int)item.resultProcessing, colorNo);

                #region // HoldOnSave //
                // Orders on hold get a lock icon after the status icon.
                if (item.HoldOnSave == eOpeScreenHoldOnSave.Hold)
                {
                    ImageAttributes imageAttr = new ImageAttributes();
                    imageAttr.ClearColorKey();

                    Image image = global::OperationScreen.Properties.Resources.ICON_LIST_LOCK;
                    Rectangle destRect = new Rectangle(0, 0,
                        RunningMode.msf(image.Width), RunningMode.msf(image.Height));

                    g.DrawImage(image, RunningMode.msf(150), RunningMode.msf(1),
                        RunningMode.msf(image.Width), RunningMode.msf(image.Height));
                }
                #endregion // HoldOnSave //

                #region // オーダ番号 //

                // Shows the same number that Match searches: the order number when there is no
                // RefID, the RefID otherwise.
                if (string.IsNullOrEmpty(item.m_strRefIdDisp))
                {

                    // RefIDが空ならOrderID・・・ORDER NOを8文字表示するためにフォントを切り替える
                    if (item.Order_No_Disp.Length > 8)
                    {
                        // Order numbers longer than 8 characters use the 12 point font so they fit
                        // the column; shorter ones use 15 point.
                        g.DrawString(item.Order_No_Disp, m_fnt12, Brushes.White, RunningMode.msf(50), RunningMode.msf(2));
                    }
                    else
                    {
                        g.DrawString(item.Order_No_Disp, m_fnt15, Brushes.White, RunningMode.msf(50), RunningMode.msf(2));
                    }

                }
                else if (item.m_strRefIdDisp.Length <= 8)
                {
                    // RefIDの文字数が8文字以下ならRefID・・・REF.8文字表示するためにフォントを切り替える
                    g.DrawString(item.m_strRefIdDisp, m_fnt15, Brushes.White, RunningMode.msf(50), RunningMode.msf(2));
                }
                else
                {
                    // RefIDの文字数が9文字以上ならRefIDとして表示・・・最悪表示欄に収まらない
                    String str;
                    // Long RefIDs are fitted into 120 pixels, with smaller fonts or cut text.
                    int font_index1 = GetLimitString(item.m_strRefIdDisp, 120, out str, g);
                    g.DrawString(str, m_fntTbl[font_index1], Brushes.White, RunningMode.msf(50), RunningMode.msf(2));
                }
                #endregion // オーダ番号 //

                // ホスト名
                g.DrawString(
                    this.m_mainForm.m_cFunc.getDispString(item.Src_Host_Name,15),
                    m_fnt09, Brushes.White, RunningMode.msf(50), RunningMode.msf(22));

                // 依頼日時, 完了日時
                DrawReceiptTime(g, item, colorNo, RunningMode.msf(170));

                // In memo mode, size and output columns are left out so there is room for the
                // memo, and the count and paper columns move left to 400.
                if (m_opeScrnVal.opeScrnData.m_bMemoMode)
                {
                    int x = RunningMode.msf(400);
                    DrawOrderCommonInfo(g, item, ref x, RunningMode.msf(10), RunningMode.msf(22), Brushes.White);
                    DrawMemo(g, item);
                }
                else
                {
                    // サイズ
                    SizeF orderSizeMeasure = g.MeasureString(item.Size.ToString("0.0"), m_fnt09);
                    // The size text is right-aligned so it ends at 425; for example 3 is shown as
                    // "3.0".
                    int orderSizeBegin = (int)RunningMode.msf(425 - orderSizeMeasure.Width);
                    g.DrawString(item.Size.ToString("0.0"), m_fnt09, Brushes.White, orderSizeBegin, RunningMode.msf(22));

                    // 枚数 仕上がり
                    int x = RunningMode.msf(495);
                    // DrawOrderCommonInfo moves x past count and paper, so DrawOutput starts right
                    // after them.
                    DrawOrderCommonInfo(g, item, ref x, RunningMode.msf(10), RunningMode.msf(22), Brushes.White);

                    // 出力カラム
                    DrawOutput(g, item, ref x, RunningMode.msf(10), RunningMode.msf(22), Brushes.White);
                }
            }
            /// <summary>
            /// リザルトステータスの表示系
            /// </summary>
            private void DrawImage_ResultStatus(Graphics g, int state, int colorNo)
            {
                // Statuses without an image, here 0 and 1, are skipped.
                if (m_resultProcessingImage[state, colorNo] != null)
                {
                    ImageAttributes imageAttr = new ImageAttributes();
                    imageAttr.ClearColorKey();

                    Image image = m_resultProcessingImage[state, colorNo];
                    Rectangle destRect = new Rectangle(RunningMode.msf(5), RunningMode.msf(9),
                                                       RunningMode.msf(image.Width), RunningMode.msf(image.Height));
                    g.DrawImage(m_resultProcessingImage[state, colorNo], destRect,
                                0, 0, RunningMode.msf(image.Width), RunningMode.msf(image.Height),
                                GraphicsUnit.Pixel, imageAttr);
                }
            }
            /// <summary>
            /// 依頼時間,完了時間の表現を行なう
            /// </summary>
            private void DrawReceiptTime(Graphics g, OpeScreenOrder_Item item, int colorNo, int x1)
            {
                // The completion date and time go in a second column 117 scaled units to the right
                // of the receipt column.
                int x2 = x1 + RunningMode.msf(117);

                switch (CCommonConfigXml.configXml.m_FSystem_Settings.m_FCal_Dsp_Style)
                {
                    case 0:       // YY/MM/DD
                        // 依頼日
                        g.DrawString(item.receipt.ToString("yyyy/MM/dd")
                                       , m_fnt09, Brushes.White, x1, RunningMode.msf(3));
                        // 完了日
                        if (!RunningMode.IsEZSMMode())
                        {
                            g.DrawString(item.finished.ToString("yyyy/MM/dd")
                                         , m_fnt09, Brushes.White, x2, RunningMode.msf(3));
                        }
                        break;
                    case 1:       // MM/DD/YY
                        // 依頼日
                        g.DrawString(item.receipt.ToString("MM/dd/yyyy")
                                       , m_fnt09, Brushes.White, x1, RunningMode.msf(3));
                        // 完了日
                        if (!RunningMode.IsEZSMMode())
                        {
                            g.DrawString(item.finished.ToString("MM/dd/yyyy")
                                         , m_fnt09, Brushes.White, x2, RunningMode.msf(3));
                        }
                        break;
                    case 2:       // DD/MM/YY
                        // 依頼日
                        g.DrawString(item.receipt.ToString("dd/MM/yyyy")
                                       , m_fnt09, Brushes.White, x1, RunningMode.msf(3));
                        // 完了日
                        if (!RunningMode.IsEZSMMode())
                        {
                            g.DrawString(item.finished.ToString("dd/MM/yyyy")
                                         , m_fnt09, Brushes.White, x2, RunningMode.msf(3));
                        }
                        break;
                    // For an unknown display style no dates are drawn, but the times below are
                    // still drawn.
                    default:
                        break;
                }

                // 指定時刻
                g.DrawString(item.receipt.ToString("HH:mm"), m_fnt12, Brushes.White, x1 + RunningMode.msf(13), RunningMode.msf(16));
                // The time icon uses the same selected or unselected variant as the background.
                g.DrawImage(m_receiptTimeImage[colorNo], x1 + RunningMode.msf(80), RunningMode.msf(18));

                if (!RunningMode.IsEZSMMode())
                {
                    // 完了時刻
                    g.DrawString(item.finished.ToString("HH:mm"), m_fnt12, Brushes.White, x2 + RunningMode.msf(13), RunningMode.msf(16));
                }
            }
            /// <summary>
            /// The memo text is centered vertically by the editor's height, so it lines up with the
            /// text box when editing starts.
            /// </summary>
            private void DrawMemo(Graphics g, OpeScreenOrder_Item item)
            {
                g.DrawString(item.m_strMemo, m_textBoxMemo.Font, Brushes.White,
                                RunningMode.msf(m_memoX),
                                (Height - RunningMode.msf(m_textBoxMemo.Height)) / 2);
            }

            #endregion // 描画 //
            #region // メモ編集 //
            /// <summary>
            /// Editing starts only in memo mode, on a row that shows an order, and when the
            /// double-click is at or right of the memo column.
            /// </summary>
            private void ResultOrderElementPane_DoubleClick(object sender, EventArgs e)
            {
                var me = (MouseEventArgs)e;

                if (m_opeScrnVal.opeScrnData.m_bMemoMode && m_item != null && me.X >= m_memoX)
                {
                    m_textBoxMemo.Init(m_item, m_panelID, this, RunningMode.msf(m_memoX));
                    // The edited row is forced into the selected state; an already selected item
                    // gets a new counter value.
                    SelectOrder(true);
                }
            }

            /// <summary>
            /// 選択状態を設定
            /// </summary>
            private void SelectOrder(bool bSelect)
            {
                if (m_opeScrnVal.opeScrnData.resultMode == eOpeScreenOrderResultDispMode.Result)
                {
                    // 結果画面
                    SelectOrderHelper(m_opeScrnVal.opeScrnData.orderResult,
                                      ref m_opeScrnVal.opeScrnData.selectCountResult,
                                      bSelect);
                }
                else
                {
                    // Search画面
                    SelectOrderHelper(m_opeScrnVal.opeScrnData.orderSearch,
                                      ref m_opeScrnVal.opeScrnData.selectCountSerarch,
                                      bSelect);
                }
            }

            /// <summary>
            /// 選択状態を設定
            /// </summary>
            private void SelectOrderHelper(List<OpeScreenOrder_Item> ordersList,
                                           ref int counter, bool bSelect)
            {
                // Works like the mouse version but sets or clears the selection instead of
                // toggling it.
                int tagCount = this.m_panelID + m_mainForm.barOrderCountR.Value;

                //受付+検索中のエレメント以外であれば処理しない
                if (ordersList.Count <= tagCount)
                {
                    return;
                }

                OpeScreenOrder_Item item = ordersList[tagCount];
                item.SelectFlag = bSelect ? counter++ : 0;

                Refresh();
            }

            /// <summary>
            /// メモ編集クラス
            /// </summary>
            protected class CTextBoxMemo : TextBox
            {
                /// <summary>
                /// The order whose memo is being edited; the text is written back to it when
                /// editing ends.
                /// </summary>
                private OpeScreenOrder_Item m_item;
                private bool m_bFixing;

                public CTextBoxMemo()
                {
                    this.BorderStyle = BorderStyle.None;
                    Font = m_fnt12;
                    Visible = false;
                    // Memo text is limited to 127 characters.
                    this.MaxLength = 127;
                    this.LostFocus += new EventHandler(textBoxMemo_LostFocus);
                    this.KeyPress += new KeyPressEventHandler(textBoxMemo_KeyPress);
                }

                /// <summary>
                /// 編集を開始する
                /// </summary>
                public void Init(OpeScreenOrder_Item item, int panelID, CResultOrderElementPanel panel, int x)
                {
                    m_item = item;
                    // The box is moved onto the row, so Left and Top below are measured inside
                    // that row.
                    Parent = panel;

                    Text = m_item.m_strMemo;
                    Left = x;
                    Top = (Parent.Height - Height) / 2;
                    // The editor goes from the memo column to the row's right edge.
                    Width = Parent.Width - x;
                    Show();
                    Focus();
                }

                /// <summary>
                /// フォーカスが外れた
                /// </summary>
                public void textBoxMemo_LostFocus(object sender, EventArgs e)
                {
                    if (!m_bFixing)
                    {
                        FixMemo();
                    }
                }

                /// <summary>
                /// テキスト入力を終了
                /// </summary>
                public void FixMemo()
                {
                    // Does nothing when no edit is open, so clicks and menu code can call it at
                    // any time.
                    if (Visible)
                    {
                        try
                        {
                            m_bFixing = true;
                            Hide();
                            if (m_item != null)
                            {
                                // メモを確定する
                                m_item.m_strMemo = Text;
                                if (this.Parent != null)
                                {
                                    // Repaints the whole list container so every row, including
                                    // any row the box moved away from, shows the new memo.
                                    Parent.Parent.Refresh();
                                }
                            }

                        }
                        finally
                        {
                            // The flag is cleared even if something fails, so later focus loss can
                            // commit again.
                            m_bFixing = false;
                        }
                    }
                }
                /// <summary>
                /// オーダ入力欄を見せる
                /// </summary>
                public void Show(CResultOrderElementPanel panel)
                {
                    // Only a visible editor takes part; each row paint calls this.
                    if (!Visible)
                    {
                        return;
                    }
                    // After scrolling, this row shows a different order, so the box moves to the
                    // container and behind the rows, out of sight.
                    if (!m_item.Equals(panel.m_item) && this.Parent.Equals(panel))
                    {
                        Parent = panel.Parent;
                        this.SendToBack();
                    }
                    else if (m_item.Equals(panel.m_item) && !this.Parent.Equals(panel))
                    {
                        // The edited order has scrolled onto this row, so the box moves here, is
                        // centered again and gets focus back.
                        Parent = panel;
                        if (Visible)
                        {
                            Top = (Parent.Height - Height) / 2;
                            Focus();
                        }
                        this.BringToFront();
                    }

                }
                private void textBoxMemo_KeyPress(object sender, KeyPressEventArgs e)
                {
                    if (!Focused)
                    {
                        return;
                    }
                    // Enter commits the text as typed.
                    if (e.KeyChar == '\r')
                    {
                        FixMemo();
                    }
                    else if (e.KeyChar == 27)
                    {
                        // Escape puts back the saved memo before committing, so the edit is
                        // dropped.
                        if (m_item != null)
                        {
                            Text = m_item.m_strMemo;
                        }
                        FixMemo();
                    }
                }
            }
            #endregion // メモ編集 //

            /// <summary>
            ///  エレメントの編集を確定する
            /// </summary>
            public static void FixMemo()
            {
                // Lets code outside the row classes commit the shared editor, such as before the
                // list changes.
                m_textBoxMemo.FixMemo();
            }

            public override string GetOrderID()
            {
                // Result rows have no order ID of their own and always return an empty string.
                return string.Empty;
            }
        }
        #endregion // 結果を表示するエレメント
        #region // オーダーリスト 基礎 //
        /// <summary>
        /// オーダーリスト 基礎
        /// </summary>
        protected abstract partial class COrderBasePanel : Panel
        {
            /// <summary>
            /// Shared constants for list subclasses: 10 table rows of 40 units each.
            /// </summary>
            protected const int m_tblCount = 10;
            protected const int m_itemHeight = 40;
            protected proOperationFrm m_mainForm;
            protected OprationScreenValue m_opeScrnVal;
            public abstract void DrawCaptions(Graphics g);

            /// <summary>
            /// Virtual, so list subclasses can add setup; it stores the form and screen state and
            /// scales the panel font as the row panels do.
            /// </summary>
            public virtual void Init(int scrollBarWidth, proOperationFrm mainForm, OprationScreenValue opeScrnVal)
            {
                m_mainForm = mainForm;
                m_opeScrnVal = opeScrnVal;
                this.Font = new Font(this.Font.FontFamily, RunningMode.msf(9f));
            }
        }
        #endregion // オーダーリスト 基礎 //
    }

}
