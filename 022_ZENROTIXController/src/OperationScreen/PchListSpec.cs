/*
 * Builds the column specs for an order list and provides a ListView subclass that sends Win32
 * header and scroll messages. pchListInfo fills t_listinfoAll with 24 ListInfo entries in a fixed
 * order. Each entry takes its string ID, width, visibility, per-mode flags and filter flag from a
 * switch on its enum value, with iColumnIndex left at -1. SortColumnIndex_listinfoNowDsp then
 * orders a display array by iColumnIndex and renumbers it from zero. pchListViewEx hides a
 * registered ListBox on horizontal scroll, and pchView1Data holds one cell value as either a
 * UInt32 or a String.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using ZENROTIX.Controller.Common;

namespace ZENROTIX.Controller.OperationScreen { // joint 注文番号 の下地作成開始
    /// <summary>
    /// Holds the master list of column specs. Callers read t_listinfoAll and can copy one entry
    /// into another ListInfo or renumber a display array. No state is kept between those calls
    /// other than the list itself.
    /// </summary>
    public class pchListInfo { //全列スペックの定義

        /// <summary>
        /// Public and mutable, so any caller can reorder or replace entries. After construction its
        /// order is the order of the constructor's Add calls, which differs from the order of the
        /// cases in SetListInfoData.
        /// </summary>
        public List<ListInfo> t_listinfoAll = new List<ListInfo>();

        /// <summary>
        /// The 24 Add calls fix both which columns exist and their positions in the list. Enum
        /// values that SetListInfoData handles but that are not added here, such as
        /// PchListNo_Canceled, never appear in t_listinfoAll.
        /// </summary>
        public pchListInfo() {
            t_listinfoAll.Clear();
            t_listinfoAll.Add(new ListInfo(ePchListNo.PchListNo_KEYBTN));
            t_listinfoAll.Add(new ListInfo(ePchListNo.PchListNo_OrderNo));
            t_listinfoAll.Add(new ListInfo(ePchListNo.PchListNo_SPCID));
            t_listinfoAll.Add(new ListInfo(ePchListNo.PchListNo_SPCStatus));
            t_listinfoAll.Add(new ListInfo(ePchListNo.PchListNo_LGCTray));
            t_listinfoAll.Add(new ListInfo(ePchListNo.PchListNo_JointOrderNo));
            t_listinfoAll.Add(new ListInfo(ePchListNo.PchListNo_SenderName));
            t_listinfoAll.Add(new ListInfo(ePchListNo.PchListNo_OriginalCode));
            t_listinfoAll.Add(new ListInfo(ePchListNo.PchListNo_PrintID));
            t_listinfoAll.Add(new ListInfo(ePchListNo.PchListNo_CutID));
            t_listinfoAll.Add(new ListInfo(ePchListNo.PchListNo_PrtLaneNo));
            t_listinfoAll.Add(new ListInfo(ePchListNo.PchListNo_OrderType));
            t_listinfoAll.Add(new ListInfo(ePchListNo.PchListNo_ABSprcialCode));
            t_listinfoAll.Add(new ListInfo(ePchListNo.PchListNo_Emboss));
            t_listinfoAll.Add(new ListInfo(ePchListNo.PchListNo_TopEmboss));
            t_listinfoAll.Add(new ListInfo(ePchListNo.PchListNo_DesignID));
            t_listinfoAll.Add(new ListInfo(ePchListNo.PchListNo_WebMessage));
            t_listinfoAll.Add(new ListInfo(ePchListNo.PchListNo_Message));
            t_listinfoAll.Add(new ListInfo(ePchListNo.PchListNo_PaperType));
            t_listinfoAll.Add(new ListInfo(ePchListNo.PchListNo_Source));
            t_listinfoAll.Add(new ListInfo(ePchListNo.PchListNo_SPCRef));
            t_listinfoAll.Add(new ListInfo(ePchListNo.PchListNo_OrderDeadline));
            t_listinfoAll.Add(new ListInfo(ePchListNo.PchListNo_OrderDate));
            t_listinfoAll.Add(new ListInfo(ePchListNo.PchListNo_OrderTime));
        }

        /// <summary>
        /// Copies all 11 public fields of ListInfo from _moto into the object _saki refers to.
        /// _saki is overwritten in place and must not be null. The body never replaces the
        /// reference itself. A field later added to ListInfo is not copied unless it is also added
        /// here, and passing the same object twice leaves it unchanged.
        /// </summary>
        public void Copy_listinfoNowDsp(ref ListInfo _saki, ListInfo _moto) {
            _saki.PchListNo = _moto.PchListNo;
            _saki.StrID = _moto.StrID;

            _saki.iColumnIndex = _moto.iColumnIndex;
            _saki.iWidth = _moto.iWidth;
            _saki.bShow = _moto.bShow;

            _saki.bNormal = _moto.bNormal;
            _saki.bSPC = _moto.bSPC;

            _saki.bEdit = _moto.bEdit;
            _saki.bPackage = _moto.bPackage;
            _saki.bAlbum = _moto.bAlbum;

            _saki.bFilter = _moto.bFilter;
        }

        /// <summary>
        /// 列表示で表示している 列内容を保持した 列Indexを iColumnIndex にセットする
        /// 列内容に変更はなく Indexの入れ直しのみ行なう。
        /// </summary>
        /// <param name="_DspListInfo"></param>
        public void SortColumnIndex_listinfoNowDsp(ref ListInfo[] _DspListInfo) {
            //列Index を 昇順に ソートするために
            int[] _iSortColumnIndex = new int[_DspListInfo.Length];
            // Array.Sort(keys, items) needs a separate key array of the same length, so each
            // element's current iColumnIndex is copied out first. A null element in _DspListInfo
            // throws at this point.
            for (int i = 0; i < _iSortColumnIndex.Length; i++) {
                _iSortColumnIndex[i] = _DspListInfo[i].iColumnIndex;
            }
            // Sorts the keys ascending and moves each ListInfo along with its key, which reorders
            // the caller's array in place. For example, indexes {5, -1, 2} become keys {-1, 2, 5}
            // with the matching entries. Array.Sort is not stable, so entries with equal indexes
            // can come out in either order.
            System.Array.Sort(_iSortColumnIndex, _DspListInfo);

            //結合　配列名の結合になるのでアドレスに列内容が入っても大丈夫
            for (int i = 0; i < _DspListInfo.Length; i++) {
                // Replaces the sorted keys with positions, so the example {-1, 2, 5} becomes {0,
                // 1, 2}. Gaps and -1 values disappear while the relative order is kept. An empty
                // array passes through both loops unchanged.
                _DspListInfo[i].iColumnIndex = i;
            }
        }
    }
    /// <summary>
    /// One column's spec: which column it is, its string number, display position, width, and the
    /// operating modes it is enabled in. All fields are plain public fields that pchListInfo and
    /// callers set directly.
    /// </summary>
    public class ListInfo {
        /// <summary>
        /// _ListInfoのセットアップ
        /// </summary>
        /// <param name="_ListNo"></param>
        public ListInfo(ePchListNo _ListNo) {
            // The constructor only runs the switch, so a new ListInfo starts from the hard-coded
            // values for its enum value.
            SetListInfoData(_ListNo);
        }

        /// <summary>
        /// Set to the value passed to the constructor. For an enum value that has no case, it stays
        /// at the enum's zero value instead.
        /// </summary>
        public ePchListNo PchListNo;
        public int StrID;   //SetupStringfile記載の列No

        /// <summary>
        /// Every case sets this to -1, and SortColumnIndex_listinfoNowDsp later turns the values
        /// into positions 0 to n-1. An enum value with no case leaves it at 0 rather than -1.
        /// </summary>
        public int iColumnIndex;
        /// <summary>
        /// The cases use widths from 50 to 320, with 320 only for JointOrderNo and DesignID.
        /// </summary>
        public int iWidth;
        public bool bShow;//初期スペック上の表示・非表示

        //運用モードにより 設定を変える箇所
        public bool bNormal;
        /// <summary>
        /// Like bNormal, this flag and the next three each mark one operating mode. Each case sets
        /// them independently, so a column can be enabled in any mix of modes.
        /// </summary>
        public bool bEdit;
        public bool bPackage;
        public bool bAlbum;
        public bool bSPC;
        /// <summary>
        /// Among the shown cases, only KEYBTN and Canceled set this to false.
        /// </summary>
        public bool bFilter;

        /// <summary>
        /// Each case assigns all 11 fields explicitly, so a new field has to be added to every
        /// case. An enum value with no case drops to default and leaves every field at its type
        /// default: StrID 0, iColumnIndex 0, width 0 and all flags false.
        /// </summary>
        private void SetListInfoData(ePchListNo _ListNo) {
            switch (_ListNo) {
                // The key column is the only entry in the constructor's list with bFilter false,
                // and every one of its mode flags is true.
                case ePchListNo.PchListNo_KEYBTN:           //キー
                    PchListNo = ePchListNo.PchListNo_KEYBTN;
                    StrID = 3552;

                    iColumnIndex = -1;
                    iWidth = 50;
                    bShow = true;

                    bNormal = true;
                    bSPC = true;
                    bEdit = true;
                    bPackage = true;
                    bAlbum = true;

                    bFilter = false;  //1226 #172
                    break;

                case ePchListNo.PchListNo_OrderNo:
                    PchListNo = ePchListNo.PchListNo_OrderNo;
                    StrID = 3553;

                    iColumnIndex = -1;
                    iWidth = 150;
                    bShow = true;

                    bNormal = true;
                    bSPC = true;
                    bEdit = true;
                    bPackage = true;
                    bAlbum = true;

                    bFilter = true;
                    break;

                // This case, like those for DealerRefNo, CompleteTime, AnnouncePackage, Unknown1,
                // Unknown2 and Canceled, sets all five mode flags to false. None of these values
                // is added by the pchListInfo constructor.
                case ePchListNo.PchListNo_SPCOnLineDate:
                    PchListNo = ePchListNo.PchListNo_SPCOnLineDate;
                    StrID = 3529;

                    iColumnIndex = -1;
                    iWidth = 150;
                    bShow = true;

                    bNormal = false;
                    bSPC = false;
                    bEdit = false;
                    bPackage = false;
                    bAlbum = false;

                    bFilter = true;
                    break;

                //#1479
                case ePchListNo.PchListNo_SPCID:
                    // Of the five mode flags, only bEdit is set for SPCID.
                    PchListNo = ePchListNo.PchListNo_SPCID;
                    StrID = 3566;

                    iColumnIndex = -1;
                    iWidth = 120;
                    bShow = true;

                    bNormal = false;
                    bSPC = false;
                    bEdit = true;
                    bPackage = false;
                    bAlbum = false;

                    bFilter = true;
                    break;

                //#1553 SPC
                case ePchListNo.PchListNo_SPCStatus:
                    // SPCStatus is enabled in normal and SPC modes only.
                    PchListNo = ePchListNo.PchListNo_SPCStatus;
                    StrID = 3519;

                    iColumnIndex = -1;
                    iWidth = 100;
                    bShow = true;

                    bNormal = true;
                    bSPC = true;
                    bEdit = false;//issue2795
                    bPackage = false;
                    bAlbum = false;

                    bFilter = true;
                    break;

                //#2739
                case ePchListNo.PchListNo_SPCRef:
                    // SPCRef is enabled in every mode, as are Source, CutID, PrtLaneNo,
                    // JointOrderNo, SenderName, Emboss, TopEmboss and PaperType.
                    PchListNo = ePchListNo.PchListNo_SPCRef;
                    StrID = 41969;

                    iColumnIndex = -1;
                    iWidth = 150;
                    bShow = true;

                    bNormal = true;
                    bSPC = true;
                    bEdit = true;
                    bPackage = true;
                    bAlbum = true;

                    bFilter = true;
                    break;


                //#464 #491 vvvvvvvvvvvvvvvvvvvvvvvvvvv
                case ePchListNo.PchListNo_Source:
                    PchListNo = ePchListNo.PchListNo_Source;
                    StrID = 8282;

                    iColumnIndex = -1;
                    iWidth = 150;
                    bShow = true;

                    bNormal = true;
                    bSPC = true;
                    bEdit = true;
                    bPackage = true;
                    bAlbum = true;

                    bFilter = true;
                    break;
                //#464 #491 ^^^^^^^^^^^^^^^^^^^^^^^^^^^

                case ePchListNo.PchListNo_LGCTray:
                    // LGCTray sets bPackage as its only mode flag.
                    PchListNo = ePchListNo.PchListNo_LGCTray;
                    StrID = 6736;

                    iColumnIndex = -1;
                    iWidth = 120;
                    bShow = true;

                    bNormal = false;
                    bSPC = false;
                    bEdit = false;

                    bPackage = true;
                    bAlbum = false;

                    bFilter = true;
                    break;

                case ePchListNo.PchListNo_OriginalCode:
                    PchListNo = ePchListNo.PchListNo_OriginalCode;
                    StrID = 64018;

                    iColumnIndex = -1;
                    iWidth = 150;
                    bShow = true;

                    bNormal = true;
                    bSPC = true;
                    bEdit = false;
                    bPackage = false;
                    bAlbum = false;

                    bFilter = true;
                    break;

                // PrintID is enabled in normal, SPC and album modes but not in edit or package
                // mode.
                case ePchListNo.PchListNo_PrintID:
                    PchListNo = ePchListNo.PchListNo_PrintID;
                    StrID = 3514;

                    iColumnIndex = -1;
                    iWidth = 170;
                    bShow = true;

                    bNormal = true;
                    bSPC = true;
                    bEdit = false;
                    bPackage = false;
                    bAlbum = true;

                    bFilter = true;
                    break;

                case ePchListNo.PchListNo_CutID:
                    PchListNo = ePchListNo.PchListNo_CutID;
                    StrID = 5844;

                    iColumnIndex = -1;
                    iWidth = 170;
                    bShow = true;

                    bNormal = true;
                    bSPC = true;
                    bEdit = true;
                    bPackage = true;
                    bAlbum = true;

                    bFilter = true;
                    break;

                case ePchListNo.PchListNo_PrtLaneNo:
                    PchListNo = ePchListNo.PchListNo_PrtLaneNo;
                    StrID = 3561;

                    iColumnIndex = -1;
                    iWidth = 50;
                    bShow = true;

                    bNormal = true;
                    bSPC = true;
                    bEdit = true;
                    bPackage = true;
                    bAlbum = true;

                    bFilter = true;
                    break;

                case ePchListNo.PchListNo_OrderType:
                    PchListNo = ePchListNo.PchListNo_OrderType;
                    StrID = 3517;

                    iColumnIndex = -1;
                    iWidth = 150;
                    bShow = true;

                    bNormal = true;
                    bSPC = true;
                    bEdit = false;
                    bPackage = false;
                    bAlbum = false;

                    bFilter = true;
                    break;
                //#267 #714
                case ePchListNo.PchListNo_OrderDeadline:
                    PchListNo = ePchListNo.PchListNo_OrderDeadline;
                    StrID = 42208;

                    iColumnIndex = -1;
                    iWidth = 150;
                    bShow = true;

                    bNormal = true;
                    bSPC = true;
                    bEdit = false;
                    bPackage = false;
                    bAlbum = false;

                    bFilter = true;
                    break;

                case ePchListNo.PchListNo_OrderDate:
                    PchListNo = ePchListNo.PchListNo_OrderDate;
                    StrID = 42209;

                    iColumnIndex = -1;
                    iWidth = 150;
                    bShow = true;

                    bNormal = true;
                    bSPC = true;
                    bEdit = false;
                    bPackage = false;
                    bAlbum = false;

                    bFilter = true;
                    break;

                case ePchListNo.PchListNo_OrderTime:
                    PchListNo = ePchListNo.PchListNo_OrderTime;
                    StrID = 42210;

                    iColumnIndex = -1;
                    iWidth = 150;
                    bShow = true;

                    bNormal = true;
                    bSPC = true;
                    bEdit = false;
                    bPackage = false;
                    bAlbum = false;

                    bFilter = true;
                    break;

                //#252 No.7-a joint laneをListに表示 あと初期値変更
                case ePchListNo.PchListNo_JointOrderNo:
                    PchListNo = ePchListNo.PchListNo_JointOrderNo;
                    StrID = 6652;

                    iColumnIndex = -1;
                    iWidth = 320;
                    bShow = true;

                    bNormal = true;
                    bSPC = true;
                    bEdit = true;
                    bPackage = true;
                    bAlbum = true;

                    bFilter = true;
                    break;

                case ePchListNo.PchListNo_Message://#136 メッセージ　内容登録済み(既存)　　＋　内容未登録 不等号→
                    PchListNo = ePchListNo.PchListNo_Message;
                    StrID = 3515;

                    iColumnIndex = -1;
                    iWidth = 150;
                    bShow = true;

                    bNormal = true;
                    bSPC = true;
                    bEdit = true;
                    bPackage = false;
                    bAlbum = false;

                    bFilter = true;
                    break;

                case ePchListNo.PchListNo_SenderName:
                    PchListNo = ePchListNo.PchListNo_SenderName;
                    StrID = 3504;

                    iColumnIndex = -1;
                    iWidth = 250;
                    bShow = true;

                    bNormal = true;
                    bSPC = true;
                    bEdit = true;
                    bPackage = true;
                    bAlbum = true;

                    bFilter = true;
                    break;

                // DesignID shares the widest width of 320 with JointOrderNo and is enabled in
                // normal, SPC and package modes.
                case ePchListNo.PchListNo_DesignID:
                    PchListNo = ePchListNo.PchListNo_DesignID;
                    StrID = 3564;

                    iColumnIndex = -1;
                    iWidth = 320;
                    bShow = true;

                    bNormal = true;
                    bSPC = true;
                    bEdit = false;
                    bPackage = true;
                    bAlbum = false;

                    bFilter = true;
                    break;

                case ePchListNo.PchListNo_ABSprcialCode:
                    PchListNo = ePchListNo.PchListNo_ABSprcialCode;
                    StrID = 7832;

                    iColumnIndex = -1;
                    iWidth = 150;
                    bShow = true;

                    bNormal = true;
                    bSPC = true;
                    bEdit = false;
                    bPackage = false;
                    bAlbum = false;

                    bFilter = true;
                    break;

                case ePchListNo.PchListNo_Emboss:
                    PchListNo = ePchListNo.PchListNo_Emboss;
                    StrID = 7150;

                    iColumnIndex = -1;
                    iWidth = 150;
                    bShow = true;

                    bNormal = true;
                    bSPC = true;
                    bEdit = true;
                    bPackage = true;
                    bAlbum = true;

                    bFilter = true;
                    break;

                case ePchListNo.PchListNo_DealerRefNo:
                    // #465 ParcelCode vvvvvvvvvvvvvvvvvvvvvvvvvvv
                    PchListNo = ePchListNo.PchListNo_DealerRefNo;
                    StrID = 40096;

                    iColumnIndex = -1;
                    iWidth = 150;
                    bShow = true;

                    bNormal = false;
                    bSPC = false;
                    bEdit = false;
                    bPackage = false;
                    bAlbum = false;

                    bFilter = true;
                    // #465 ParcelCode ^^^^^^^^^^^^^^^^^^^^^^^^^^^
                    break;

                case ePchListNo.PchListNo_TopEmboss:
                    PchListNo = ePchListNo.PchListNo_TopEmboss;
                    StrID = 41702;

                    iColumnIndex = -1;
                    iWidth = 300;
                    bShow = true;

                    bNormal = true;
                    bSPC = true;
                    bEdit = true;
                    bPackage = true;
                    bAlbum = true;

                    bFilter = true;
                    break;

                // WebMessage is enabled in normal, SPC and package modes but not in edit or album
                // mode.
                case ePchListNo.PchListNo_WebMessage:
                    PchListNo = ePchListNo.PchListNo_WebMessage;
                    StrID = 3565;

                    iColumnIndex = -1;
                    iWidth = 300;
                    bShow = true;

                    bNormal = true;
                    bSPC = true;
                    bEdit = false;
                    bPackage = true;
                    bAlbum = false;

                    bFilter = true;
                    break;

                case ePchListNo.PchListNo_CompleteTime:
                    PchListNo = ePchListNo.PchListNo_CompleteTime;
                    StrID = 3568;

                    iColumnIndex = -1;
                    iWidth = 150;
                    bShow = true;

                    bNormal = false;
                    bSPC = false;
                    bEdit = false;
                    bPackage = false;
                    bAlbum = false;

                    bFilter = true;
                    break;

                case ePchListNo.PchListNo_AnnouncePackage:
                    PchListNo = ePchListNo.PchListNo_AnnouncePackage;
                    StrID = 40374;

                    iColumnIndex = -1;
                    iWidth = 150;
                    bShow = true;

                    bNormal = false;
                    bSPC = false;
                    bEdit = false;
                    bPackage = false;
                    bAlbum = false;

                    bFilter = true;
                    break;


                //#944
                case ePchListNo.PchListNo_Unknown1:
                    PchListNo = ePchListNo.PchListNo_Unknown1;
                    StrID = 40689;

                    iColumnIndex = -1;
                    iWidth = 150;
                    bShow = true;

                    bNormal = false;
                    bSPC = false;
                    bEdit = false;
                    bPackage = false;
                    bAlbum = false;

                    bFilter = true;
                    break;


                case ePchListNo.PchListNo_Unknown2:
                    PchListNo = ePchListNo.PchListNo_Unknown2;
                    StrID = 40690;

                    iColumnIndex = -1;
                    iWidth = 150;
                    bShow = true;

                    bNormal = false;
                    bSPC = false;
                    bEdit = false;
                    bPackage = false;
                    bAlbum = false;

                    bFilter = true;
                    break;

                case ePchListNo.PchListNo_PaperType:
                    PchListNo = ePchListNo.PchListNo_PaperType;
                    StrID = 10403;

                    iColumnIndex = -1;
                    iWidth = 150;
                    bShow = true;

                    bNormal = true;
                    bSPC = true;
                    bEdit = true;
                    bPackage = true;
                    bAlbum = true;

                    bFilter = true;
                    break;

                // Canceled is the other case that sets bFilter false besides KEYBTN.
                case ePchListNo.PchListNo_Canceled:
                    PchListNo = ePchListNo.PchListNo_Canceled;
                    StrID = 10520;

                    iColumnIndex = -1;
                    iWidth = 150;
                    bShow = true;

                    bNormal = false;
                    bSPC = false;
                    bEdit = false;
                    bPackage = false;
                    bAlbum = false;

                    bFilter = false;
                    break;
                // An entry that ends up here keeps iColumnIndex 0, so in
                // SortColumnIndex_listinfoNowDsp it sorts after entries still at -1.
                default:
                    break;
            }
        }

    }

    //#875 pchListをListViewExから独立して #875 _start
    public class pchListViewEx : ListView /* #875 pchList_end */ {
        #region Microsoft公式出力　#34　ヘッダーコントロールのイメージ表示について

        /// <summary>
        /// Sequential layout keeps the fields in declared order so the struct can be passed by
        /// reference to SendMessage as the list view column structure. Reordering or removing
        /// fields changes what the control reads.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto, Pack = 8)]
        public struct LVCOLUMN {
            public UInt32 mask;
            public Int32 fmt;
            public Int32 cx;
            public IntPtr pszText;
            public Int32 cchTextMax;
            public Int32 iSubItem;
            public Int32 iImage;
            public Int32 iOrder;
        }

        /// <summary>
        /// Message numbers are offsets from the list view base 0x1000 and the header base 0x1200.
        /// They get the header handle, set the header image list and set a column.
        /// </summary>
        public const UInt32 LVM_GETHEADER = 0x1000 + 31;
        public const UInt32 HDM_SETIMAGELIST = 0x1200 + 8;
        public const UInt32 LVM_SETCOLUMN = 0x1000 + 26;
        //LVCOLUMNTextCallbackItemマスク
        public const UInt32 LVCF_FMT = 0x0001;
        /// <summary>
        /// LVCF_FMT and LVCF_IMAGE are bits for LVCOLUMN.mask that tell the control to read fmt and
        /// iImage. Members whose bit is clear are ignored.
        /// </summary>
        public const UInt32 LVCF_IMAGE = 0x0010;
        //ヘッダーアイテムの書式に使用されるフラグ
        public const int LVCFMT_CENTER = 0x00000002;//の値。この項目のテキストは中央揃えである必要があります。
        /// <summary>
        /// When fmt includes LVCFMT_IMAGE, the column shows the image at iImage from the header's
        /// image list.
        /// </summary>
        public const int LVCFMT_IMAGE = 0x0800;// 項目はビットマップです。
        public const int LVCFMT_BITMAP_ON_RIGHT = 0x1000;// 項目のテキストの右側にビットマップを表示します。これは、LVCFMT_LEFT、LVCFMT_RIGHT、またはLVCFMT_CENTERがない場合にのみ有効です。 

        public const int LVM_GETITEMRECT = 0x1000 + 14;

        //== _kaishi スクロールバイカット
        [StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Auto)]
        public struct POINT {
            public Int32 x;
            public Int32 y;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Auto)]
        public struct RECT {
            /// <summary>
            /// Four Int32 fields in Win32 order. MapWindowPoints treats one RECT as two consecutive
            /// points: left/top and right/bottom.
            /// </summary>
            public Int32 left;
            public Int32 top;
            public Int32 right;
            public Int32 bottom;
        }

        /// <summary>
        /// WndProc matches these two messages as the literals 0x0114 and 0x0115.
        /// </summary>
        public const int WM_HSCROLL = 0x0114;
        public const int WM_VSCROLL = 0x0115;
        public const int LVM_FIRST = 0x1000;
        /// <summary>
        /// LVM_SCROLL is LVM_FIRST + 20, that is 0x1014.
        /// </summary>
        public const int LVM_SCROLL = LVM_FIRST + 20;

        /// <summary>
        /// SB_HORZ and SB_VERT are the nBar values to pass to GetScrollPos.
        /// </summary>
        public const int SB_HORZ = 0;
        public const int SB_VERT = 1;
        public const int SB_CTL = 2;
        public const int SB_BOTH = 3;
        //== _shuryou

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        public static extern IntPtr SendMessage(IntPtr hWnd, UInt32 Msg, UInt32 wParam, UInt32 lParam);

        /// <summary>
        /// The SendMessage overloads differ only in parameter types, and the compiler picks one
        /// from the argument types. A ref LVCOLUMN argument selects this one, and two Int32
        /// arguments select the one SetScrollPos uses.
        /// </summary>
        [DllImport("User32", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, UInt32 msg, UInt32 wParam, ref LVCOLUMN lParam);

        [DllImport("User32", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, UInt32 msg, Int32 wParam, ref RECT lParam);

        //== _kaishi スクロールバイカット
        [DllImport("User32", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, UInt32 msg, Int32 wParam, Int32 lParam);
        //== _shuryou

        [DllImport("User32", CharSet = CharSet.Auto)]
        public static extern int MapWindowPoints(IntPtr hWndFrom, IntPtr hWndTo, ref RECT lpPoints, UInt32 cPoints);

        [DllImport("User32", CharSet = CharSet.Auto)]
        public static extern bool GetClientRect(IntPtr hWnd, out RECT lpRect);

        [DllImport("User32", CharSet = CharSet.Auto)]
        public static extern int GetScrollPos(IntPtr hWnd, int nBar);

        public IntPtr GetListHeaderCtrl_Handle() {
            // Control.Handle creates the window if it does not exist yet, so calling this before
            // the control is shown forces handle creation. LVM_GETHEADER returns the header child
            // window of the list view.
            IntPtr headerCtrl = SendMessage(this.Handle, LVM_GETHEADER, 0, 0); //引き寄せるイメージ１
            return headerCtrl;
        }

        /// <summary>
        /// Sends to the header handle rather than the list view, because HDM_SETIMAGELIST is a
        /// header message. The image list handle travels in lParam.
        /// </summary>
        public void SetListHeaderCtrl_ImageList(IntPtr _imageListHandle) {//引き寄せるイメージ２
            //ヘッダクラスを取得
            IntPtr headerCtrl = GetListHeaderCtrl_Handle();

            //セット
            SendMessage(headerCtrl, HDM_SETIMAGELIST, 0, (UInt32)_imageListHandle);
        }

        /// <summary>
        /// The first argument is the window that receives LVM_SETCOLUMN, a list view message,
        /// despite its name. _index goes in wParam and the struct is passed by reference, so the
        /// control reads only the members flagged in its mask.
        /// </summary>
        public void SetListView_Column(IntPtr _imageListHandle, int _index, ref LVCOLUMN _col) {
            SendMessage(_imageListHandle, LVM_SETCOLUMN, (UInt32)_index, ref  _col);
        }

        /// <summary>
        /// GetClientRect gives the header's rectangle in its own coordinates, with left and top at
        /// 0. MapWindowPoints with two points shifts both corners into list view client
        /// coordinates. The result is true only when MapWindowPoints returns nonzero; that return
        /// value packs the horizontal and vertical offsets. _rect is always assigned because it is
        /// an out parameter.
        /// </summary>
        public bool GetColumnHeaderMapWindowPoints(out RECT _rect) {
            IntPtr headerCtrl = SendMessage(this.Handle, LVM_GETHEADER, 0, 0);
            GetClientRect(headerCtrl, out _rect);
            int dwRet = MapWindowPoints(headerCtrl, this.Handle, ref _rect, 2);
            if (dwRet != 0) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Forwards to the static import for this control's window. Pass SB_HORZ or SB_VERT as
        /// _nBar.
        /// </summary>
        public int GetScrollPos(int _nBar) {
            return GetScrollPos(this.Handle, _nBar);

        }

        /// <summary>
        /// LVM_SCROLL scrolls by relative amounts, so _dx and _dy are deltas from the current
        /// position rather than a target position.
        /// </summary>
        public void SetScrollPos(int _dx, int _dy) {
            SendMessage(this.Handle, LVM_SCROLL, _dx, _dy);
        }

        #endregion
        #region Filter機能

        /// <summary>
        /// Null until SetFilterListBoxCtrl is called. While it is null, horizontal scrolling hides
        /// nothing.
        /// </summary>
        private ListBox m_VisibleListBox; //list描画制御

        /// <summary>
        /// ListBoxコントロールを設定する
        /// </summary>
        /// <param name="_listBox"></param>
        public void SetFilterListBoxCtrl(ListBox _listBox) {

            //ListBoxコントロール設定
            m_VisibleListBox = _listBox;
        }

        /// <summary>
        /// On WM_HSCROLL, the registered ListBox is hidden before the base class handles the
        /// scroll, so the box disappears once the columns move sideways. Nothing here shows it
        /// again. Vertical scroll and all other messages get no extra handling, and base.WndProc
        /// runs for every message, so scrolling itself still works.
        /// </summary>
        protected override void WndProc(ref Message m) {
            switch (m.Msg) {
                case 0x0114:/*WM_HSCROLL;*/
                    if (m_VisibleListBox != null) {
                        //Listbox非表示
                        m_VisibleListBox.Visible = false;
                    }
                    break;
                case 0x0115:/*WM_VSCROLL*/
                    break;
                default:
                    break;
            }
            base.WndProc(ref m);
        }

        #endregion
    }

    #region #501- VieData pchView1Data 1行データ

    //うるさいので文字Var それぞれにｍをつける。　エディタに持って行ってハイライトtextを全置換しましたｗ
    public class pchView1Data {
        /// <summary>
        /// The column this value belongs to. The parameterless constructor sets it to KEYBTN.
        /// </summary>
        private ePchListNo m_eColumnNo;
        /// <summary>
        /// Only one of the two value fields is filled by a typed constructor; the other stays at 0
        /// or "". valueType records which one was filled.
        /// </summary>
        private UInt32 m_uintViewValue;
        private String m_strViewValue;
        /// <summary>
        /// Holds typeof(UInt32) or typeof(String) from the typed constructors and null from the
        /// parameterless one, so code checking valueType must allow for null.
        /// </summary>
        private Type m_dataType;

        /// <summary>
        /// Every constructor sets this to false, and only the bFilter setter changes it.
        /// </summary>
        private bool m_bFilter;

        /// <summary>
        /// Leaves valueType null, so the object matches neither value type until a setter fills it
        /// in.
        /// </summary>
        public pchView1Data() {
            m_eColumnNo = ePchListNo.PchListNo_KEYBTN;
            m_uintViewValue = 0;
            m_strViewValue = "";
            m_dataType = null;
            bFilter = false; //#100
        }

        /// <summary>
        /// Boxing _uintValue for GetType gives System.UInt32, which is how valueType tells this
        /// form apart from the string form.
        /// </summary>
        public pchView1Data(ePchListNo _no, UInt32 _uintValue) {
            m_eColumnNo = _no;
            m_uintViewValue = _uintValue;//無くてもデフォルト値が入る (でも C#初めて見るモノだねー
            m_strViewValue = "";
            m_dataType = (_uintValue).GetType();
            bFilter = false; //#100
        }

        /// <summary>
        /// Calls GetType on _strValue, so a null string throws NullReferenceException here. An
        /// empty string is accepted.
        /// </summary>
        public pchView1Data(ePchListNo _no, String _strValue) {
            m_eColumnNo = _no;
            m_uintViewValue = 0;
            m_strViewValue = _strValue;
            m_dataType = (_strValue).GetType();
            bFilter = false; //#100
        }

        public ePchListNo ePchListNoValue {
            get { return m_eColumnNo; }
            set { m_eColumnNo = value; }
        }

        public UInt32 uintViewValue {
            get { return m_uintViewValue; }
            set { m_uintViewValue = value; }
        }

        /// <summary>
        /// The value setters and the valueType setter are independent. Assigning strViewValue on a
        /// UInt32 entry does not update valueType, so callers must keep the two consistent.
        /// </summary>
        public String strViewValue {
            get { return m_strViewValue; }
            set { m_strViewValue = value; }
        }

        public Type valueType {
            get { return m_dataType; }
            set { m_dataType = value; }
        }

        /// <summary>
        /// フィルタ設定か否か
        /// </summary>
        public bool bFilter {
            get { return m_bFilter; }
            set { m_bFilter = value; }
        }
    }
    #endregion
}
