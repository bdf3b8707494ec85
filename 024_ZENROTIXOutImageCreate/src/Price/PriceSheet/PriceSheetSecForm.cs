/*
 * Converts a page's pixel size, resolution and side margins into the horizontal layout of a price
 * sheet. SetBaseInfo turns fixed millimetre sizes into pixels at the given resolution and splits
 * the remaining width among the item, unit price, unit mark, quantity and price columns by fixed
 * rates. The offset getters then chain left to right, each column starting where the previous one
 * ends, while other getters return the stored widths and text heights. SetBaseInfo must run first:
 * before it, every offset, width and height getter returns zero. All results are pixel counts from
 * the left edge, including the left offset.
 */
namespace ZENROTIX.OutImageCreate.Price.PriceSheet {
	///領域のオフセット、幅を保持するクラス
	public class PriceSheetSecForm {
		///印刷可能領域（ページ）の幅
		protected uint m_SheetWidth_Pix;
		///印刷LR最大オフセット
		protected uint m_LROffset_Pix;
		///商品名アイテムを右の領域からずらし分
		protected uint m_Main2SubItemOffset_Pix;
		///優先マークと文字列の間隔
		protected uint m_PriorityMark2OrderOffset_Pix;
		///分割印刷時、分割印刷と分割印刷の間隔
		protected uint m_FluralIOrderInterval_Pix;
		//以下は、印刷可能領域から各要素の割合で算出する値
		//商品名アイテムの幅
		protected uint m_ItemHaba_Pix;
		//単価アイテムの幅
		protected uint m_UnitPriceHaba_Pix;
		//単位アイテムの幅
		protected uint m_ByMarkHaba_Pix;
		//数量アイテムの幅
		protected uint m_QuantityHaba_Pix;
		//金額アイテムの幅
		protected uint m_PriceHaba_Pix;
		//優先マークアイテムの幅
		protected uint m_PriorityMarkHaba_Pix;
		//以下はそれぞれフォントから算出した印字に必要な高さ
		//最小の高さ(0.5mm)
		protected uint m_Height_Smaller_Pix;
		//小の高さ(1mm)
		protected uint m_Height_Small_Pix;
		//小の高さ(1.5mm)
		protected uint m_Height_NormalSnmall_Pix;
		//中の高さ(3mm)
		protected uint m_Height_Normal_Pix;
		//大の高さ(3mm)
		protected uint m_Height_Big_Pix;
		//最大の高さ(4.5mm)
		protected uint m_Height_Bigger_Pix;

		//基底イメージからのコピー要素
		//基底の横サイズ
		protected uint m_BaseW_Pix = 0;
		//基底の縦サイズ
		protected uint m_BaseH_Pix = 0;
		//解像度
		protected double m_Resol = 0;

		//各オフセットは↓の値を使用する
		protected uint m_AlloOffset_Top = 0;
		/// <summary>
		/// Set only by SetBaseInfo from offset[0] to offset[3] in top, left, bottom, right order,
		/// with negative inputs stored as zero. Only left and right enter the width and offset
		/// calculations here.
		/// </summary>
		protected uint m_AlloOffset_Left = 0;
		protected uint m_AlloOffset_Bottom = 0;
		protected uint m_AlloOffset_Right = 0;

		/// 印刷LR最大オフセット(単位mm)
		protected readonly double m_LROFFSET_MM = 2.0;
		///商品名アイテムを右の領域からずらし分
		protected readonly double m_MAIN2SUBOTEMOFFSET_MM = 1.0;
		///優先マークと文字列の間隔
		protected readonly double m_PRIORITYMARK2ORDEROFFSET_MM = 0.5;
		///分割印刷時、分割印刷と分割印刷の間隔(単位mm)
		protected readonly double m_FLURALORDERINTERVAL_MM = 1.0;

		//以下は、印刷可能領域を参照して各要素が算出する割合
		protected readonly double m_ITEMHABA_RATE = 0.27;
		/// <summary>
		/// Rates are fractions of the width left after margins. The first four set their columns
		/// directly, while SetBaseInfo gives the price column whatever remains.
		/// </summary>
		protected readonly double m_UNITPRICEHABA_RATE = 0.21;
		protected readonly double m_BYMARKHABA_RATE = 0.14;
		protected readonly double m_QUANTITYHABA_RATE = 0.15;
		protected readonly double m_PRICEHABA_RATE = 0.26;
		
		//優先マークの横幅(単位mm)
		protected readonly double m_PRIORITYMARKHABA_MM = 9.0;

		//以下はそれぞれフォントから算出した印字に必要な高さ

