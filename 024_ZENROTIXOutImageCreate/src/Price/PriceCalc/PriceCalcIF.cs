/*
 * Adds line prices to a running total and derives the tax-added total, the tax amount and display
 * strings, using the settings given to InitialSetting. InitialSetting should be called before any
 * total or tax is read, AddPrice accumulates, and ResetTotalPrice starts a new total. The tax rate
 * is stored in thousandths of a percent, so 8000 means 8%. CalcPrice computes a line price without
 * touching the total.
 */
using System;

namespace ZENROTIX.OutImageCreate.Price.PriceCalc
{
	public class PriceCalcIf
	{
		protected const uint m_PRICEMAX = 0;

		public struct T_PRICECALC_SETTING
		{
			/// <summary>
			/// Thousandths of a percent: 8000 means 8%, or 0.08 after _CalcRate.
			/// </summary>
			public uint TaxRate;                //!< 消費税率
			public uint Fractions;              //!< 端数処理
			public uint DecimalPointPosition;   //!< 小数点位置
			public uint GroupingSymbol;         //!< 区切り文字
			/// <summary>
			/// Zero means tax is added on top of the total; nonzero means the total already
			/// includes tax.
			/// </summary>
			public uint TaxProccessing;         //!< 消費税加算処理
		}

		protected enum eFractionType : int
		{
			ROUND_DOWN = 0,     //!< 切り捨て
			ROUND_UP = 1,       //!< 切り上げ
			ROUND_OFF = 2,      //!< 四捨五入
		}

		protected enum eGrpSymbol : int
		{
			COMMMA = 0,        //!< 区切り文字："，"
			PERIOD = 1,        //!< 区切り文字："."
		}

		protected enum ePointPosition : int
		{
			POINT_0000 = 0,      //!< 小数位無し
			POINT_000_0 = 1,    //!< 小数位1桁
			POINT_00_00 = 2,    //!< 小数位2桁
		}

		protected uint m_TotalPrice;
		protected T_PRICECALC_SETTING m_Setting;

		/* 料金関係設定のセット */
		public void InitialSetting(T_PRICECALC_SETTING PriceCalcSetting)
		{
			m_Setting = PriceCalcSetting;
		}

		/* 料金計算 */
		public uint AddPrice(uint UnitPrice, uint Quantity)
		{

			// The product is uint arithmetic and wraps on overflow in an unchecked context.
			// _CheckMaxPrice returns its argument unchanged.
			uint Price = _CheckMaxPrice(UnitPrice * Quantity);
			m_TotalPrice += Price;

			m_TotalPrice = _CheckMaxPrice(m_TotalPrice);

			return Price;
		}

		/* 料金計算　★★★　到着日で使用　★★★ */
		public uint CalcPrice(uint UnitPrice, uint Quantity)
		{
			return _CheckMaxPrice(UnitPrice * Quantity);
		}

		/* 小計金額の取得 */
		public uint GetSubTotalPrice()
		{
			return m_TotalPrice;
		}

		/* 合計金額の取得 */
		public uint GetTotalPrice()
		{
			if (m_Setting.TaxProccessing != 0)
			{
				return m_TotalPrice;
			}
			else // 外税
			{
				// For example, a total of 1000 at 8% with round-off gives 1080.
				return _CalcAddTaxPrice(m_TotalPrice);
			}
		}

		/* 消費税額の取得 */
		public uint GetTaxPrice()
		{
			uint Price;

			double Rate = _CalcRate(m_Setting.TaxRate);
			if (m_Setting.TaxProccessing != 0)
			{
				// Extracts the tax already included in the total. For example, 1000 at 8% gives
				// 1000*0.08/1.08 = 74.07, which rounds off to 74.
				Price = _FractionFunc(m_TotalPrice * Rate / (1.0d + Rate));
			}
			else // 外税
			{
				Price = _FractionFunc(m_TotalPrice * Rate);
			}

			return Price;
		}

