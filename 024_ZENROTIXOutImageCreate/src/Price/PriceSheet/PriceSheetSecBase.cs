/*
 * Builds a price sheet image by placing text rows, bars and images down a page and handing them to
 * the compositor in m_IcsIf. SetBaseInfo must run first: it sets up m_PriceCalc's pricing rules,
 * passes the page size and resolution to m_Form, and then builds the font table from m_Form's row
 * heights. Callers queue section data through the Set*Info methods. The _Add*Section helpers turn
 * that data into DrawText, DrawFrame and CompositeImage entries at the vertical cursor m_AddPtr,
 * and each row moves the cursor down. _Composite renders everything to a file on a white canvas
 * and deletes registered temporary files, and _AllClearPrintReq empties the queued data and the
 * calculator's totals.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

using ZENROTIX.OutImageCreate.Price.PriceCalc;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;

namespace ZENROTIX.OutImageCreate.Price.PriceSheet
{
    /// <summary>
    /// Per-sheet layout state lives in this instance: the queued section lists, the font table, the
    /// pending draw entries in m_IcsIf and the cursor m_AddPtr. Because of that, one instance
    /// builds one sheet at a time.
    /// </summary>
    public class PriceSheetSecBase
    {
        #region Define
        //	タックス／トータル／代金訂正額
        protected enum eTaxProc
        {
            /// <summary>
            /// Compared with m_PriceCalc.GetTaxProcessing() in _AddTotalSection. 0 prints subtotal,
            /// tax and then total. 2 prints the total followed by the tax in parentheses. 1, or any
            /// other nonzero value, prints only the total.
            /// </summary>
            OutTax   = 0,
            InTaxOff = 1,
            InTaxOn  = 2
        };

        // インプット種類
        protected enum eInpMediaKind
        {
            MEDIA = 0,
            FILM_135,
            FILM_120,
            FILM_110,
            FILM_240
        };

        public enum eCalType
        {
            /// <summary>
            /// SetBaseInfo casts a raw uint to this type without checking it, so a value of 3 or
            /// more is stored as is and takes the yyyy/MM/dd default branch in _AddDateSection.
            /// </summary>
            yymmdd = 0,
            mmddyy,
            ddmmyy,
        }

        protected struct T_COLORREF
        {
            /// <summary>
            /// Each channel is a byte (0 to 255) and is copied unchanged into the RGB fields of
            /// DrawText and DrawFrame.
            /// </summary>
            public byte R;
            public byte G;
            public byte B;
        }

        protected enum eStrLocateH
        {
            /// <summary>
            /// Cast to int and passed straight into DrawText.m_FLocateH, so reordering these
            /// members changes the value handed to the compositor.
            /// </summary>
            LEFT = 0,
            CENTER,
            RIGHT
        }

        //  使用したフォントデータ
        protected struct T_USEFONTINFO
        {
            /// <summary>
            /// _SetUseFont sets face and HeightPix for every kind, and then derives Pnt from the
            /// two with _GetFontPoint.
            /// </summary>
            public string   face;   //  フォント名
            public uint     Pnt;    //  フォントポイント数
            public uint     HeightPix;  //  高さのピクセル数
        }

        //  使用フォント種類
        protected enum eUseFontKind
        {
            /// <summary>
            /// Members index UseFontTbl. COUNT must stay last, because it sizes that table and
            /// bounds the loop in _SetUseFont.
            /// </summary>
            STD_NORMAL = 0,
            STD_BIG,
            STD_BIGGER,
            NUM_NORMAL,
            NUM_BIG,
            NUM_BIGGER,

            COUNT
        };

        /// <summary>
        /// Sample text measured at 20 points by _GetFontPoint. Only the measured height is used, to
        /// scale the point size.
        /// </summary>
        protected const string m_CHECK_FONT_STR = "abcdefghijklmnopqrstuvwxyz,"+
                                              "ABCDEFGHIJKLMNOPQRSTUVWXYZ,"+
                                              "ａｂｃｄｅｆｇｈｉｊｋｌｍｎｏｐｑｒｓｔｕｖｗｘｙｚ、"+
                                              "ＡＢＣＤＥＦＧＨＩＪＫＬＭＮＯＰＱＲＳＴＵＶＷＸＹＺ";
        #endregion

        #region Variable

        /// <summary>
        /// Both faces come from the same message id, so the standard and numeric fonts are the same
        /// face unless one of these ids changes.
        /// </summary>
        protected readonly string m_NUM_FONT = CMessageMan.getMessage(3000);
        protected readonly string m_STD_FONT = CMessageMan.getMessage(3000);

        /// <summary>
        /// Y coordinate, in pixels, where the next item is placed. In this class it only grows
        /// through +=, and _AllClearPrintReq does not reset it.
        /// </summary>
        protected uint m_AddPtr;
        /// <summary>
        /// Copied into m_CalcPriceInfo.taxwithoutMOut by _SetCalcPriceInfo. Nothing in this class
        /// assigns it.
        /// </summary>
        protected uint m_TaxOp1;
        /// <summary>
        /// Set in SetBaseInfo. _AddDateSection takes its format as a parameter instead of reading
        /// this field.
        /// </summary>
        protected eCalType m_CalStyle;

        /// <summary>
        /// Indexed by T_PrintOutputInfo.PrintKind in _AddPrintSection, which checks the bound and
        /// falls back to an empty heading.
        /// </summary>
        protected readonly string[] m_PrintKindStrTbl = {
            CMessageMan.getMessage(3083),   //  "プリント全費用"
            CMessageMan.getMessage(6639),   //  "インデックスプリント"
            CMessageMan.getMessage(6435),   //  "Lサイズ/プリント"
            CMessageMan.getMessage(6640),   //  "L＆インデックスプリント"
        };

        /// <summary>
        /// Indexed by a print row's Size. It is used only when that row's Name is empty.
        /// </summary>
        protected readonly string[] m_PrintDefSizeStrTbl = {
            "C",    //  C
            "P",    //  Print
            "H",    //  Hサイズ
        };

        /// <summary>
        /// Set up in SetBaseInfo. It supplies every price string, every line amount (AddPrice), and
        /// the subtotal, tax, total and rate printed in the total section.
        /// </summary>
        protected PriceCalcIf m_PriceCalc = new PriceCalcIf();
        /// <summary>
        /// Supplies all page geometry: base size, resolution, row heights and the column offsets
        /// and widths that line up the item, unit price, "x", quantity and price columns.
        /// </summary>
        protected PriceSheetSecForm m_Form = new PriceSheetSecForm();
        /// <summary>
        /// Collects every text, frame and image entry until _Composite renders them in one pass.
        /// </summary>
        protected IcsCompIf m_IcsIf = new IcsCompIf();
        //	請求書入力データ
        protected List<PriceSheetCmnDataDef.T_PriceSheetHeadInfo> m_HeadInf = new List<PriceSheetCmnDataDef.T_PriceSheetHeadInfo>();
        /// <summary>
        /// Like m_HeadInf, each list only grows through its Set method and is emptied by
        /// _AllClearPrintReq.
        /// </summary>
        protected List<PriceSheetCmnDataDef.T_PriceSheetOrderInfo> m_OrderInf = new List<PriceSheetCmnDataDef.T_PriceSheetOrderInfo>();
        protected List<PriceSheetCmnDataDef.T_MediaInputInfo> m_InpMediaInf = new List<PriceSheetCmnDataDef.T_MediaInputInfo>();
        protected List<PriceSheetCmnDataDef.T_PrintOutputInfo> m_PrintInf = new List<PriceSheetCmnDataDef.T_PrintOutputInfo>();
        protected List<PriceSheetCmnDataDef.T_MediaOutputInfo> m_MediaOutInf = new List<PriceSheetCmnDataDef.T_MediaOutputInfo>();
        protected List<PriceSheetCmnDataDef.T_MediaCopyInfo> m_MediaCopyInf = new List<PriceSheetCmnDataDef.T_MediaCopyInfo>();
        //  使用フォント情報テーブル
        protected T_USEFONTINFO[] UseFontTbl = new T_USEFONTINFO[(uint)eUseFontKind.COUNT];

        //  作成中に使用したテンポラリファイルのパス
        protected List<string> m_TmpPathList = new List<string>();

        /// <summary>
        /// Read through GetCalcPriceInfo. It is filled only by _SetCalcPriceInfo, so it holds
        /// default values until that runs.
        /// </summary>
        private PriceSheetCmnDataDef.T_CALC_PRICE_INFO m_CalcPriceInfo = new PriceSheetCmnDataDef.T_CALC_PRICE_INFO();

        #endregion

        #region Method

        //  コンストラクタ
        public PriceSheetSecBase()
        {
        }


        //  必要な情報をセットする
        public void SetBaseInfo( uint OutputW, uint OutputH, int[] Offset, double OutResol, StandardPriceSetting PriceSetInf ,uint CalStyle)
        {

            //	計算方式
            m_CalStyle = (eCalType)CalStyle;

            //	料金計算クラスの初期化
            PriceCalcIf.T_PRICECALC_SETTING initSetting;
            // initSetting is a struct local passed by value, so C# requires every one of its
            // fields to be assigned first. A field added to T_PRICECALC_SETTING must also be set
            // here.
            initSetting.TaxRate = PriceSetInf.m_FTaxRate;
            initSetting.Fractions = PriceSetInf.m_FFractions;
            initSetting.DecimalPointPosition = PriceSetInf.m_FDecimalPointPosition;
            initSetting.GroupingSymbol = PriceSetInf.m_FGroupingSymbol;
            initSetting.TaxProccessing = PriceSetInf.m_FTaxProcessing;
            // The calculator must be initialised before any price is formatted. After it, m_Form
            // receives size, resolution and offset, and that has to come before _SetUseFont, which
            // reads m_Form's row heights and resolution to size the fonts.
            m_PriceCalc.InitialSetting(initSetting);

            //  フォームに情報をセットする
            m_Form.SetBaseInfo(OutputW,OutputH,OutResol,Offset);

            //  使用するフォントを確定する
            _SetUseFont();
        }

        //  画像合成に使用する情報をセットする
        public void SetHeadInfo(PriceSheetCmnDataDef.T_PriceSheetHeadInfo HeadInf)
        {
            // Each Set call appends, so repeated or duplicate calls give extra entries, and data
            // stays until _AllClearPrintReq clears it.
            m_HeadInf.Add(HeadInf);
        }

        public void SetOrderInfo(PriceSheetCmnDataDef.T_PriceSheetOrderInfo OrderInf)
        {
            m_OrderInf.Add(OrderInf);
        }

        public void SetInpMediaInfo(PriceSheetCmnDataDef.T_MediaInputInfo InpMediaInf)
        {
            m_InpMediaInf.Add(InpMediaInf);
        }

        public void SetPrintOutInfo(PriceSheetCmnDataDef.T_PrintOutputInfo PrintInf)
        {
            m_PrintInf.Add(PrintInf);
        }

        public void SetMediaOutInfo(PriceSheetCmnDataDef.T_MediaOutputInfo MediaOutInf)
        {
            m_MediaOutInf.Add(MediaOutInf);
        }

        public virtual void SetMediaCopyInfo(PriceSheetCmnDataDef.T_MediaCopyInfo MediaCopyInf)
        {
            // The base version only logs. The entry is not stored, so m_MediaCopyInf stays empty
            // unless an override fills it.
            CCommonLog.outimageCreateLog.LogToMemory((int)eLogLevel.Level3, string.Format("PriceSheetSecBase::SetMediaCopyInfo() 未サポート何もしない"));
        }


        // 請求書を作成します
        virtual public bool Make(string OutPath)
        {
            // The base version draws nothing and always reports failure.
            bool rtn = false;

            CCommonLog.outimageCreateLog.LogToMemory((int)eLogLevel.Level3, string.Format("PriceSheetSecBase::SetBaseInfo() 未サポート何もしない"));

            return rtn;
        }

        //  計算用料金情報の取得
        public PriceSheetCmnDataDef.T_CALC_PRICE_INFO GetCalcPriceInfo()
        {
            // Returns whatever _SetCalcPriceInfo last stored.
            return m_CalcPriceInfo;
        }

        //  ヘッダー部分のデータを追加
        protected void _AddHeadSection(PriceSheetCmnDataDef.T_PriceSheetHeadInfo head)
        {
            //  上部空きを開ける
            _AddBlank(m_Form.GetHeightPix(PriceSheetSecForm.eHeightKind.SMALLER));

            //  タイトル文字列
            _AddString(false, head.TitleString, eUseFontKind.STD_BIG, m_Form.GetItemOffset(), m_Form.GetWritableWidth(),
                       _GetTextColor(), eStrLocateH.CENTER, true);

            //  仕切りバーを引く
            _AddSectionBar();

            //  フリースペースの文字列を引く
            _AddString(false, head.FreeSpaceStringLine1, eUseFontKind.STD_NORMAL, m_Form.GetItemOffset(), m_Form.GetWritableWidth(),
                        _GetTextColor(), eStrLocateH.RIGHT, false);

            // Each free-space line takes a full STD_NORMAL row even when its string is null,
            // because _AddString advances the cursor either way.
            _AddString(false, head.FreeSpaceStringLine2, eUseFontKind.STD_NORMAL, m_Form.GetItemOffset(), m_Form.GetWritableWidth(),
                        _GetTextColor(), eStrLocateH.RIGHT, false);

            _AddString(false, head.FreeSpaceStringLine3, eUseFontKind.STD_NORMAL, m_Form.GetItemOffset(), m_Form.GetWritableWidth(),
                        _GetTextColor(), eStrLocateH.RIGHT, false);

            //  仕切りバーを引く
            _AddSectionBar();

        }

        //  インプットメディアのデータを追加する
        protected void _AddInputSection(PriceSheetCmnDataDef.T_MediaInputInfo MediaInp)
        {
            //  INPUT
            _AddString(false, CMessageMan.getMessage(7175), eUseFontKind.STD_NORMAL, m_Form.GetItemOffset(), m_Form.GetWritableWidth(),
                        _GetTextColor(), eStrLocateH.LEFT, false);

            // A one-pixel group bar under the heading. Its height of 1 also moves the cursor down
            // one pixel.
            _AddRect(false, m_Form.GetItemOffset(), m_Form.GetWritableWidth(), 1, _GetGrpBarColor());


            // The input charge is always a single unit, so the unit price and the line amount both
            // come from MediaInp.Price with quantity 1.
            string UnitPriceStr = m_PriceCalc.ConvertStringPrice(MediaInp.Price);
            string PriceStr = m_PriceCalc.ConvertStringPrice(m_PriceCalc.AddPrice(MediaInp.Price, 1));


            string ItemStr = string.Empty;

            // MediaKind 0 selects one message as the item label, and any other value selects the
            // other.
            if (MediaInp.MediaKind == 0)
            {   // インプットメディアが挿入されていない場合
                ItemStr = CMessageMan.getMessage(2196);
            }
            else
            {
                ItemStr = CMessageMan.getMessage(3100);
            }

            // Prints the item, unit price, "x", quantity 1 and amount on one row.
            _AddStringSubItem(ItemStr, UnitPriceStr, 1, PriceStr);

            // A SMALL gap separates this section from the next.
            _AddBlank(m_Form.GetHeightPix(PriceSheetSecForm.eHeightKind.SMALL));
        }

        //  プリント課金を追加する
        protected void _AddPrintSection(PriceSheetCmnDataDef.T_PrintOutputInfo PrintOutInfo)
        {
            // With no print rows and no index rows the section is skipped: nothing is drawn and
            // the cursor stays where it is.
            if (PrintOutInfo.PrintInfo.Count == 0 && PrintOutInfo.IndexOutputInfo.Count == 0)
            {
                CCommonLog.outimageCreateLog.LogToMemory(
                    (int)eLogLevel.Level3,
                    string.Format("PriceSheetSecBase::_AddPrintSection() 印字する内容がないので何もしない"));
                return;
            }
            string StrKind = string.Empty;
            // A PrintKind at or beyond the table length leaves StrKind empty. The heading row is
            // still drawn and still advances the cursor.
            if(m_PrintKindStrTbl.Length > PrintOutInfo.PrintKind)
            {
                StrKind = m_PrintKindStrTbl[PrintOutInfo.PrintKind];
            }
            _AddString(false, StrKind, eUseFontKind.STD_NORMAL, m_Form.GetItemOffset(), m_Form.GetWritableWidth(), 
                        _GetTextColor(),eStrLocateH.LEFT,false);

            _AddRect(false, m_Form.GetItemOffset(), m_Form.GetWritableWidth(), 1, _GetGrpBarColor());

            // One sub-item row per print entry. The line amount is AddPrice(Price, Cnt), and Cnt
            // is printed as the quantity.
            for (int num = 0; num < PrintOutInfo.PrintInfo.Count; num++)
            {
                string UnitPrice = m_PriceCalc.ConvertStringPrice(PrintOutInfo.PrintInfo[num].Price);
                string Price = m_PriceCalc.ConvertStringPrice(m_PriceCalc.AddPrice(PrintOutInfo.PrintInfo[num].Price,
                                                    PrintOutInfo.PrintInfo[num].Cnt));

                // An empty Name falls back to the letter for that entry's Size, for example Size 1
                // prints "P".
                string ItemStr = PrintOutInfo.PrintInfo[num].Name;
                if (ItemStr == string.Empty)
                {
                    ItemStr = m_PrintDefSizeStrTbl[PrintOutInfo.PrintInfo[num].Size];
                }
                _AddStringSubItem(ItemStr,UnitPrice,PrintOutInfo.PrintInfo[num].Cnt,Price);
            }

            // Only the first index entry is printed, however many the list holds.
            if (PrintOutInfo.IndexOutputInfo.Count > 0)
            {
                //  インデックス課金があったら出力する
                string UnitPrice = m_PriceCalc.ConvertStringPrice(PrintOutInfo.IndexOutputInfo[0].Price);
                string Price = m_PriceCalc.ConvertStringPrice(m_PriceCalc.AddPrice(PrintOutInfo.IndexOutputInfo[0].Price,
                                                    PrintOutInfo.IndexOutputInfo[0].IndexCnt));

                _AddStringSubItem(CMessageMan.getMessage(3085),UnitPrice,PrintOutInfo.IndexOutputInfo[0].IndexCnt,Price);
            }

            _AddBlank(m_Form.GetHeightPix(PriceSheetSecForm.eHeightKind.SMALL));
        }

        //  メディアアウトを追加する
        protected void _AddMediaOutSection(PriceSheetCmnDataDef.T_MediaOutputInfo MediaOutInfo)
        {
            // アウトプットメディア
            _AddString(false, MediaOutInfo.ServiceStr, eUseFontKind.STD_NORMAL, m_Form.GetItemOffset(), m_Form.GetWritableWidth(),
                        _GetTextColor(), eStrLocateH.LEFT, false);

            // Same heading-plus-bar layout as the input and print sections.
            _AddRect(false, m_Form.GetItemOffset(), m_Form.GetWritableWidth(), 1, _GetGrpBarColor());

            //  規格代金
            string UnitPriceStr = string.Empty;
            string PriceStr = string.Empty;

            // 規格料
            UnitPriceStr = m_PriceCalc.ConvertStringPrice(MediaOutInfo.StdPrice);
            // The standard charge row always shows quantity 1.
            PriceStr = m_PriceCalc.ConvertStringPrice(m_PriceCalc.AddPrice(MediaOutInfo.StdPrice, 1));

            _AddStringSubItem(CMessageMan.getMessage(3370), UnitPriceStr, 1, PriceStr);

            //  コマ画像料金
            if (0 < MediaOutInfo.ImgCnt)
            {
                // The per-image row appears only when ImgCnt is above zero. Its amount is
                // AddPrice(ImgPrice, ImgCnt).
                UnitPriceStr = m_PriceCalc.ConvertStringPrice(MediaOutInfo.ImgPrice);
                PriceStr = m_PriceCalc.ConvertStringPrice(m_PriceCalc.AddPrice(MediaOutInfo.ImgPrice, MediaOutInfo.ImgCnt));

                _AddStringSubItem(CMessageMan.getMessage(3372), UnitPriceStr, MediaOutInfo.ImgCnt, PriceStr);
            }

            //  メディア代金料金
            UnitPriceStr = m_PriceCalc.ConvertStringPrice(MediaOutInfo.MediaPrice);
            // The media row is always printed, even when MediaCnt is 0.
            PriceStr = m_PriceCalc.ConvertStringPrice(m_PriceCalc.AddPrice(MediaOutInfo.MediaPrice, MediaOutInfo.MediaCnt));

            _AddStringSubItem(MediaOutInfo.MediaName, UnitPriceStr, MediaOutInfo.MediaCnt, PriceStr);

            // A SMALL gap closes the section.
            _AddBlank(m_Form.GetHeightPix(PriceSheetSecForm.eHeightKind.SMALL));

        }
        //  合計金額以下の枠を追加する
        protected void _AddTotalSection()
        {
            //  仕切りバーを引く
            _AddSectionBar();

            //	課金タイプ
            uint	taxType = m_PriceCalc.GetTaxProcessing();
            // Exclusive tax (0) lists subtotal, tax and total in that order. Other values put the
            // total first.
            if ( taxType == (uint)eTaxProc.OutTax )
            {	//	課金[OutTax]
                _AddTotalOutTaxSection();
            }
            else
            {	//	課金[InTaxOff][InTaxOn]
                // Only value 2 prints the tax line. Value 1 or any unknown nonzero value prints
                // the total alone.
                _AddTotalInTaxSection( taxType == (uint)eTaxProc.InTaxOn );
            }

            //  仕切りバーを引く
            _AddSectionBar();
        }


        //	合計金額以下の枠を追加する//	[OutTax]
        protected void _AddTotalOutTaxSection()
        {
            //	SubTotal
            _AddString(	true,
                        CMessageMan.getMessage(41425),
                        eUseFontKind.STD_NORMAL,
                        m_Form.GetItemOffset(),
                        m_Form.GetUnitPriceWidth(),
                        _GetTextColor(),
                        eStrLocateH.LEFT,
                        false	);
            //  合計金額
            string	Price = m_PriceCalc.ConvertStringPrice( m_PriceCalc.GetSubTotalPrice() );
            // The "SubTotal" label was drawn with NoReturn true, so this price shares its row,
            // right-aligned in the price column, and this call advances the cursor by the
            // NUM_NORMAL height.
            _AddString(	false,
                        Price,
                        eUseFontKind.NUM_NORMAL,
                        m_Form.GetPriceOffset(),
                        m_Form.GetPriceWidth(),
                        _GetTextColor(),
                        eStrLocateH.RIGHT,
                        false	);

            //	TAX
            _AddTaxLine( false );

            //  合計
            _AddTotalLine();

		}

		//	合計金額以下の枠を追加する//	[InTaxOff][InTaxOn]
        protected void	_AddTotalInTaxSection( bool TaxPrint )
        {
			//	合計
			_AddTotalLine();

			//	税
			if ( TaxPrint )
            {
                // With inclusive tax the tax amount follows the total and is wrapped in
                // parentheses.
                _AddTaxLine(true);
            }

		}

		//	Total１行追加
        protected	void	_AddTotalLine()
        {
            //	Total
            _AddString(	true,
                        CMessageMan.getMessage(3838),
                        eUseFontKind.STD_BIGGER,
                        m_Form.GetItemOffset(),
                        m_Form.GetUnitPriceWidth(),
                        _GetTextColor(),
                        eStrLocateH.LEFT,
                        true	);
            //  合計金額
            string	Price = m_PriceCalc.ConvertStringPrice( m_PriceCalc.GetTotalPrice() );
            // The amount goes in the wider total-price column in the biggest numeric font. Only
            // this call advances the cursor, by the NUM_BIGGER height.
            _AddString(	false,
                        Price,
                        eUseFontKind.NUM_BIGGER,
                        m_Form.GetTotalPriceOffset(),
                        m_Form.GetTotalPriceWidth(),
                        _GetTextColor(),
                        eStrLocateH.RIGHT,
                        true	);
        }

    	//	TAX１行追加
        protected	void	_AddTaxLine( bool Parenthesis )
        {
            //	TAX
            _AddString(	true,
                        "TAX",
                        eUseFontKind.STD_NORMAL,
                        m_Form.GetItemOffset(),
                        m_Form.GetUnitPriceWidth(),
                        _GetTextColor(),
                        eStrLocateH.LEFT,
                        false	);
            // The rate is printed with three decimals, for example 8 becomes "8.000%". Its decimal
            // mark follows the current culture.
            _AddString(	true,
                        m_PriceCalc.GetTxRate().ToString("f3")+"%",
                        eUseFontKind.STD_NORMAL,
                        m_Form.GetUnitPriceOffset(),
                        m_Form.GetUnitPriceWidth(),
                        _GetTextColor(),
                        eStrLocateH.RIGHT,
                        false	);
            //  合計金額
            string	Price = m_PriceCalc.ConvertStringPrice( m_PriceCalc.GetTaxPrice() );
            // For inclusive tax the amount is bracketed, for example "80" becomes "(80)".
            if( Parenthesis )
            {
                Price = Price.Insert( 0, "(" );
                Price += ")";
            }
            // The label, rate and amount share one row. Only this last call moves the cursor, by
            // one STD_NORMAL height.
            _AddString(	false,
                        Price,
                        eUseFontKind.STD_NORMAL,
                        m_Form.GetTotalPriceOffset(),
                        m_Form.GetTotalPriceWidth(),
                        _GetTextColor(),
                        eStrLocateH.RIGHT,
                        false	);
		}

        //  日付を追加する
        protected void _AddDateSection(eCalType CalType)
        {
            // Uses the machine's current local time, not any date from the order data.
            DateTime dt = DateTime.Now;
            string FmtStr = string.Empty;
            string DateStr = string.Empty;

            // Picks the day, month and year order. The year is always four digits.
            switch (CalType)
            {
                case eCalType.ddmmyy:
                    FmtStr = "dd/MM/yyyy";
                    break;
                
                case eCalType.mmddyy:
                    FmtStr = "MM/dd/yyyy";
                    break;

                // Any value not matched above, including a bad cast from SetBaseInfo, gets
                // year-first order.
                default:
                case eCalType.yymmdd:
                    FmtStr = "yyyy/MM/dd";
                    break;
            }
            // In a .NET custom format "/" is the current culture's date separator, so the printed
            // separator can differ from a slash.
            DateStr = dt.ToString(FmtStr);

            _AddString(false, DateStr, eUseFontKind.STD_NORMAL, m_Form.GetItemOffset(),
                    m_Form.GetWritableWidth(), _GetTextColor(), eStrLocateH.RIGHT, false);
        }


        //	内部ワーク消去
        protected void	_AllClearPrintReq()
        {
            // Empties all queued section data so the next sheet starts fresh.
            m_HeadInf.Clear();
            m_OrderInf.Clear();
            m_InpMediaInf.Clear();
            m_PrintInf.Clear();
            m_MediaOutInf.Clear();
            m_MediaCopyInf.Clear();
            // Resets the calculator's running totals. m_AddPtr, m_TmpPathList and the entries
            // already in m_IcsIf are not touched here.
            m_PriceCalc.ResetTotalPrice();
        }

        //  必要なところで使用するメソッド群

        //  必要な項目を入れていって最終的な並びをつくる
        protected void _AddBlank(uint AddPix)
        {
            // Adding vertical space only moves the cursor. Nothing is drawn.
            m_AddPtr += AddPix;
        }

        //  文字列を追加する
        protected void _AddString(bool NoReturn, string str,eUseFontKind kind,uint Offset, uint AreaWidth,
                                    T_COLORREF color, eStrLocateH LocateH, bool Bold)
        {
            // The text box's top-left corner is at the given column offset and the current cursor.
            Point StartPnt = new Point((int)Offset, (int)m_AddPtr);
            // The box height is the font kind's row height from UseFontTbl, so every row of one
            // kind is the same height whatever the text.
            Size AreaSize = new Size((int)AreaWidth, (int)UseFontTbl[(uint)kind].HeightPix);


            // A null string is logged and skipped, but the cursor still advances below, so the row
            // stays blank.
            if (str != null)
            {
                m_IcsIf.AddDrawText(
                    _SetDrawText(str, kind, LocateH, Bold, color, StartPnt, AreaSize)
                    );
            }
            else
            {
                CCommonLog.outimageCreateLog.LogToMemory(
                    (int)eLogLevel.Level3,
                    "PriceSheetSecOrder::_AddString() 文字列がNULLなので印字しない!");
            }
            // NoReturn true leaves the cursor in place so the next call draws on the same row. The
            // last call in a row passes false to move down by this font's height.
            if (!NoReturn)
            {
                m_AddPtr += UseFontTbl[(uint)kind].HeightPix;
            }
        }

        //  矩形を追加する
        protected void _AddRect(Point StartPnt, uint Width, uint Height, T_COLORREF color)
        {
            // A rectangle at an absolute point. This overload never moves the cursor.
            DrawFrame drawFrame = new DrawFrame();
            drawFrame.m_FPosition.m_FX = StartPnt.X;
            drawFrame.m_FPosition.m_FY = StartPnt.Y;
            drawFrame.m_FSize.m_FWidth = (int)Width;
            drawFrame.m_FSize.m_FHeight = (int)Height;
            drawFrame.m_VFillColor.Add(new ColorInfo());

            // The frame color and the single fill color both get the same RGB.
            drawFrame.m_FFrameColor.m_FRGBColor.m_FR = drawFrame.m_VFillColor[0].m_FRGBColor.m_FR = color.R;
            drawFrame.m_FFrameColor.m_FRGBColor.m_FG = drawFrame.m_VFillColor[0].m_FRGBColor.m_FG = color.G;
            drawFrame.m_FFrameColor.m_FRGBColor.m_FB = drawFrame.m_VFillColor[0].m_FRGBColor.m_FB = color.B;

            // The frame thickness is set to 0.
            drawFrame.m_FFrameThick = 0;

            // Queued only. Nothing is drawn until _Composite.
            m_IcsIf.AddDrawFrame(drawFrame);
        }

        /// <summary>
        /// Draws at the current cursor. Unless NoReturn is set, it moves the cursor down by the
        /// rectangle's height.
        /// </summary>
        protected void _AddRect(bool NoReturn, uint Offset, uint Width, uint Height, T_COLORREF color)
        {
            // The top-left corner is at the column offset and the current y.
            Point StartPnt = new Point((int)Offset, (int)m_AddPtr);

            _AddRect(StartPnt, Width, Height, color);

            //  戻りなしフラグが立っていない場合は、それなりに行を上げる
            if (!NoReturn)
            {
                // A 1-pixel bar moves the cursor down 1. A section bar moves it down by its
                // SMALLER height.
                m_AddPtr += Height;
            }
        }

        //  画像を追加する
        protected void _AddCompImage(string ImgPath, uint Offset)
        {
            // Places the image's top-left at the offset and the current cursor. The cursor does
            // not move, so callers must add the image height themselves.
            Point PutInPnt = new Point((int)Offset, (int)m_AddPtr);

            _AddCompImage(ImgPath, PutInPnt);
        }

        /// <summary>
        /// The image path is queued as given. The file must still exist when _Composite runs, which
        /// matters for temporary files that _Composite deletes afterwards.
        /// </summary>
        protected void _AddCompImage(string ImgPath, Point PutInPnt)
        {
            ZENROTIX.Controller.Common.XMLACC.CompositeImage CompInf = new ZENROTIX.Controller.Common.XMLACC.CompositeImage();

            CompInf.m_FImageFilePath = ImgPath;
            CompInf.m_FStart.m_FX = PutInPnt.X;
            CompInf.m_FStart.m_FY = PutInPnt.Y;

            // Queued only. Composited later with the other entries.
            m_IcsIf.AddCompImage(CompInf);
        }

        //  文字列を三つ追加するSub項目をまるめる
        protected void _AddStringSubItem(string ItemStr, string UnitPriceStr, uint Quantity, string PriceStr)
        {
            // Item rows are always drawn in black, whatever _GetTextColor returns.
            T_COLORREF TextColor;
            TextColor.R = TextColor.G = TextColor.B = 0;

            // The first four columns use NoReturn true, so item, unit price, "x" and quantity
            // share one row.
            _AddString(true, ItemStr, eUseFontKind.STD_NORMAL, m_Form.GetSubItemOffset(), m_Form.GetSubItemWidth(),
                        TextColor, eStrLocateH.LEFT, false);
            _AddString(true, UnitPriceStr, eUseFontKind.NUM_NORMAL, m_Form.GetUnitPriceOffset(), m_Form.GetUnitPriceWidth(),
                        TextColor, eStrLocateH.RIGHT, false);
            _AddString(true, "x", eUseFontKind.NUM_NORMAL, m_Form.GetByMarkOffset(), m_Form.GetByMarkWidth(),
                        TextColor, eStrLocateH.RIGHT, false);
            _AddString(true, Quantity.ToString(), eUseFontKind.NUM_NORMAL, m_Form.GetQuantityOffset(), m_Form.GetQuantityWidth(),
                        TextColor, eStrLocateH.RIGHT, false);
            // The price column ends the row and moves the cursor by one NUM_NORMAL height.
            _AddString(false, PriceStr, eUseFontKind.NUM_NORMAL, m_Form.GetPriceOffset(), m_Form.GetPriceWidth(),
                        TextColor, eStrLocateH.RIGHT, false);
        }

        //  セクションを区切るバーを追加する
        protected void _AddSectionBar()
        {
            // A bar uses three SMALLER heights in total: a gap, the bar itself, then another gap.
            _AddBlank(m_Form.GetHeightPix(PriceSheetSecForm.eHeightKind.SMALLER));

            // The bar spans the full writable width, starting at the item offset.
            _AddRect(false, m_Form.GetItemOffset(), m_Form.GetWritableWidth(),
                      m_Form.GetHeightPix(PriceSheetSecForm.eHeightKind.SMALLER), _GetSecBarColor());

            _AddBlank(m_Form.GetHeightPix(PriceSheetSecForm.eHeightKind.SMALLER));
        }

        //  描画を合成する
        protected bool _Composite(string OutPath)
        {
            // Every field of this struct local is assigned before the call.
            IcsCompIf.T_COMPINFO_BASE_NOTEXIST Info;

            Info.BaseSizeW = m_Form.GetBaseW();
            Info.BaseSizeH = m_Form.GetBaseH();
            // The sheet is composed on an opaque white canvas of the form's base size.
            Info.BackColorR = Info.BackColorG = Info.BackColorB = 255;
            Info.CreatedImagePath = OutPath;

            // Renders all queued text, frames and images into the image at OutPath.
            bool rtn = m_IcsIf.Composite(Info);

            // Temporary files are deleted whether or not composition succeeded, and the list is
            // then cleared.
            _DeleteTmpFile();
            if (!rtn)
            {
                CCommonLog.outimageCreateLog.LogToMemory((int)eLogLevel.Level0, "PriceSheetSecOrder::Make() 画像合成失敗");
            }

            return rtn;
        }

        //  仕切りバーの色を取得する
        protected T_COLORREF _GetSecBarColor()
        {
            // Section bars are mid grey, 128 on every channel.
            T_COLORREF rtn;
            rtn.R = rtn.G = rtn.B = 128;

            return rtn;
        }

        //  グループバーの色を取得する
        protected T_COLORREF _GetGrpBarColor()
        {
            // Group bars use the same grey as section bars, but the two come from separate
            // methods.
            T_COLORREF rtn;
            rtn.R = rtn.G = rtn.B = 128;

            return rtn;
        }

        //  文字色を取得する
        protected T_COLORREF _GetTextColor()
        {
            // General text is black.
            T_COLORREF rtn;
            rtn.R = rtn.G = rtn.B = 0;

            return rtn;
        }
        //	プライスエキスプレス専用フォント色取得
        protected	T_COLORREF	_GetPriExpTextColor()
        {
            // R 255, G 5, B 5.
            T_COLORREF rtn;
            rtn.R = 255;
            rtn.G = rtn.B = 5;
            return rtn;
        }
        //	プライススロー専用フォント色取得
        protected T_COLORREF _GetPriSlowTextColor()
        {
            // R 0, G 123, B 30.
            T_COLORREF rtn;
            rtn.R = 0;
            rtn.G = 123;
            rtn.B = 30;
            return rtn;
        }

        //  DrawTextを取得する
        protected DrawText _SetDrawText(string PrintStr, eUseFontKind FontKind, eStrLocateH LocateH,
                                bool Bold, T_COLORREF TextColor, Point StartPnt, Size AreaSize)
        {
            // Builds one DrawText entry with a single font. The text is fitted to the box width
            // first, so text wider than the box is cut rather than drawn past it.
            DrawText DrawText = new DrawText();
            T_COLORREF BackColor;
            BackColor.R = BackColor.G = BackColor.B = 255;

           // Trailing characters are removed until the measured width at the form's resolution
           // fits within AreaSize.Width.
           PrintStr = _CutStrPrintEnable(PrintStr, UseFontTbl[(int)FontKind].face, UseFontTbl[(int)FontKind].Pnt, AreaSize.Width,m_Form.GetResol());

            DrawText.m_FString = PrintStr;
            DrawText.m_VFont.Add(new FontInfo());
            // The font height is the negated pixel height of the font's point size at the form's
            // resolution (see _GetFontHeight).
            DrawText.m_VFont[0].m_FHeight = _GetFontHeight(UseFontTbl[(int)FontKind].Pnt, m_Form.GetResol());
            DrawText.m_VFont[0].m_FWidth = 0;
            DrawText.m_VFont[0].m_FEscapement = 0;
            DrawText.m_VFont[0].m_FOrientation = 0;
            // Weight is 700 when bold and 400 otherwise.
            DrawText.m_VFont[0].m_FWeight = Bold ? 700 : 400;
            DrawText.m_VFont[0].m_FItalic = 0;
            DrawText.m_VFont[0].m_FUnderline = 0;
            DrawText.m_VFont[0].m_FStrikeOut = 0;
            // The character set is parsed from message text. int.Parse throws if that text is not
            // an integer.
            DrawText.m_VFont[0].m_FCharSet = (uint)(int.Parse(CMessageMan.getMessage(3018)));
            DrawText.m_VFont[0].m_FOutPrecision = 0;
            DrawText.m_VFont[0].m_FClipPrecision = 0;
            DrawText.m_VFont[0].m_FQuality = 0;
            DrawText.m_VFont[0].m_FPitchAndFamily = 0;
            DrawText.m_VFont[0].m_FFaceName = UseFontTbl[(int)FontKind].face;
            DrawText.m_VFont[0].m_FDrawMode = 0;

            DrawText.m_FPosition.m_FX = StartPnt.X;
            DrawText.m_FPosition.m_FY = StartPnt.Y;

            DrawText.m_FSize.m_FWidth = AreaSize.Width;
            DrawText.m_FSize.m_FHeight = AreaSize.Height;

            DrawText.m_FLocateH = (int)LocateH;
            // Vertical placement 1, which the trailing note marks as top.
            DrawText.m_FLocateV = 1;    //  上
            DrawText.m_FCharMargin = 0;
            DrawText.m_FLineMargin = 0;

            DrawText.m_FTextColor.m_FRGBColor.m_FR = TextColor.R;
            DrawText.m_FTextColor.m_FRGBColor.m_FG = TextColor.G;
            DrawText.m_FTextColor.m_FRGBColor.m_FB = TextColor.B;

            DrawText.m_FTextGradation.m_FType = 0;
            DrawText.m_FTextGradation.m_FColor1.m_FRGBColor.m_FR = TextColor.R;
            DrawText.m_FTextGradation.m_FColor1.m_FRGBColor.m_FG = TextColor.B;
            DrawText.m_FTextGradation.m_FColor1.m_FRGBColor.m_FB = TextColor.B;
            DrawText.m_FTextGradation.m_FColor2.m_FRGBColor.m_FR = TextColor.R;
            DrawText.m_FTextGradation.m_FColor2.m_FRGBColor.m_FG = TextColor.G;
            DrawText.m_FTextGradation.m_FColor2.m_FRGBColor.m_FB = TextColor.B;

            DrawText.m_FBackColor.m_FRGBColor.m_FR = BackColor.R;
            DrawText.m_FBackColor.m_FRGBColor.m_FG = BackColor.G;
            DrawText.m_FBackColor.m_FRGBColor.m_FB = BackColor.B;

            DrawText.m_FBackGradation.m_FColor1.m_FRGBColor.m_FR = BackColor.R;
            DrawText.m_FBackGradation.m_FColor1.m_FRGBColor.m_FG = BackColor.G;
            DrawText.m_FBackGradation.m_FColor1.m_FRGBColor.m_FB = BackColor.B;

            DrawText.m_FBackGradation.m_FColor2.m_FRGBColor.m_FR = BackColor.R;
            DrawText.m_FBackGradation.m_FColor2.m_FRGBColor.m_FG = BackColor.G;
            DrawText.m_FBackGradation.m_FColor2.m_FRGBColor.m_FB = BackColor.B;

            // The white background is passed with transparency 255.
            DrawText.m_FBackTransparency = 255;

            DrawText.m_FOutLineColor.m_FRGBColor.m_FR = TextColor.R;
            DrawText.m_FOutLineColor.m_FRGBColor.m_FG = TextColor.G;
            DrawText.m_FOutLineColor.m_FRGBColor.m_FB = TextColor.B;

            DrawText.m_FOutLineThick = 0;

            DrawText.m_FAntialiasing = 1;

            // The source canvas size matches the base size given to _Composite.
            DrawText.m_FSrcCanvasSize.m_FWidth = (int)m_Form.GetBaseW();
            DrawText.m_FSrcCanvasSize.m_FHeight = (int)m_Form.GetBaseH();

            return DrawText;
        }

        //  高さからフォントの高さを得る
        protected int _GetFontHeight(uint fPoint, double Resol)
        {
            // Converts points to pixels and negates. For example, 10 points at 300 dpi is 10 /
            // 72.0 * 300 = 41.67, which truncates to 41 and returns -41.
            return -(int)(fPoint / 72.0 * Resol);
        }

        //  使用するフォントをセットする
        protected void _SetUseFont()
        {
            // 標準フォント情報
            UseFontTbl[(uint)eUseFontKind.STD_NORMAL].face = m_STD_FONT;
            // Each STD kind and its matching NUM kind share a row height, taken from the form's
            // NORMAL, BIG or BIGGER size.
            UseFontTbl[(uint)eUseFontKind.STD_NORMAL].HeightPix = m_Form.GetHeightPix(PriceSheetSecForm.eHeightKind.NORMAL);

            UseFontTbl[(uint)eUseFontKind.STD_BIG].face = m_STD_FONT;
            UseFontTbl[(uint)eUseFontKind.STD_BIG].HeightPix = m_Form.GetHeightPix(PriceSheetSecForm.eHeightKind.BIG);

            UseFontTbl[(uint)eUseFontKind.STD_BIGGER].face = m_STD_FONT;
            UseFontTbl[(uint)eUseFontKind.STD_BIGGER].HeightPix = m_Form.GetHeightPix(PriceSheetSecForm.eHeightKind.BIGGER);

            // 数値フォント情報
            UseFontTbl[(uint)eUseFontKind.NUM_NORMAL].face = m_NUM_FONT;
            UseFontTbl[(uint)eUseFontKind.NUM_NORMAL].HeightPix = m_Form.GetHeightPix(PriceSheetSecForm.eHeightKind.NORMAL);

            UseFontTbl[(uint)eUseFontKind.NUM_BIG].face = m_NUM_FONT;
            UseFontTbl[(uint)eUseFontKind.NUM_BIG].HeightPix = m_Form.GetHeightPix(PriceSheetSecForm.eHeightKind.BIG);

            UseFontTbl[(uint)eUseFontKind.NUM_BIGGER].face = m_NUM_FONT;
            UseFontTbl[(uint)eUseFontKind.NUM_BIGGER].HeightPix = m_Form.GetHeightPix(PriceSheetSecForm.eHeightKind.BIGGER);


            // Point sizes are worked out only after every face and HeightPix is set, because each
            // one depends on both.
            for (uint num = 0; num < (uint)eUseFontKind.COUNT; num++)
            {
                // _GetFontPoint draws on a new bitmap for every kind, six measurements in all.
                UseFontTbl[num].Pnt = _GetFontPoint(UseFontTbl[num].HeightPix, UseFontTbl[num].face);
            }
        }

        // 			高さからフォントのポイント数を求める
        protected uint _GetFontPoint(uint HeightPix, string Face)
        {
            // Measures at a fixed 20 points and scales linearly to the wanted pixel height.
            uint FontPoint = 20;
            SizeF pt=new SizeF();
            Bitmap TmpBitmap = new Bitmap(10, 10);
            uint FontSize = 1;

            float Resol = (float)m_Form.GetResol();
            TmpBitmap.SetResolution(Resol, Resol);

            Graphics GraphicsObj = Graphics.FromImage(TmpBitmap);
            Font FontObj = new Font(Face, FontPoint);

            pt = GraphicsObj.MeasureString(m_CHECK_FONT_STR, FontObj);
            // For example, with HeightPix 40 and a measured height of 80, the result is 20 * 40 /
            // 80 = 10. The cast truncates, so 10.9 becomes 10.
            FontSize = (uint)((double)FontPoint * HeightPix / pt.Height);

            // The bitmap and the Graphics are disposed here.
            TmpBitmap.Dispose();
            GraphicsObj.Dispose();

            return FontSize;
        }

        //	セクションマーク付きの文字列を返す
        protected string _ConvertSecMark(uint target, uint GroupingSymbol)
        {
            string rtn = string.Empty;
            string MarkStr = string.Empty;

            // GroupingSymbol 0 groups with ",", and any other value groups with ".".
            if (GroupingSymbol == 0)
            {   //  セパレーター
                MarkStr = ",";
            }
            else
            {
                MarkStr = ".";
            }


            // Splits the value into groups of three digits from the right, prepending each group
            // and its mark.
            uint OutValue = target;
            uint Remainer;
            do
            {
                Remainer = OutValue % 1000;
                OutValue /= 1000;
                if (OutValue != 0)
                {
                    // Inner groups are padded to three digits, so 1005 becomes "1,005". 1234567
                    // yields ",567", then ",234,567", then "1,234,567".
                    rtn = rtn.Insert(0, Remainer.ToString("d3"));
                    rtn = rtn.Insert(0, MarkStr);
                }
                else
                {
                    // The leading group is not padded. A target of 0 gives "0", because the loop
                    // runs once.
                    rtn = rtn.Insert(0, Remainer.ToString("d"));
                }
            } while (OutValue != 0);

            return rtn;

        }


        //  テンポラリファイルを作成する
        protected string _CreateTmpFilePath(string ExStr)
        {
            string TmpFileName = string.Empty;

            do
            {
                // The path is the parent of the startup folder, then Tmp, then a random name and
                // ExStr. Names are drawn again while a file of that name exists.
                TmpFileName = string.Format("{0}\\..\\Tmp\\{1}{2}", Application.StartupPath, Path.GetRandomFileName(), ExStr);
            }
            while (File.Exists(TmpFileName));   // 同名ファイルが存在しないことを確認

            // Only a path is returned. No file is created, and the path is not added to
            // m_TmpPathList.
            return TmpFileName;
        }

        //  作成されたテンポラリファイルを削除する
        protected void _DeleteTmpFile()
        {
            // Deletes each registered file that still exists.
            for (int i = 0; i < m_TmpPathList.Count; i++)
            {
                if (File.Exists(m_TmpPathList[i]))
                {
                    // A failed delete is logged with the file name and error, and the loop goes on
                    // to the next file.
                    try
                    {
                        File.Delete(m_TmpPathList[i]);
                    }
                    catch (Exception e)
                    {
                        CCommonLog.outimageCreateLog.LogToMemory((int)eLogLevel.Level3, "PriceSheetIf::_DeleteTmpImgFile() テンポラリファイル削除で例外発生　ファイル名:" + m_TmpPathList[i]);
                        CCommonLog.outimageCreateLog.LogToMemory((int)eLogLevel.Level3, "ErrorMsg:" + e.Message + " : " + e.GetType());
                    }
                }
            }

            // The list is emptied even if some deletes failed, so those files are not retried.
            m_TmpPathList.Clear();
        }

        //  印字可能な文字列になるように丸める(なるべく変更するな)
        protected string _CutStrPrintEnable(string str, string FontFace, uint fPoint, int BaseSize, double Reso)
        {
            // Measures the string and removes its last character until it fits, so the result is
            // always a prefix of str.
            string rtn = str;
            bool IsCut = false;
            // An empty string ends the loop, so text that cannot fit even one character becomes
            // "".
            while (rtn.Length > 0)
            {
                if (_GetStrSize(rtn, FontFace, fPoint, Reso).Width <= BaseSize)
                {
                    break;
                }
                // One character is removed per pass, with a fresh measurement each time, so a long
                // overflow costs one measurement per removed character.
                rtn = rtn.Remove(rtn.Length - 1);
                IsCut = true;
            }

            // Any cut is logged together with the original and the shortened string.
            if (IsCut)
            {
                CCommonLog.outimageCreateLog.LogToMemory((int)eLogLevel.Level3, "PriceSheetIf::_CutStrPrintEnable() 文字列丸め発生");
                CCommonLog.outimageCreateLog.LogToMemory((int)eLogLevel.Level3, "元文字列:" + str + ", 丸め後文字列:" + rtn);
            }

            return rtn;
        }

        /// <summary>
        /// Measures str in the given face and point size on a 10×10 bitmap set to Reso dpi, so the
        /// size reflects that resolution.
        /// </summary>
        protected SizeF _GetStrSize(string str, string FontFace, uint fontP, double Reso)
        {
            SizeF rtn = new SizeF();

            // A new bitmap, Graphics and Font are made on every call and disposed before
            // returning.
            Bitmap bmp = new Bitmap(10, 10);
            bmp.SetResolution((float)Reso, (float)Reso);
            Graphics g = Graphics.FromImage(bmp);
            Font f = new Font(FontFace, fontP);

            // Only the Width of the result is used by _CutStrPrintEnable.
            rtn = g.MeasureString(str, f);

            bmp.Dispose();
            g.Dispose();
            f.Dispose();

            return rtn;
        }

        //	計算用料金情報更新
        protected void	_SetCalcPriceInfo()
        {
            // Stores the calculator's current tax amount together with m_TaxOp1. Values read
            // through GetCalcPriceInfo are as of the last call to this method.
            this.m_CalcPriceInfo.tax = m_PriceCalc.GetTaxPrice();
            this.m_CalcPriceInfo.taxwithoutMOut = m_TaxOp1;
        }

        #endregion
    }
}