		//最小の高さ(0.5mm)
		protected readonly double m_HEIGHT_SMALLER_MM = 0.5;
		//小の高さ(1mm)
		protected readonly double m_HEIGHT_SMALL_MM = 1.0;
		//小の高さ(1.5mm)
		protected readonly double m_HEIGHT_NORMALSMALL_MM = 1.5;
		//通常の高さ(3mm)
		protected readonly double m_HEIGHT_NORMAL_MM = 3.0;
		//大の高さ(3mm)
		protected readonly double m_HEIGHT_BIG_MM = 3.0;
		//最大の高さ(4.5mm)
		protected readonly double m_HEIGHT_BIGGER_MM = 4.5;

		/// <summary>高さ種別を表す幅識別</summary>
		public enum eHeightKind {
			///<summary>小</summary>
			SMALL = 0,
			///<summary>標準</summary>
			NORMAL,
			///<summary>大</summary>
			BIG,
			///<summary>最小</summary>
			SMALLER,
			///<summary>小</summary>
			NORMALSMALL,
			///<summary>最大</summary>
			BIGGER
		}

		/// <summary>コンストラクタ</summary>
		public PriceSheetSecForm() {
		}

		/// <summary>印刷領域情報の設定</summary>
		/// <remarks>領域のオフセットと高さの算出はここで行う</remarks>
		public void SetBaseInfo(uint BaseW, uint BaseH, double Resol, int[] offset) {
			// Resol is used as dots per inch, since _mmToPix divides millimetres by 25.4.
			m_BaseW_Pix = BaseW;
			m_BaseH_Pix = BaseH;
			m_Resol = Resol;

			// offset must hold at least four entries. Each is clamped at zero before the cast to
			// uint so a negative margin cannot wrap to a huge value.
			m_AlloOffset_Top = (uint)((offset[0] > 0 ? offset[0] : 0));
			m_AlloOffset_Left = (uint)((offset[1] > 0 ? offset[1] : 0));
			m_AlloOffset_Bottom = (uint)((offset[2] > 0 ? offset[2] : 0));
			m_AlloOffset_Right = (uint)((offset[3] > 0 ? offset[3] : 0));

			// At 300 dpi the millimetre constants give an LR offset of 24, a main-to-sub shift of
			// 12, a mark-to-order gap of 6 and a split interval of 12 pixels.
			m_SheetWidth_Pix = m_BaseW_Pix;
			m_LROffset_Pix = _mmToPix(m_LROFFSET_MM, m_Resol);
			m_Main2SubItemOffset_Pix = _mmToPix(m_MAIN2SUBOTEMOFFSET_MM, m_Resol);
			m_PriorityMark2OrderOffset_Pix = _mmToPix(m_PRIORITYMARK2ORDEROFFSET_MM, m_Resol);
			m_FluralIOrderInterval_Pix = _mmToPix(m_FLURALORDERINTERVAL_MM, m_Resol);

			// Width taken by both side margins, both LR offsets and the sub-item shift; the
			// columns share only what is left. BaseW is expected to be at least this sum for the
			// uint subtraction below to give the remaining width.
			uint WritableWidth = this.m_AlloOffset_Left + m_AlloOffset_Right + m_LROffset_Pix * 2 + m_Main2SubItemOffset_Pix;
			uint WritableRestWidth = m_BaseW_Pix - WritableWidth;

			// Example: BaseW 1000, left and right offsets 10, 300 dpi gives 10+10+48+12 = 80, so
			// WritableRestWidth is 920. After truncation the item column is 248, unit price 193,
			// mark 128 and quantity 138 pixels.
			m_ItemHaba_Pix = _CalcPixRate(m_ITEMHABA_RATE, WritableRestWidth);
			m_UnitPriceHaba_Pix = _CalcPixRate(m_UNITPRICEHABA_RATE, WritableRestWidth);
			m_ByMarkHaba_Pix = _CalcPixRate(m_BYMARKHABA_RATE, WritableRestWidth);
			m_QuantityHaba_Pix = _CalcPixRate(m_QUANTITYHABA_RATE, WritableRestWidth);
			// Price takes the remainder, 920 - 707 = 213 in the example, so truncation losses land
			// here. The five columns fill the rest width exactly and end one LR offset plus the
			// right offset short of the base width.
			m_PriceHaba_Pix = WritableRestWidth - (m_ItemHaba_Pix + m_UnitPriceHaba_Pix + m_ByMarkHaba_Pix + m_QuantityHaba_Pix);
			// The priority mark width and all heights are fixed millimetres converted at the same
			// resolution, so they do not change with page width.
			m_PriorityMarkHaba_Pix = _mmToPix(m_PRIORITYMARKHABA_MM, m_Resol);
			m_Height_Smaller_Pix = _mmToPix(m_HEIGHT_SMALLER_MM, m_Resol);
			m_Height_Small_Pix = _mmToPix(m_HEIGHT_SMALL_MM, m_Resol);
			m_Height_NormalSnmall_Pix = _mmToPix(m_HEIGHT_NORMALSMALL_MM, m_Resol);
			m_Height_Normal_Pix = _mmToPix(m_HEIGHT_NORMAL_MM, m_Resol);
			m_Height_Big_Pix = _mmToPix(m_HEIGHT_BIG_MM, m_Resol);
			m_Height_Bigger_Pix = _mmToPix(m_HEIGHT_BIGGER_MM, m_Resol);
		}