		/* 消費税率の取得 */
		public double GetTxRate()
		{
			// Returns a percentage, not a fraction: 8000 gives 8.0.
			return m_Setting.TaxRate / 1000.0d;
		}

		/* 屋内外課金単位消費税処理の取得 */
		public uint GetTaxProcessing()
		{
			return m_Setting.TaxProccessing;
		}

		/* 合計金額のクリア */
		public void ResetTotalPrice()
		{
			m_TotalPrice = 0;
		}

		/* 金額の文字列変換 */
		public string ConvertStringPrice(uint Price)
		{
			string ConvertString = string.Empty;
			uint PrtDecimalPos;            		// 表示する小数点以下桁数
			string GrpSymbol = string.Empty;    // グルーピング文字列は用途により変更する
			string DecimalSymbol = string.Empty;

			// Any value other than 0 uses "." for grouping and "," for decimals.
			if (m_Setting.GroupingSymbol == (uint)eGrpSymbol.COMMMA)
			{
				GrpSymbol = ",";
				DecimalSymbol = ".";
			}
			else
			{
				GrpSymbol = ".";
				DecimalSymbol = ",";
			}

			// Unknown values show no decimals.
			switch (m_Setting.DecimalPointPosition)
			{
				case (int)ePointPosition.POINT_00_00:
					PrtDecimalPos = 2;
					break;
				case (int)ePointPosition.POINT_000_0:
					PrtDecimalPos = 1;
					break;
				case (int)ePointPosition.POINT_0000:
				default:
					PrtDecimalPos = 0;
					break;
			}

			// For example, 1234567 with two decimals and comma grouping gives Under 67 and Upper
			// 12345, and the loop builds "12,345", which becomes "12,345.67". A price of 0 still
			// produces "0", because the do loop runs once.
			uint DecimalPosSq = (uint)Math.Pow(10, PrtDecimalPos);

			// 表示桁数を超えた部分は切り捨てる
			uint Under = Price % DecimalPosSq;
			uint Upper = (uint)(Price / Math.Pow(10, PrtDecimalPos));

			uint Work = Upper;
			uint Dgt;
			do
			{
				Dgt = Work % 1000;
				Work /= 1000;
				if (Work != 0)
				{
					ConvertString = ConvertString.Insert(0, Dgt.ToString("d3"));
					ConvertString = ConvertString.Insert(0, GrpSymbol);
				}
				else
				{
					ConvertString = ConvertString.Insert(0, Dgt.ToString("d"));
				}
			} while (Work != 0);

			if (PrtDecimalPos != 0)
			{
				String Format = "d" + PrtDecimalPos.ToString();
				// Zero-padded: an Under of 5 with two decimals prints "05".
				ConvertString += DecimalSymbol + Under.ToString(Format);
			}

			return (ConvertString);
		}

		/* 金額制限 */
		protected uint _CheckMaxPrice(uint Price)
		{
			return Price;
		}

		/* 外税計算 */
		protected uint _CalcAddTaxPrice(uint Price)
		{
			double RatePrice = 1.0d + _CalcRate(m_Setting.TaxRate);
			return _FractionFunc(Price * RatePrice);
		}

		/* 端数処理 */
		protected uint _FractionFunc(double dPrice)
		{
			uint fPrice;

			switch (m_Setting.Fractions)
			{
				case (uint)eFractionType.ROUND_DOWN:
					fPrice = (uint)Math.Floor(dPrice);
					break;
				case (uint)eFractionType.ROUND_UP:
					fPrice = (uint)Math.Ceiling(dPrice);
					break;
				case (uint)eFractionType.ROUND_OFF:
				default:
					// Adds 0.5 and truncates, so 74.5 becomes 75. Unknown Fractions values also
					// round off.
					fPrice = (uint)(dPrice + 0.5d);
					break;
			}
			return fPrice;
		}

		/* 消費税convert */
		protected double _CalcRate(uint Data)
		{
			// For example, 8000 becomes 0.08.
			return (Data / 1000.0d) / 100.0d;
		}
	}
}
