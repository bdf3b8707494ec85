/*
 * A modal dialog for one print type that edits which list rows are shown, their order and their
 * pixel widths. On load it copies the global row settings for m_PchType into the working list
 * tmpListRowData. If the global data has no entry for that type, it first appends a default entry
 * built from m_pchListInfo. It then fills a single-column checkbox ListView from that list. The
 * ListView, the Up/Down and Show/Hide buttons and the width box all edit tmpListRowData by the
 * selected index, so list positions and ListView positions must stay aligned, and each move
 * rebuilds the whole ListView. Only OK renumbers the working rows and writes them back to the
 * global entry; Cancel just closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using XMLACC = ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.Common;

namespace ZENROTIX.Controller.OperationScreen
{
    #region "pchListRowSetFrm"

    public partial class pchListRowSetFrm : Form
    {
        #region "ローカル変数"
        /// <summary>
        /// Print type that chooses both the global entry to edit and the ListInfo flag used to
        /// build defaults; set once in the constructor.
        /// </summary>
        private ePCH_PrintType m_PchType = 0;

        /// <summary>
        /// Working copies of the rows being edited, in on-screen order: index i here is the row
        /// shown at ListView index i. Edits reach the global data only through
        /// Update_GlobalListRowData.
        /// </summary>
        private List<XMLACC.ROW_DATA> tmpListRowData = new List<XMLACC.ROW_DATA>();
        /// <summary>
        /// Source of row names (message IDs), default widths and per-type flags, looked up by
        /// PchListNo.
        /// </summary>
        private pchListInfo m_pchListInfo;

        /// <summary>
        /// Last accepted width text; textBox_RowWide_TextChanged restores it when a new value
        /// exceeds 999.
        /// </summary>
        private string m_oldTextBoxStr = "";
        #endregion

        #region "コンストラクタ"
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_pchType"></param>
        public pchListRowSetFrm(ePCH_PrintType _pchType, pchListInfo _pchListInfo)
        {
            //ｐｃｈリスト行表示通常と編集全部、ＡＣＯＳ条件書・付属カレンダー・ＡＣＯＳプリント時のプリント種別
            m_PchType = _pchType;

            //ｐｃｈリスト内容情報
            m_pchListInfo = _pchListInfo;

            //PCHリスト行データリスト
            tmpListRowData.Clear();

            // Runs after the fields are set, because the Load handler wired here reads m_PchType
            // and m_pchListInfo to build the list.
            InitializeComponent();
        }
        #endregion

        #region "イベント"
        /// <summary>
        /// PCHリスト行設定画面ロード
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">SystemEventArgs</param>
        private void pchListRowSetFrm_Load(object sender, EventArgs e)
        {
            //font設定
            Font = new Font( CMessageMan.getMessage(3000),Font.Size);

            //画面タイトル
            Text = CMessageMan.getMessage(9011);

            //ボタン表示
            button_YesOk.Text = CMessageMan.getMessage(3878);
            // Captions come from message IDs and replace the @-prefixed designer placeholders.
            button_NoCancel.Text = CMessageMan.getMessage(2027);
            button_Up.Text = CMessageMan.getMessage(7816);
            button_Down.Text = CMessageMan.getMessage(7817);
            button_Dsp.Text = CMessageMan.getMessage(4265);
            button_NoDsp.Text = CMessageMan.getMessage(9013);

            //ラベル表示
            label_RowWide1.Text = CMessageMan.getMessage(6559);
            label_RowWide2.Text = CMessageMan.getMessage(6556);

            //初期データ表示
            InitialData();
        }

        /// <summary>
        /// 項目選択時
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">SystemEventArgs</param>
        private void listView_RowDsp_SelectedIndexChanged(object sender, EventArgs e)
        {
            //listview、tmpRowDataにアイテムがあり、tmpRowData件数より選択インデックスが少ない
            if (tmpListRowData.Count > 0 && listView_RowDsp.Items.Count > 0
                && listView_RowDsp.SelectedIndices.Count > 0)
            {
                // MultiSelect is off, so index 0 is the only selected row. Selecting a row loads
                // its width into the text box and sets the Up/Down and Show/Hide buttons for its
                // position and visibility. AddListViewItem triggers this after every rebuild by
                // reselecting a row.
                int selectIndex = listView_RowDsp.SelectedIndices[0];
                if (tmpListRowData.Count > selectIndex)
                {
                    //選択インデックスより列幅取得
                    int width = tmpListRowData[selectIndex].Width;
                    // Setting the text raises TextChanged, which stores this value as
                    // m_oldTextBoxStr.
                    textBox_RowWide.Text = width.ToString();

                    SetButtonEnable_UpDown(selectIndex);
                    SetButtonEnable_DspNodisp(tmpListRowData[selectIndex].Show);
                }
            }
        }

        /// <summary>
        /// チェックボックス切替時
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">ItemCheckEventArgs</param>
        private void listView_RowDsp_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            //チェック変更
            if (e.CurrentValue != e.NewValue)
            {
                //チェック情報のtmpRowData変更
                if (tmpListRowData.Count > e.Index)
                {
                    // NewValue is the state about to be applied, so Show follows it before the
                    // ListView itself changes. This fires for user clicks and also for the Checked
                    // assignments in the Show/Hide button handlers.
                    if (e.NewValue == CheckState.Checked)
                    {
                        tmpListRowData[e.Index].Show = true;
                    }
                    else
                    {
                        tmpListRowData[e.Index].Show = false;
                    }

                    SetButtonEnable_DspNodisp(tmpListRowData[e.Index].Show);

                    // Reselects the toggled row, so clicking the checkbox of an unselected row
                    // also makes it the current row.
                    SelectListItem_PchNo(e.Index);
                }
            }
        }

        /// <summary>
        /// 「表示」ボタン選択時
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">EventArgs</param>
        private void button_Dsp_Click(object sender, EventArgs e)
        {
            //listview、tmpRowDataにアイテムがあり、tmpRowData件数より選択インデックスが少ない
            if (listView_RowDsp.SelectedItems.Count > 0)
            {
                int selectIndex = listView_RowDsp.SelectedIndices[0];
                // Setting Checked raises ItemCheck, which also updates Show and the buttons when
                // the state changes; the direct assignment below sets Show regardless.
                listView_RowDsp.Items[selectIndex].Checked = true;

                if (tmpListRowData.Count > selectIndex)
                {
                    tmpListRowData[selectIndex].Show = true;
                }

                // Returns focus to the ListView and keeps this row selected after the button
                // press.
                SelectListItem_PchNo(selectIndex);

            }
        }

        /// <summary>
        /// 「非表示」ボタン選択時
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">EventArgs</param>
        private void button_NoDsp_Click(object sender, EventArgs e)
        {
            //listview、tmpRowDataにアイテムがあり、tmpRowData件数より選択インデックスが少ない
            if (listView_RowDsp.SelectedItems.Count > 0)
            {
                int selectIndex = listView_RowDsp.SelectedIndices[0];
                // Mirror of button_Dsp_Click: unchecking raises ItemCheck, and Show is also
                // cleared directly.
                listView_RowDsp.Items[selectIndex].Checked = false;

                if (tmpListRowData.Count > selectIndex)
                {
                    tmpListRowData[selectIndex].Show = false;
                }

                SelectListItem_PchNo(selectIndex);
            }
        }

        /// <summary>
        /// 「上へ」ボタン選択時
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">EventArgs</param>
        private void button_Up_Click(object sender, EventArgs e)
        {
            //listview、tmpRowDataにアイテムがあり、tmpRowData件数より選択インデックスが少ない
            if (listView_RowDsp.SelectedItems.Count > 0)
            {
                int selectIndex = listView_RowDsp.SelectedIndices[0];

                // Index 0 cannot move up; the second test keeps the index inside the working list.
                if (selectIndex > 0
                    && tmpListRowData.Count > selectIndex)
                {
                    // Copies the row, removes it and reinserts it one slot earlier, which swaps it
                    // with the row above. Example: rows A,B,C with B selected (index 1): removing
                    // gives A,C, and inserting at 0 gives B,A,C.
                    XMLACC.ROW_DATA onIndexData = new XMLACC.ROW_DATA();
                    onIndexData.ListRowNo = tmpListRowData[selectIndex].ListRowNo;
                    onIndexData.DisplayIndex = tmpListRowData[selectIndex].DisplayIndex;
                    onIndexData.Width = tmpListRowData[selectIndex].Width;
                    onIndexData.Show = tmpListRowData[selectIndex].Show;


                    tmpListRowData.RemoveAt(selectIndex);

                    tmpListRowData.Insert(selectIndex - 1, onIndexData);

                    // Rebuilds the ListView from the reordered list and reselects the moved row at
                    // selectIndex - 1, so repeated presses keep moving the same row.
                    AddListViewItem(selectIndex - 1);
                }
            }
        }

        /// <summary>
        /// 「下へ」ボタン選択時
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">EventArgs</param>
        private void button_Down_Click(object sender, EventArgs e)
        {
            //listview、tmpRowDataにアイテムがあり、tmpRowData件数より選択インデックスが少ない
            if (listView_RowDsp.SelectedItems.Count > 0)
            {
                int selectIndex = listView_RowDsp.SelectedIndices[0];

                // The last row cannot move down. With one row, Count - 1 is 0, so nothing moves
                // even though SetButtonEnable_UpDown left Down enabled.
                if (selectIndex < listView_RowDsp.Items.Count - 1
                    && tmpListRowData.Count > selectIndex)
                {
                    XMLACC.ROW_DATA onIndexData = new XMLACC.ROW_DATA();
                    onIndexData.ListRowNo = tmpListRowData[selectIndex].ListRowNo;
                    onIndexData.DisplayIndex = tmpListRowData[selectIndex].DisplayIndex;
                    onIndexData.Width = tmpListRowData[selectIndex].Width;
                    onIndexData.Show = tmpListRowData[selectIndex].Show;

                    // After RemoveAt the list is one shorter, so inserting at selectIndex + 1
                    // places the row after its former lower neighbour. Example: rows A,B,C with A
                    // selected: removing gives B,C, and inserting at 1 gives B,A,C.
                    tmpListRowData.RemoveAt(selectIndex);

                    tmpListRowData.Insert(selectIndex + 1, onIndexData);

                    // Rebuilds the ListView and reselects the moved row at its new position.
                    AddListViewItem(selectIndex + 1);
                }
            }
        }

        /// <summary>
        /// 「はい：ＯＫ」ボタン選択時
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">EventArgs</param>
        private void button_YesOk_Click(object sender, EventArgs e)
        {
            //Display_Indexデータを、リストビューに対応して付け直し
            ArrangementTmpListRowDataDisplayIndex();

            //グローバル変数にセット
            Update_GlobalListRowData();

            // By now ArrangementTmpListRowDataDisplayIndex has numbered the rows 1..n, which
            // Update_GlobalListRowData relies on because it reserves DisplayIndex 0 for the
            // entry's first existing row. OK then tells the caller the global rows were rewritten.
            DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// 「いいえ：キャンセル」ボタン選択時
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">EventArgs</param>
        private void button_NoCancel_Click(object sender, EventArgs e)
        {
            // Working edits are dropped, but a default entry appended by AddListData_None during
            // load stays in the global list.
            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// テキスト入力後にカーソルが外れた
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">EventArgs</param>
        private void textBox_RowWide_Leave(object sender, EventArgs e)
        {
            //入力された列の値（ピクセル指定）
            String rowWide = textBox_RowWide.Text;

            // An empty box means width 0; otherwise the text is parsed after KeyPress and
            // TextChanged have limited it to digits.
            Int32 widthPixel = 0;
            //テキストボックスが空文字なら
            if (rowWide == string.Empty)
            {
                widthPixel = 0;
            }
            else
            {
                widthPixel = Int32.Parse(rowWide);
            }

            //選択が無い場合は何もしない
            if (listView_RowDsp.SelectedIndices.Count == 0)
            {
                // Without a selected row, the typed width is discarded.
                return;
            }

            // 選択している行を取得
            Int32 selectingRow = listView_RowDsp.SelectedIndices[0];

            // tmpRowData情報にセット
            if (tmpListRowData.Count > selectingRow)
            {
                // Width is stored only here, when focus leaves the box, not on each keystroke.
                tmpListRowData[selectingRow].Width = widthPixel;
            }
        }

        /// <summary>
        /// テキスト入力
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">EventArgs</param>
        private void textBox_RowWide_KeyPress(object sender, KeyPressEventArgs e)
        {
            //0-9判定
            if (e.KeyChar < '0' || e.KeyChar > '9')
            {

                //8:Backspace
                if (e.KeyChar == 8)
                {
                }
                else
                {

                    // Any key other than a digit or Backspace (character 8) is swallowed before it
                    // reaches the box.
                    e.Handled = true;
                    return;
                }
            }

            //１つ前の値を保持
            m_oldTextBoxStr = textBox_RowWide.Text;

            //判定
            if (e.KeyChar != 8)
            {
                // Text still holds the value before this key is applied, so num is the current
                // number, not the result of the keystroke.
                String inString = textBox_RowWide.Text;
                //空欄
                if (inString != null && inString != string.Empty)
                {
                    Int32 num = Int32.Parse(inString);

                    //選択があったら抜ける
                    if (textBox_RowWide.SelectionLength > 0)
                    {
                        // With a selection, the key replaces the selected characters, so the text
                        // cannot get longer and the key is let through.
                        return;
                    }

                    //（バックスペース送信は通る）
                    if (num > 99)
                    {
                        // A current value above 99 already has three digits, so a further digit is
                        // rejected. The text is rewritten as the plain number with the caret at
                        // the end. Example: "250" followed by '7' stays "250".
                        textBox_RowWide.Text = num.ToString();
                        textBox_RowWide.SelectionStart = textBox_RowWide.TextLength;
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// テキスト変更時
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">EventArgs</param>
        private void textBox_RowWide_TextChanged(object sender, EventArgs e)
        {
            // Second guard after the text has changed. Values above 999 are undone by restoring
            // m_oldTextBoxStr; otherwise the new text becomes the value to fall back on.
            String inString = textBox_RowWide.Text;

            if (inString != null && inString != string.Empty)
            {
                Int32 num = Int32.Parse(inString);

                if (num > 999)
                {
                    // m_oldTextBoxStr holds the text from before the keystroke (saved in KeyPress)
                    // or the last accepted text. Restoring it raises TextChanged again with a
                    // value of at most 999, which is then stored.
                    Int32 old = Int32.Parse(m_oldTextBoxStr);

                    textBox_RowWide.Text = old.ToString();
                    textBox_RowWide.SelectionLength = 0;

                    textBox_RowWide.SelectionStart = textBox_RowWide.TextLength;

                    return;
                }
            }

            //切替処理後、１つ前の値を保持
            m_oldTextBoxStr = inString;
        }
        #endregion

        #region "メソッド"
        #region "初期値表示"
        /// <summary>
        /// 初期データ表示
        /// </summary>
        private void InitialData()
        {
            //初期化
            Initial_ListViewColumn();

            //PCHリスト内容情報表示
            SetListData();
        }

        /// <summary>
        /// リストビュー初期化
        /// </summary>
        private void Initial_ListViewColumn()
        {
            //リストカラムクリア
            listView_RowDsp.Columns.Clear();

            // One untitled column (headers are hidden) holds the row name. It is 22 pixels
            // narrower than the control so no horizontal scrollbar appears; at the designer width
            // of 433 it is 411.
            ColumnHeader columnHeader;
            columnHeader = new ColumnHeader();
            columnHeader.Text = "";
            //スクロールバーなしで表示できるように、列の幅を変更
            columnHeader.Width = listView_RowDsp.Bounds.Width - 22;

          
            listView_RowDsp.Columns.Add(columnHeader);

        }

        /// <summary>
        /// PCHリスト行情報（変数)の設定
        /// </summary>
        private void SetListData()
        {
            // bOwnType records whether the global data already has an entry for m_PchType.
            bool bOwnType = false;
            tmpListRowData.Clear();

            //グローバル変数がプリントタイプと一致する場合
            List<XMLACC.PCH_LIST_ROW_DATA> allPchListRowData = CCommonEzTalmevexCtrl.ezMainCBkData.MainCBkData.PchListRowData;
            // The first entry with a matching print type is used. Its rows are added in
            // DisplayIndex order 0, 1, 2 and so on by calling AddListRowData once per index.
            for (int i = 0; i < allPchListRowData.Count; i++)
            {
                if (m_PchType == allPchListRowData[i].PrintType)
                {
                    bOwnType = true;
                    for (int j = 0; j < allPchListRowData[i].RowData.Count; j++)
                    {
                        AddListRowData(allPchListRowData[i], j);
                    }
                    break;
                }
            }

            //グローバル変数がプリントタイプと一致しなかった場合
            if (bOwnType == false)
            {
                //プリント対象にする
                AddListData_None(ref allPchListRowData);
                // AddListData_None has just appended a default entry for m_PchType, so this second
                // search finds it. In both paths the ListView is then built with the first row
                // selected.
                for (int i = 0; i < allPchListRowData.Count; i++)
                {
                    if (m_PchType == allPchListRowData[i].PrintType)
                    {
                        for (int j = 0; j < allPchListRowData[i].RowData.Count; j++)
                        {
                            AddListRowData(allPchListRowData[i], j);
                        }
                        break;
                    }
                }
            }

            //リストビューに項目を設定
            AddListViewItem(0);
        }

        /// <summary>
        /// 表示順に一致する行データを追加
        /// </summary>
        /// <param name="_listRowData">PCHリスト行情報</param>
        /// <param name="_nowIndex">表示順</param>
        private void AddListRowData(XMLACC.PCH_LIST_ROW_DATA _listRowData, Int32 _nowIndex)
        {
            // Scans every row for those whose DisplayIndex equals _nowIndex and appends copies of
            // them to tmpListRowData. A matching row numbered None ends the scan for that index,
            // and an index with no matching row adds nothing.
            for (int i = 0; i < _listRowData.RowData.Count; i++)
            {
                if (_listRowData.RowData[i].DisplayIndex == _nowIndex)
                {
                    if (_listRowData.RowData[i].ListRowNo == ePchListNo.None)
                    {
                        return;
                    }

                    // Copies field by field, so edits in the dialog do not touch the global row
                    // objects before OK.
                    XMLACC.ROW_DATA rowData = new XMLACC.ROW_DATA();
                    rowData.ListRowNo = _listRowData.RowData[i].ListRowNo;
                    rowData.DisplayIndex = _listRowData.RowData[i].DisplayIndex;
                    rowData.Width = _listRowData.RowData[i].Width;
                    rowData.Show = _listRowData.RowData[i].Show;
                    tmpListRowData.Add(rowData);
                }
            }
        }

        /// <summary>
        /// 該当プリントタイプのデータが無い時
        /// </summary>
        /// <param name="listaData">PCHリスト行情報</param>
        private void AddListData_None(ref List<XMLACC.PCH_LIST_ROW_DATA> listaData)
        {
            // プリントタイプデータの作成
            XMLACC.PCH_LIST_ROW_DATA tmpListData = new XMLACC.PCH_LIST_ROW_DATA();

            // Builds a new entry for m_PchType with one row per ListInfo accepted by
            // IsNecessity_ThisPchType. Each row is shown, takes its default width, and gets a
            // consecutive DisplayIndex from 0. Example: if entries 0 and 2 of t_listinfoAll
            // qualify, they get DisplayIndex 0 and 1.
            tmpListData.RowData = new List<XMLACC.ROW_DATA>();
            tmpListData.PrintType = m_PchType;

            // 行データの追加
            Int32 dsp_index = 0;
            for (int i = 0; i < m_pchListInfo.t_listinfoAll.Count; i++)
            {
                // 必要がある時のみ追加
                if (IsNecessity_ThisPchType(m_pchListInfo.t_listinfoAll[i]))
                {
                    XMLACC.ROW_DATA add_row = new XMLACC.ROW_DATA();
                    add_row.ListRowNo = m_pchListInfo.t_listinfoAll[i].PchListNo;
                    add_row.DisplayIndex = dsp_index;
                    add_row.Width = m_pchListInfo.t_listinfoAll[i].iWidth;
                    add_row.Show = true;
                    tmpListData.RowData.Add(add_row);
                    dsp_index += 1;
                }
            }

            // Appended to the list passed in by SetListData, so its second search finds the entry.
            listaData.Add(tmpListData);
        }

        /// <summary>
        /// 該当プリントタイプに必要か、必要ではないか
        /// </summary>
        /// <param name="listinfo"></param>
        /// <returns></returns>
        private bool IsNecessity_ThisPchType(ListInfo listinfo)
        {
            // Print types not listed in the switch keep false, so their default entry has no rows.
            bool nec_check = false;

            // プリントタイプに見合った判定
            switch (m_PchType)
            {
                case ePCH_PrintType.Normal:
                    nec_check = listinfo.bNormal;
                    break;
                case ePCH_PrintType.Edit:
                    nec_check = listinfo.bEdit;
                    break;
                case ePCH_PrintType.Package:
                    nec_check = listinfo.bPackage;
                    break;
                case ePCH_PrintType.Album:
                    nec_check = listinfo.bAlbum;
                    break;
                case ePCH_PrintType.SPC:
                    nec_check = listinfo.bSPC;
                    break;
            }

            return nec_check;
        }

        /// <summary>
        /// リストビューに項目を追加
        /// </summary>
        /// <param name="_selectItemIndex">選択する項目のインデックス</param>
        private void AddListViewItem(int _selectItemIndex)
        {
            //リストビューリストを作成
            ListViewItem[] items = new ListViewItem[tmpListRowData.Count];

            //項目追加

            for (Int32 i = 0; i < tmpListRowData.Count; i++)
            {
                //ＰｃｈＩｄから、項目コードを取得、グローバルから項目名と列の幅を取得する
                String itemName = "";
                // The row name is found by matching PchListNo in t_listinfoAll and translating its
                // message ID; a row with no match is shown with an empty name.
                for (int j = 0; j < m_pchListInfo.t_listinfoAll.Count; j++)
                {
                    if (m_pchListInfo.t_listinfoAll[j].PchListNo == tmpListRowData[i].ListRowNo)
                    {
   
                        //文言から画面に表示する名前取得
                        itemName = CMessageMan.getMessage(m_pchListInfo.t_listinfoAll[j].StrID);

                        break;
                    }
                }

                //リストビュー作成
                ListViewItem item = new ListViewItem();
                item.Text = itemName;
                // The checkbox state mirrors Show.
                item.Checked = tmpListRowData[i].Show;
                items[i] = item;

            }

            //リストビュー表示
            listView_RowDsp.BeginUpdate();
            // The items are fully replaced inside BeginUpdate/EndUpdate, so positions again equal
            // tmpListRowData indices. The given index is then reselected if it exists, which
            // refreshes the width box and buttons through SelectedIndexChanged.
            listView_RowDsp.Items.Clear();
            listView_RowDsp.Items.AddRange(items);

            //再描画用
            if (listView_RowDsp.Items.Count > _selectItemIndex)
            {
                //選択行を再設定
                SelectListItem_PchNo(_selectItemIndex);
            }
            listView_RowDsp.EndUpdate();
        }
        #endregion

        #region "ボタン有効・無効切替"
        /// <summary>
        /// ボタン有効・無効切替、上へ下へ
        /// </summary>
        /// <param name="selectIndex"></param>
        private void SetButtonEnable_UpDown(int selectIndex)
        {
            // First row: Up off, Down on. Last row: Down off, Up on. Any middle row: both on. A
            // one-row list matches the first case.
            if (selectIndex == 0)
            {
                button_Up.Enabled = false;
                button_Down.Enabled = !button_Up.Enabled;
            }
            else if (selectIndex == listView_RowDsp.Items.Count - 1)
            {
                button_Down.Enabled = false;
                button_Up.Enabled = !button_Down.Enabled;
            }
            else
            {
                button_Up.Enabled = true;
                button_Down.Enabled = true;
            }
        }

        /// <summary>
        /// ボタン有効・無効切替、表示・非表示
        /// </summary>
        /// <param name="_bChecked"></param>
        private void SetButtonEnable_DspNodisp(bool _bChecked)
        {
            if (_bChecked == true)
            {
                // A shown row can only be hidden and a hidden row only shown, so exactly one of
                // the two buttons is enabled.
                button_Dsp.Enabled = false;
                button_NoDsp.Enabled = !button_Dsp.Enabled;
            }
            else
            {
                button_NoDsp.Enabled = false;
                button_Dsp.Enabled = !button_NoDsp.Enabled;
            }
        }
        #endregion

        #region "選択したものの再設定"
        /// <summary>
        /// インデックスよりリストビューの項目を選択させてフォーカスを与える
        /// (上へ下へや、他ボタンを押した時の選択状態再設定)
        /// </summary>
        /// <param name="_nSelectIndex"></param>
        private void SelectListItem_PchNo(int _nSelectIndex)
        {
            //リストビューにフォーカスを合わせる
            listView_RowDsp.Focus();
            //交換したものを選択状態にする
            if (0 <= _nSelectIndex && _nSelectIndex < listView_RowDsp.Items.Count)
            {
                // Focus is set first so the selection shows as active, and EnsureVisible scrolls
                // the row into view after a move. For an out-of-range index only the focus
                // changes.
                listView_RowDsp.Items[_nSelectIndex].Selected = true;
                listView_RowDsp.Items[_nSelectIndex].Focused = true;
                listView_RowDsp.Items[_nSelectIndex].EnsureVisible();

            }
        }
        #endregion
        #region "Display_Indexを新規で付け直し"
        /// <summary>
        /// Display_Indexの再設定
        /// </summary>
        private  void ArrangementTmpListRowDataDisplayIndex()
        {
            // Numbers the rows 1..n in on-screen order; for example, three rows become
            // DisplayIndex 1, 2 and 3.
            for (int i = 0; i < tmpListRowData.Count; i++)
            {
                tmpListRowData[i].DisplayIndex = i + 1;
            }
        }
        #endregion
        #region "tmpListRow"

        /// <summary>
        /// tmp LIST設定
        /// </summary>
        /// <returns></returns>
        private void Update_GlobalListRowData()
        {
            // The new list is replaced at once by the list read from the global data, and the
            // edits below are made through it.
            List<XMLACC.PCH_LIST_ROW_DATA> tmpPchListRowData = new List<XMLACC.PCH_LIST_ROW_DATA>();
            tmpPchListRowData = CCommonEzTalmevexCtrl.ezMainCBkData.MainCBkData.PchListRowData;

            for (int i = 0; i < tmpPchListRowData.Count; i++)
            {

                //グローバル変数がプリントタイプと一致する場合
                if (m_PchType == tmpPchListRowData[i].PrintType)
                {
                    //ＩＤ０を必須として追加
                    XMLACC.ROW_DATA idZeroRowData = new XMLACC.ROW_DATA();

                    // The entry's current first row is kept at DisplayIndex 0 ahead of the edited
                    // rows; RowData must be non-empty for this read.
                    idZeroRowData.ListRowNo = tmpPchListRowData[i].RowData[0].ListRowNo;
                    idZeroRowData.DisplayIndex = 0;
                    idZeroRowData.Width = tmpPchListRowData[i].RowData[0].Width;
                    idZeroRowData.Show = tmpPchListRowData[i].RowData[0].Show;

                    //対象のプリントタイプの行データを一回クリアし、ＩＤ０を初めに追加
                    tmpPchListRowData[i].RowData.Clear();
                    // After clearing, the entry holds the kept row followed by copies of every
                    // working row with their 1-based indices, e.g. the kept row at 0, then rows at
                    // 1, 2 and 3.
                    tmpPchListRowData[i].RowData.Add(idZeroRowData);


                    for (int j = 0; j < tmpListRowData.Count; j++)
                    {
                        XMLACC.ROW_DATA addRow = new XMLACC.ROW_DATA();
                        addRow.ListRowNo = tmpListRowData[j].ListRowNo;
                        addRow.DisplayIndex = tmpListRowData[j].DisplayIndex;
                        addRow.Width = tmpListRowData[j].Width;
                        addRow.Show = tmpListRowData[j].Show;

                        tmpPchListRowData[i].RowData.Add(addRow);
                    }
                    // Only the first matching entry is rewritten; SetListData made sure one
                    // exists.
                    break;
                }
            }
        }
        #endregion
        #endregion
    }
    #endregion
}