		/// <summary>商品名アイテムのオフセットを返す</summary>
		/// <remarks>印刷可能領域の左からのオフセット</remarks>
		public uint GetItemOffset() {
			// Left start of the first column, the left margin plus one LR offset: 34 pixels in the
			// SetBaseInfo example.
			return m_LROffset_Pix + m_AlloOffset_Left;
		}

		/// <summary>サブ商品名アイテムのオフセットを返す</summary>
		/// <remarks>印刷可能領域の左からのオフセット</remarks>
		public uint GetSubItemOffset() {
			// The item column starts one main-to-sub shift right of the item offset. This is the
			// same shift subtracted in SetBaseInfo, which keeps the column chain inside the page.
			return GetItemOffset() + m_Main2SubItemOffset_Pix;
		}

		/// <summary>単価アイテムのオフセットを返す</summary>
		/// <remarks>印刷可能領域の左からのオフセット</remarks>
		public uint GetUnitPriceOffset() {
			// Each column offset adds the width of the column before it, so in the example unit
			// price starts at 34+12+248 = 294.
			return GetSubItemOffset() + m_ItemHaba_Pix;
		}

		/// <summary>単位(税表示)アイテムのオフセットを返す</summary>
		/// <remarks>印刷可能領域の左からのオフセット</remarks>
		public uint GetByMarkOffset() {
			return GetUnitPriceOffset() + m_UnitPriceHaba_Pix;
		}

		/// <summary>数量アイテムのオフセットを返す</summary>
		/// <remarks>印刷可能領域の左からのオフセット</remarks>
		public uint GetQuantityOffset() {
			return GetByMarkOffset() + m_ByMarkHaba_Pix;
		}

		/// <summary>金額アイテムのオフセットを返す</summary>
		/// <remarks>印刷可能領域の左からのオフセット</remarks>
		public uint GetPriceOffset() {
			return GetQuantityOffset() + m_QuantityHaba_Pix;
		}

		/// <summary>金合計アイテムのオフセットを返す</summary>
		/// <remarks>印刷可能領域の左からのオフセット</remarks>
		public uint GetTotalPriceOffset() {
			// The total amount starts at the unit mark column and, with GetTotalPriceWidth, spans
			// the mark, quantity and price columns.
			return GetByMarkOffset();
		}

		/// <summary>優先マークアイテムのオフセットを返す</summary>
		/// <remarks>印刷可能領域の左からのオフセット</remarks>
		public uint GetPriortyMarkOffset() {
			return GetItemOffset();
		}

		/// <summary>オーダー情報アイテムのオフセットを返す</summary>
		/// <remarks>印刷可能領域の左からのオフセット</remarks>
		public uint GetOrderInfoOffset() {
			// Order text sits right of the priority mark, past the mark width plus the
			// mark-to-order gap: 34+106+6 = 146 at 300 dpi in the example.
			return GetItemOffset() + m_PriorityMarkHaba_Pix + m_PriorityMark2OrderOffset_Pix;
		}
		
		/// <summary>印刷可能領域の幅を返す</summary>
		/// <remarks>基底の幅-オフセット*2</remarks>
		public uint GetWritableWidth() {
			// Unlike the column sum, this leaves out the sub-item shift: 1000-48-20 = 932 in the
			// example.
			uint Offset = 2 * m_LROffset_Pix + m_AlloOffset_Left + m_AlloOffset_Right;
			return m_SheetWidth_Pix - Offset;
		}

		/// <summary>商品名アイテムの幅を返す</summary>
		/// <remarks>印刷可能領域から算出した幅</remarks>
		public uint GetSubItemWidth() {
			return m_ItemHaba_Pix;
		}

		/// <summary>単価アイテムの幅を返す</summary>
		/// <remarks>印刷可能領域から算出した幅</remarks>
		public uint GetUnitPriceWidth() {
			return m_UnitPriceHaba_Pix;
		}

		/// <summary>単位(税表示)アイテムの幅を返す</summary>
		/// <remarks>印刷可能領域から算出した幅</remarks>
		public uint GetByMarkWidth() {
			return m_ByMarkHaba_Pix;
		}

		/// <summary>数量アイテムの幅を返す</summary>
		/// <remarks>印刷可能領域から算出した幅</remarks>
		public uint GetQuantityWidth() {
			return m_QuantityHaba_Pix;
		}

		/// <summary>金額アイテムの幅を返す</summary>
		/// <remarks>印刷可能領域から算出した幅</remarks>
		public uint GetPriceWidth() {
			return m_PriceHaba_Pix;
		}

		/// <summary>金合計アイテムの幅を返す</summary>
		/// <remarks>印刷可能領域から算出した幅</remarks>
		public uint GetTotalPriceWidth() {
			return m_PriceHaba_Pix + m_QuantityHaba_Pix + m_ByMarkHaba_Pix;
		}

		/// <summary>優先マークアイテムの幅を返す</summary>
		/// <remarks>印刷可能領域から算出した幅</remarks>
		public uint GetPriortyMarkWidth() {
			return m_PriorityMarkHaba_Pix;
		}
			
		/// <summary>オーダー情報アイテムの幅を返す</summary>
		/// <remarks>印刷可能領域から算出した幅</remarks>
		public uint GetOrderInfoWidth() {
			return GetWritableWidth() / 2;
		}

		/// <summary>1片目のオーダー情報のオフセットを返す</summary>
		public uint GetFlural1stOrderOffset() {
			return GetItemOffset();
		}

		/// <summary>2片目のオーダー情報のオフセットを返す</summary>
		public uint GetFlural2ndOrderOffset() {
			// The split layout is two equal halves separated by the interval. With 932 writable
			// and a 12-pixel interval each half is 460, and the second starts at 34+460+12 = 506.
			return GetFlural1stOrderOffset() + GetFluralOrderWidth() + m_FluralIOrderInterval_Pix;
		}

		/// <summary>片目のオーダー情報の幅を返す</summary>
		public uint GetFluralOrderWidth() {
			// Integer division drops an odd pixel, so the second half may end one pixel before the
			// writable edge.
			return (GetWritableWidth() - m_FluralIOrderInterval_Pix) / 2;
		}

		/// <summary>2片目のオーダー情報との差分幅を返す</summary>
		public uint GetFluralOrderSecOffset() {
			// Middle of the gap between the two halves: 34+460+6 = 500 in the example.
			return GetFlural1stOrderOffset() + GetFluralOrderWidth() + m_FluralIOrderInterval_Pix / 2;
		}

		/// <summary>高さ種別から高さを返す</summary>
		/// <param name="kind">(in):種別</param>
		/// <returns>高さ(ピクセル)</returns>
		public uint GetHeightPix(eHeightKind kind) {
			uint Height = 0;
			// Any kind without its own case, NORMAL included, falls to the default. BIG and NORMAL
			// are both 3 mm, so they give the same pixel height.
			switch (kind) {
				case eHeightKind.SMALLER:
					Height = m_Height_Smaller_Pix;
					break;
				case eHeightKind.SMALL:
					Height = m_Height_Small_Pix;
					break;
				case eHeightKind.NORMALSMALL:
					Height = m_Height_NormalSnmall_Pix;
					break;
				case eHeightKind.BIG:
					Height = m_Height_Big_Pix;
					break;
				case eHeightKind.BIGGER:
					Height = m_Height_Bigger_Pix;
					break;
				default:
					Height = m_Height_Normal_Pix;
					break;
			}
			return Height;
		}

		/// <summary>解像度を返す</summary>
		public double GetResol() {
			return m_Resol;
		}

		/// <summary>基底幅を返す</summary>
		public uint GetBaseW() {
			return m_BaseW_Pix;
		}

		/// <summary>基底高を返す</summary>
		public uint GetBaseH() {
			return m_BaseH_Pix;
		}

		protected uint _mmToPix(double mm, double Resol) {
			// Converts millimetres to pixels at Resol per 25.4 mm, rounding half up by adding 0.5
			// before truncation; 1 mm at 300 dpi gives 11.81 + 0.5, so 12.
			return (uint)(mm / 25.4 * Resol + 0.5);
		}

		protected uint _CalcPixRate(double Rate, uint WholeSize) {
			// Truncates toward zero, unlike _mmToPix, so rate-based widths never round up.
			return (uint)(WholeSize * Rate);
		}
	}
}
