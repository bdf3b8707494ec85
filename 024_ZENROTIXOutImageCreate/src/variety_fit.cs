/*
 * Computes a variable output size for one frame from its scan dimensions, the paper width and the
 * paper's allowed feed-length range. ExecVarietyFitIF gathers the inputs from Print_Info and
 * Paper_Info into a T_VARIETY_FITTING_INFO, picks top/left/bottom/right margins by an estimated
 * feed length, and hands everything to VarietyFit or one of its two subclasses, chosen by
 * nCreateType. The constructors that take fitting info scale every length by 100, with paper
 * widths going through a nominal-width table. GetOutputSize works in those scaled units and
 * divides by 100 with rounding before returning. When Paper_Fitting is 2 or less, or a check
 * fails, the caller gets the unscaled paper size back; VarietyFitIF_LengthLimit12 separately caps
 * an already computed feed at 3048.
 */
using System;
using ZENROTIX.Controller.Common.XMLACC;

namespace ZENROTIX.OutImageCreate
{
    /// <summary>
    /// Base fitter: GetOutputSize is virtual, and subclasses change it through the IsChkOutputSizeY
    /// and _AddSpilOver hooks. Here a short feed is raised to the minimum, a long feed is capped
    /// and the width recomputed, too-small results are rejected, and no spill is added.
    /// </summary>
    public class VarietyFit
    {
        /// <summary>
        /// Paper_Fitting is compared against raw numbers, not these names. Values 0 to 2 leave the
        /// paper size unchanged. 4 fits the long side. Any other value above 2, including 10, takes
        /// the short-side ratio in GetOutputSize.
        /// </summary>
        /// <summary>
        /// ExecVarietyFitIF の nCreateType: 用紙への基本送り量
        /// </summary>
        public enum enumOutputArea : int
        {
            OUTPUT_PAPER = 0,
        }

        /// <summary>
        /// ExecVarietyFitIF の nCreateType: 送り量(高さ方向)の上限指定
        /// </summary>
        public enum TAG_DIRECTION : int
        {
            TAG_DIRECTION_HEIGHT = 2,
        }

        /// <summary>
        /// 画像取込制限 (T_OUTFITTING_INFO.LimitFeedFlg)
        /// </summary>
        public enum enumFlags : int
        {
            OFF = 0,
            ON = 1,
        }

        public enum eMEDIA_FIT : int
        {
            CUT_FITTING = 0,
            OVERALL_FITTING = 1,
            REAL_SIZE_FITTING = 2,
            AUTO_SHORT_SIDE_FITTING = 3,
            AUTO_LONG_SIDE_FITTING = 4,
            MEDIA_OUT_FITTING = 10			// ﾒﾃﾞｨｱｱｳﾄ出力時のﾌｨｯﾃｨﾝｸﾞ
        }

        /// <summary>
        /// Width/height pair; inside the fitters it holds lengths scaled by 100, and in results it
        /// holds plain units.
        /// </summary>
        public struct CSize
        {
            public Int32 cx;
            public Int32 cy;
        }

        public struct T_VARIETY_FITTING_INFO
        {
            /// <summary>
            /// Set by ExecVarietyFitIF with cx as the longer scan side and cy as the shorter,
            /// whatever the scan's orientation.
            /// </summary>
            public CSize Image_Size;        //元画像のサイズ
            public CSize Paper_Size;        //用紙サイズ
            /// <summary>
            /// When above zero, twice this width replaces the SOWidth margins in the size formulas,
            /// and it is subtracted in the minimum-size check.
            /// </summary>
            public Int32 WBWidth;           //PWBのSOサイズ
            /// <summary>
            /// Four entries: ExecVarietyFitIF stores the negated left and right adjustments at 1
            /// and 3 and zero at 0 and 2; only 1 and 3 are read.
            /// </summary>
            public Int32[] WBWidthCal;      //印画面積計算方法
            /// <summary>
            /// Order is top, left, bottom, right from the chosen Allocation_Info; left/right enter
            /// the height formula, top/bottom the width recomputation and spill.
            /// </summary>
            public Int32[] SOWidth;         //余白設定
            public UInt32 Paper_Fitting;    //ﾌｨｯﾃｨﾝｸﾞ情報
            /// <summary>
            /// Zero means the constructor substitutes the paper width before scaling.
            /// </summary>
            public Int32 Virtual_Paper_Size_W;
            /// <summary>
            /// Feed range for the selected resolution; both are multiplied by 100 by the
            /// constructor.
            /// </summary>
            public Int32 LengthMax;
            public Int32 LengthMin;
            // DPI設定
            public Int32 Resolution;
        }

        /// <summary>
        /// Fitting info with lengths scaled by 100. Its arrays are the same array objects the
        /// caller passed, so the in-place scaling also changes the caller's arrays.
        /// </summary>
        protected T_VARIETY_FITTING_INFO m_tVaryFit;
        /// <summary>
        /// Unscaled paper size from the input, returned whenever no variable size is produced.
        /// </summary>
        protected CSize m_OldSize;

        /// <summary>
        /// Returns GetOutputSize's result. OutSize is first set to the paper width and height, so
        /// it still holds them wherever the fitter falls back.
        /// </summary>
        public static bool ExecVarietyFitIF(ZENROTIX.Controller.Common.XMLACC.Print_Info printInfo, ZENROTIX.Controller.Common.XMLACC.Paper_Info paperInfo, out CSize OutSize, int nCreateType)
        {
            T_VARIETY_FITTING_INFO FittingInfo = new T_VARIETY_FITTING_INFO();
            FittingInfo.Paper_Fitting = printInfo.m_FPaper_Fitting;

            ZENROTIX.Controller.Common.XMLACC.Frame_Info srctFrame = Collect.GetFrameInfo(printInfo);
            // Only the first full-scan entry is used. For example, a 2000×3000 scan yields cx 3000
            // and cy 2000.
            if (srctFrame.m_FOriginal_Image_Source.m_VFullScan_Image_Size_W[0] > srctFrame.m_FOriginal_Image_Source.m_VFullScan_Image_Size_H[0])
            {
                FittingInfo.Image_Size.cx = (int)srctFrame.m_FOriginal_Image_Source.m_VFullScan_Image_Size_W[0];
                FittingInfo.Image_Size.cy = (int)srctFrame.m_FOriginal_Image_Source.m_VFullScan_Image_Size_H[0];
            }
            else
            {
                FittingInfo.Image_Size.cx = (int)srctFrame.m_FOriginal_Image_Source.m_VFullScan_Image_Size_H[0];
                FittingInfo.Image_Size.cy = (int)srctFrame.m_FOriginal_Image_Source.m_VFullScan_Image_Size_W[0];
            }

            // Assigning OutSize here gives the out parameter a value on every path.
            FittingInfo.Paper_Size.cx = OutSize.cx = (int)printInfo.m_FPaper_Size_W;
            FittingInfo.Paper_Size.cy = OutSize.cy = (int)printInfo.m_FPaper_Size_H;
            FittingInfo.WBWidth = (int)printInfo.m_VWbHaba[0];

            if (printInfo.m_VVirtual_Paper_Size_W.Count > 0)
            {
                FittingInfo.Virtual_Paper_Size_W = (int)printInfo.m_VVirtual_Paper_Size_W[0];
            }
            else
            {
                FittingInfo.Virtual_Paper_Size_W = 0;
            }

            // The first resolution entry is the default; an entry matching the selected resolution
            // replaces it. If none matches, the first stays.
            FittingInfo.LengthMax = paperInfo.m_VResol_Info[0].m_FLengthMax;
            FittingInfo.LengthMin = paperInfo.m_VResol_Info[0].m_FLengthMin;
            Int32 nResol = paperInfo.m_VSetResolusion[0];
            for (Int32 cnt = 0; cnt < paperInfo.m_VResol_Info.Count; cnt++)
            {
                if (nResol == paperInfo.m_VResol_Info[cnt].m_FResolusion)
                {
                    FittingInfo.LengthMax = paperInfo.m_VResol_Info[cnt].m_FLengthMax;
                    FittingInfo.LengthMin = paperInfo.m_VResol_Info[cnt].m_FLengthMin;
                    break;
                }
            }
            //ﾌｨｯﾃｨﾝｸﾞ時の送り量を求める
            Double fRation = 0;
            Int32 nFeed = 0;
            // A feed estimate is made only for type 0 with fitting 3 or 4. Otherwise nFeed stays
            // 0, which makes _GetVariAllocationInfo use the paper height.
            if (nCreateType == 0)
            {
                if (FittingInfo.Paper_Fitting == 3 || FittingInfo.Paper_Fitting == 4)
                {
                    if (FittingInfo.Paper_Fitting == 3)
                    {
                        fRation = (Double)FittingInfo.Image_Size.cy / (Double)FittingInfo.Image_Size.cx;
                    }
                    else if (FittingInfo.Paper_Fitting == 4)
                    {
                        fRation = (Double)FittingInfo.Image_Size.cx / (Double)FittingInfo.Image_Size.cy;
                    }
                    // Example: image 3000×2000, paper width 1520. Fitting 3 gives 0.6667×1520+0.5
                    // → 1013; fitting 4 gives 1.5×1520 → 2280.
                    nFeed = (Int32)(fRation * FittingInfo.Paper_Size.cx + 0.5);

                    // Clamping keeps the estimate inside the range the allocation bands are looked
                    // up in.
                    if (nFeed > FittingInfo.LengthMax)
                    {
                        nFeed = FittingInfo.LengthMax;
                    }
                    else if (nFeed < FittingInfo.LengthMin)
                    {
                        nFeed = FittingInfo.LengthMin;
                    }
                }
            }

            // The margins depend on which allocation band the estimated feed falls into, so a
            // different feed can change all four margins.
            ZENROTIX.Controller.Common.XMLACC.Allocation_Info AllocationInfo = _GetVariAllocationInfo(printInfo, paperInfo, nFeed);
            FittingInfo.SOWidth = new Int32[] {   AllocationInfo.m_FTop,
                                                  AllocationInfo.m_FLeft,
                                                  AllocationInfo.m_FBottom,
                                                  AllocationInfo.m_FRight};

            // Negating here means _GetOutputSizeX, which subtracts the sum, widens the output by
            // the two adjustments.
            FittingInfo.WBWidthCal = new Int32[] { 0,
                                                   -(Int32)paperInfo.m_FWBAdjustLeft,
                                                   0,
                                                   -(Int32)paperInfo.m_FWBAdjustRight};

            FittingInfo.Resolution = paperInfo.m_VSetResolusion[0];

            VarietyFit vf;
            // 0 and unknown values use the base fitter, 1 the font variant with spill, and 2 the
            // strict range variant.
            switch (nCreateType)
            {
                case 0:
                    //  基本送り量リング
                    vf = new VarietyFit(FittingInfo);
                    break;
                case 1:
                    //  フォント用送り量
                    vf = new VarietyFitFont(FittingInfo);
                    break;
                case 2:
                    //  送り量上限指定ｸﾞﾙｰﾌﾟ
                    //  印画サイズのみは、印画サイズの上限値
                    //  印画サイズ＋上下左右余白は、印画サイズの上限値＋上下左右余白
                    vf = new VarietyLimitSize(FittingInfo);
                    break;
                default:
                    vf = new VarietyFit(FittingInfo);
                    break;
            }

            bool bCalOutSize = false;
            if (vf.GetOutputSize(ref OutSize))
            {
                bCalOutSize = true;
            }
            // The local copy's arrays were scaled in place by the constructor and are dropped
            // here.
            vf = null;
            FittingInfo.SOWidth = null;
            FittingInfo.WBWidthCal = null;

            return bCalOutSize;
        }

        /// <summary>
        /// The subclass constructors run this one implicitly and then repeat the scaling
        /// themselves. Any change to the scaling below must therefore be made in VarietyFitFont and
        /// VarietyLimitSize too.
        /// </summary>
        public VarietyFit()
        {

        }

        /// <summary>
        /// Converts every length to scaled units. For example, width 1520 becomes 152400 through
        /// the table, and height 1020 becomes 102000.
        /// </summary>
        public VarietyFit(T_VARIETY_FITTING_INFO tVarietyFit)
        {
            m_tVaryFit = tVarietyFit;
            m_OldSize = tVarietyFit.Paper_Size;

            //変動情報作成
            m_tVaryFit.Virtual_Paper_Size_W = (m_tVaryFit.Virtual_Paper_Size_W == 0) ? m_tVaryFit.Paper_Size.cx : m_tVaryFit.Virtual_Paper_Size_W;
            // The virtual-width default above must be read before this conversion. Virtual width
            // is converted once at the end, so reordering would scale it twice or mix scaled and
            // unscaled values.
            m_tVaryFit.Paper_Size.cx = _ChgRealPaerWidth(m_tVaryFit.Paper_Size.cx);
            m_tVaryFit.Paper_Size.cy *= 100;
            m_tVaryFit.WBWidth *= 100;
            for (int nCnt = 0; nCnt < m_tVaryFit.WBWidthCal.Length; nCnt++)
            {
                m_tVaryFit.WBWidthCal[nCnt] *= 100;
            }
            for (int nCnt = 0; nCnt < m_tVaryFit.SOWidth.Length; nCnt++)
            {
                m_tVaryFit.SOWidth[nCnt] *= 100;
            }
            m_tVaryFit.Virtual_Paper_Size_W = _ChgRealPaerWidth(m_tVaryFit.Virtual_Paper_Size_W);
            m_tVaryFit.LengthMax *= 100;
            m_tVaryFit.LengthMin *= 100;
        }

        ~VarietyFit()
        {
        }

        /// <summary>
        /// An exact match in the table returns its listed value; any other width is multiplied by
        /// 100. So 1520 gives 152400 rather than 152000, while 1500 gives 150000.
        /// </summary>
        protected int _ChgRealPaerWidth(int _RoughPaperWidth)
        {
            // 公称値テーブル
            Int32[,] nRoundIfArray =  { { 825, 82550 },		/* 3.25"   */
		                                { 890, 88900 },		/* 3.5inch */
		                                { 950, 95250 },		/* 3.75"   */
		                                { 1020, 101600 },	/* 4"      */
		                                { 1140, 114300 },	/* 4.5"    */
		                                { 1170, 117475 },	/* 4.625"  */
		                                { 1200, 120650 },	/* 4 3/4"  */
		                                { 1270, 127000 },	/* 5"      */
		                                { 1300, 130175 },	/* 5.125"  */
		                                { 1520, 152400 },	/* 6"      */
		                                { 1650, 165100 },	/* 6.5"    */
		                                { 1780, 177800 },	/* 7"(A6)  */
		                                { 2030, 203200 },	/* 8"    8inch(8x10サイズ用）*/
		                                { 2100, 209550 },	/* 8 1/4"  */
		                                { 2160, 215900 },	/* 8.5"(＃10":国内DE用) */
		                                { 2400, 238125 },	/* 9 3/8"  */
		                                { 2540, 254000 },	/* 10"     */
		                                { 2790, 279400 },	/* 11"     */
		                                { 2970, 297000 },	/* 11.7"   */
		                                { 3050, 304800 },	/* 12"     */
		                                { 3560, 355600 },	/* 14"     */
		                                { 3680, 368300 },	/* 14.5"   */
		                                { 3810, 381000 },	/* 15.0    */
		                                { 4060, 406400 },	/* 16"     */
		                                { 4320, 431800 },	/* 17"     */
		                                { 4570, 457200 },	/* 18"     */
		                                { 5080, 508000 },	/* 20"     */
		                                { 5590, 558800 },	/* 22"     */
		                                { 6100, 609600 },	/* 24"     */
		                                { 6220, 622300 } };	/* 24.5"   */ 
            Int32 nRealPaperWidth = _RoughPaperWidth * 100;
            // Length counts all cells of the two-column array, so halving it gives the 30 rows.
            for (int ncnt = 0; ncnt < (nRoundIfArray.Length / 2); ncnt++)
            {
                if (nRoundIfArray[ncnt, 0] == _RoughPaperWidth)
                {
                    nRealPaperWidth = nRoundIfArray[ncnt, 1];
                    break;
                }
            }

            return nRealPaperWidth;
        }

        /// <summary>
        /// Builds the width from the scaled paper width, derives the feed from the image ratio, and
        /// adjusts the feed to the length range. It then rejects results whose shorter side is too
        /// small, adds spill, and unscales.
        /// </summary>
        public virtual bool GetOutputSize(ref CSize OutSize)
        {
            // Non-auto fitting: the unscaled paper size is returned with false, so
            // ExecVarietyFitIF reports no new size.
            if (m_tVaryFit.Paper_Fitting <= 2)
            {
                OutSize = m_OldSize;
                return false;
            }

            // nCalcSw 0 gives the factor from width to feed: long/short for fitting 4, short/long
            // for any other value above 2.
            double dRatio = _GetOrgImgRatio(m_tVaryFit.Image_Size, m_tVaryFit.Paper_Fitting, 0);

            OutSize.cx = _GetOutputSizeX(m_tVaryFit.Paper_Size.cx, m_tVaryFit.Virtual_Paper_Size_W);
            OutSize.cy = _GetOutputSizeY(OutSize.cx, dRatio);
            // In the base class, a feed over LengthMax is capped and returns false, so the width
            // is recomputed from the capped feed to keep the image ratio.
            if (!IsChkOutputSizeY(ref OutSize.cy))
            {
                OutSize.cx = _ReCalcOutputSizeX(OutSize.cy);
            }
            // 送り量(幅)が最低値を満たしていない場合
            if (!_IsChkOutputMinimumSize(OutSize.cx > OutSize.cy ? OutSize.cy : OutSize.cx))
            {
                // Reached when the shorter side, less both borders, converts to under 32 pixels;
                // the unscaled paper size is returned with false.
                OutSize = m_OldSize;
                return false;
            }
            // Spill must be added while values are still scaled by 100; the base version does
            // nothing.
            _AddSpilOver(ref OutSize);                                               // SPIL付加
                
            // Rounds to the nearest unscaled unit. For example, 152400 gives 1524 and 102049 gives
            // 1020.
            OutSize.cx = (Int32)((double)OutSize.cx / 100d + 0.5);
            OutSize.cy = (Int32)((double)OutSize.cy / 100d + 0.5);

            return true;
        }

        /// <summary>
        /// With Image_Size as long×short, e.g. 3000×2000: fitting 4 gives 1.5 for calc 0 and 0.667
        /// for calc 1; fitting 3 gives the reverse.
        /// </summary>
        protected double _GetOrgImgRatio(CSize OrgSize, UInt32 nPaperFitSw, Int32 nCalcSw)
        {
            double dRatio;

            if (nCalcSw == 0)
            {
                if (nPaperFitSw == 4)
                {  // 自動長辺合わせ
                    dRatio = (double)OrgSize.cx / (double)OrgSize.cy;
                }
                else
                {	// 自動短辺合わせ
                    dRatio = (double)OrgSize.cy / (double)OrgSize.cx;
                }
            }
            else
            {
                if (nPaperFitSw == 4)
                {  // 自動長辺合わせ
                    dRatio = (double)OrgSize.cy / (double)OrgSize.cx;
                }
                else
                {	// 自動短辺合わせ
                    dRatio = (double)OrgSize.cx / (double)OrgSize.cy;
                }
            }

            return dRatio;
        }

        /// <summary>
        /// When no distinct virtual width was given, the negated adjustments widen the output. For
        /// example, adjustments of 10 each give 152400 − (−1000 − 1000) = 154400. A distinct
        /// virtual width is used as is.
        /// </summary>
        protected Int32 _GetOutputSizeX(Int32 nWidth, Int32 nVirWidth)
        {
            Int32 nOutX = nVirWidth;

            if (nWidth == nVirWidth)
            {
                nOutX -= (m_tVaryFit.WBWidthCal[1] + m_tVaryFit.WBWidthCal[3]);
            }

            return nOutX;
        }


        /// <summary>
        /// With a border, the margin is −2×WBWidth, so the ratio applies to the width without
        /// borders and the borders are added back. Example: WBWidth 300, width 152400, ratio 1.5 →
        /// (152400−600)×1.5 + 600 = 228300. Without a border, left+right SO margins are added
        /// before scaling and removed after.
        /// </summary>
        protected Int32 _GetOutputSizeY(Int32 nWidth, Double dRatio)
        {
            Int32 nMargin = ((m_tVaryFit.WBWidth > 0) ? (2 * m_tVaryFit.WBWidth * (-1)) : (m_tVaryFit.SOWidth[1] + m_tVaryFit.SOWidth[3]));

            return (Int32)(dRatio * (nWidth + nMargin) + 0.5) - nMargin;
        }

        /// <summary>
        /// Returns false only when the feed exceeds LengthMax, which signals the caller to
        /// recompute the width.
        /// </summary>
        protected virtual bool IsChkOutputSizeY(ref Int32 nFeed)
        {
            bool bCalOutSize = true;

            if (nFeed < m_tVaryFit.LengthMin)
            {
                // The feed is raised to LengthMin only when it passes the minimum-size check;
                // otherwise it is left unchanged and the call still returns true.
                if (_IsChkOutputMinimumSize(nFeed))
                {
                    nFeed = m_tVaryFit.LengthMin;
                }
            }
            else if (nFeed > m_tVaryFit.LengthMax)
            {
                nFeed = m_tVaryFit.LengthMax;
                bCalOutSize = false;
            }

            return bCalOutSize;
        }

        /// <summary>
        /// Inverse of _GetOutputSizeY using top/bottom margins and the calc 1 ratio. For example,
        /// with no margins, fitting 3 and a capped feed of 200000, the width becomes 1.5×200000 =
        /// 300000.
        /// </summary>
        private Int32 _ReCalcOutputSizeX(Int32 nFeed)
        {
            Int32 nMargin = ((m_tVaryFit.WBWidth > 0) ? (2 * m_tVaryFit.WBWidth * (-1)) : (m_tVaryFit.SOWidth[0] + m_tVaryFit.SOWidth[2]));

            nFeed += nMargin;
            double dRatio = _GetOrgImgRatio(m_tVaryFit.Image_Size, m_tVaryFit.Paper_Fitting, 1);
            Int32 nBaseSize = (Int32)(dRatio * nFeed + 0.5);
            Int32 nPlusSize = ((m_tVaryFit.WBWidth > 0) ? (2 * m_tVaryFit.WBWidth) : (m_tVaryFit.SOWidth[0] + m_tVaryFit.SOWidth[2]) * (-1));
    
            return nBaseSize + nPlusSize;
        }

        /// <summary>
        /// Converts the side and both borders to pixel units still scaled by 100, then requires at
        /// least 32 pixels after removing the borders. At 300 dpi with no border, 2709 gives 3199 →
        /// 31 (rejected) and 2710 gives 3200 → 32 (accepted).
        /// </summary>
        private bool _IsChkOutputMinimumSize(Int32 nMinSize)
        {
            Boolean bCalOutSize = true;
            Int32 nMin = _ConvertMMtoPixel(nMinSize);
            Int32 nWidth = _ConvertMMtoPixel(m_tVaryFit.WBWidth);
            nWidth *= 2;
            if (nMin > nWidth)
            {
                nMin -= nWidth;
            }
            else
            {
                nMin = 0;
            }

            if ((nMin / 100) < 32)
            {
                bCalOutSize = false;
            }

            return bCalOutSize;
        }

        /// <summary>
        /// Multiplies by the dots-per-inch resolution and divides by 254 in integer arithmetic.
        /// </summary>
        private Int32 _ConvertMMtoPixel(Int32 nFeed)
        {
            return (Int32)(m_tVaryFit.Resolution * nFeed / 254 + 0.5f);
        }

        /// <summary>
        /// Hook run on the scaled size just before unscaling; VarietyFitFont adds the SO margins
        /// here.
        /// </summary>
        virtual protected void _AddSpilOver(ref CSize OutSize)
        {
        }
        /// <summary>
        /// Returns the first allocation band whose length range contains the feed, searched under
        /// the selected resolution. All margins stay zero when no band matches.
        /// </summary>
        protected static Allocation_Info _GetVariAllocationInfo(Print_Info prntInf, Paper_Info papInf, Int32 _nFeed)
        {
            ZENROTIX.Controller.Common.XMLACC.Allocation_Info outField = new ZENROTIX.Controller.Common.XMLACC.Allocation_Info();
            outField.m_FLengthMin = 0;
            outField.m_FLengthMax = 0;
            outField.m_FLeft = 0;
            outField.m_FRight = 0;
            outField.m_FBottom = 0;
            outField.m_FTop = 0;

            UInt32 nFeed;
            // Zero means no feed estimate was made, so the unscaled paper height is matched
            // instead.
            if (_nFeed == 0)
            {
                nFeed = prntInf.m_FPaper_Size_H;
            }
            else
            {
                nFeed = (UInt32)_nFeed;
            }
            Int32 nResol = papInf.m_VSetResolusion[0];
            if (papInf.m_VSetResolusion.Count == 0)
            {
                return outField;
            }
            // The break leaves only the inner loop, so if several resolution entries match, a band
            // from a later entry replaces an earlier one.
            for (Int32 cnt1 = 0; cnt1 < papInf.m_VResol_Info.Count; cnt1++)
            {
                if (papInf.m_VResol_Info[cnt1].m_FResolusion == nResol)
                {
                    for (Int32 cnt2 = 0; cnt2 < papInf.m_VResol_Info[cnt1].m_VAllocation_Info.Count; cnt2++)
                    {
                        if (nFeed <= papInf.m_VResol_Info[cnt1].m_VAllocation_Info[cnt2].m_FLengthMax
                            && nFeed >= papInf.m_VResol_Info[cnt1].m_VAllocation_Info[cnt2].m_FLengthMin)
                        {
                            outField = papInf.m_VResol_Info[cnt1].m_VAllocation_Info[cnt2];
                            break;
                        }
                    }
                }
            }

            return outField;
        }



        /// <summary>
        /// Applied to an unscaled OutSize: a feed longer than 3048 becomes exactly 3048 and fitting
        /// is set to overall, but only if the selected resolution allows that length.
        /// </summary>
        public static void VarietyFitIF_LengthLimit12(ref ZENROTIX.Controller.Common.XMLACC.Print_Info printInfo, ZENROTIX.Controller.Common.XMLACC.Paper_Info paperInfo, ref CSize OutSize)
        {
            // The log text names 3048 as 12 inches (304.8 mm). Only the feed (cy) is tested and
            // changed; the width is kept.
            if (OutSize.cy > 3048)
            {
                try
                {
                    Int32 nMax = paperInfo.m_VResol_Info[0].m_FLengthMax;
                    Int32 nMin = paperInfo.m_VResol_Info[0].m_FLengthMin;
                    Int32 nResol = paperInfo.m_VSetResolusion[0];
                    for (Int32 cnt = 0; cnt < paperInfo.m_VResol_Info.Count; cnt++)
                    {
                        if (nResol == paperInfo.m_VResol_Info[cnt].m_FResolusion)
                        {
                            nMax = paperInfo.m_VResol_Info[cnt].m_FLengthMax;
                            nMin = paperInfo.m_VResol_Info[cnt].m_FLengthMin;
                            break;
                        }
                    }

                    // The range comes from the selected resolution entry, falling back to the
                    // first entry as in ExecVarietyFitIF.
                    if (nMin <= 3048 && 3048 <= nMax)
                    {
                        OutSize.cy = 3048;		// 送り量を制限値にする
                        // Fitting 1 is 2 or less, so a later GetOutputSize on this Print_Info
                        // keeps the paper size instead of recomputing a feed.
                        printInfo.m_FPaper_Fitting = 1;						// 全体
                        ZENROTIX.Controller.Common.CCommonLog.outimageCreateLog.LogToMemory(
                            3, 
                            "[LENGTH_LIMIT 12] VarietyFitIF_LengthLimit12():情報変更(送り長さ:12inch[304.8mm])(フィッティング:全体)");
                    }
                    else
                    {
                        String strErr = String.Empty;
                        strErr = string.Format("[LENGTH_LIMIT 12] VarietyFitIF_LengthLimit12():情報変更不可(変更予定送り長さが対応外のため)");
                        ZENROTIX.Controller.Common.CCommonLog.outimageCreateLog.LogToMemory(
                            3, 
                            strErr);

                        strErr = string.Format("[LENGTH_LIMIT 12]    (LengthLimit12={0})(LengthMax={1})(LengthMin={2})", 3048, nMax, nMin);
                        ZENROTIX.Controller.Common.CCommonLog.outimageCreateLog.LogToMemory(
                            3,
                            strErr);
                    }
                }
                catch (System.Exception e)
                {
                    // Any exception, such as an empty resolution list, is logged at level 0 and
                    // not rethrown, so the caller sees no error.
                    String strErr = string.Format(
                        "[LENGTH_LIMIT 12] VarietyFitIF_LengthLimit12(): Exception : {0} : {1}",
                        e.Message,
                        e.GetType().ToString());
                    ZENROTIX.Controller.Common.CCommonLog.outimageCreateLog.LogToMemory(
                        0, 
                        strErr);
                }
            }
        }
    }




    /// <summary>
    /// Font variant: a short feed is never raised to LengthMin, and when there is no white border
    /// the SO margins are added to both sides as spill.
    /// </summary>
    public class VarietyFitFont : VarietyFit
    {
        /// <summary>
        /// The parameterless base constructor runs first; this body repeats the base scaling in the
        /// same order.
        /// </summary>
        public VarietyFitFont(T_VARIETY_FITTING_INFO tVarietyFit)
        {
            m_tVaryFit = tVarietyFit;
            m_OldSize = tVarietyFit.Paper_Size;

            //変動情報作成
            m_tVaryFit.Virtual_Paper_Size_W = (m_tVaryFit.Virtual_Paper_Size_W == 0) ? m_tVaryFit.Paper_Size.cx : m_tVaryFit.Virtual_Paper_Size_W;
            m_tVaryFit.Paper_Size.cx = _ChgRealPaerWidth(m_tVaryFit.Paper_Size.cx);
            m_tVaryFit.Paper_Size.cy *= 100;
            m_tVaryFit.WBWidth *= 100;
            for (int nCnt = 0; nCnt < m_tVaryFit.WBWidthCal.Length; nCnt++)
            {
                m_tVaryFit.WBWidthCal[nCnt] *= 100;
            }
            for (int nCnt = 0; nCnt < m_tVaryFit.SOWidth.Length; nCnt++)
            {
                m_tVaryFit.SOWidth[nCnt] *= 100;
            }
            m_tVaryFit.Virtual_Paper_Size_W = _ChgRealPaerWidth(m_tVaryFit.Virtual_Paper_Size_W);
			m_tVaryFit.LengthMax *= 100;
			m_tVaryFit.LengthMin *= 100;
        }

        ~VarietyFitFont()
        {
        }

        /// <summary>
        /// Only the upper limit is enforced. A capped feed returns false, so the base GetOutputSize
        /// recomputes the width.
        /// </summary>
        protected override bool IsChkOutputSizeY(ref int nFeed)
        {
            bool bCalOutSize = true;

            if (nFeed > m_tVaryFit.LengthMax)
            {
                nFeed = m_tVaryFit.LengthMax;
                bCalOutSize = false;
            }

            return bCalOutSize;
        }

        /// <summary>
        /// Adds left+right to the width and top+bottom to the feed in scaled units. For example, SO
        /// margins of 2 each (200 scaled) add 400 to each side before the division by 100.
        /// </summary>
        protected override void _AddSpilOver(ref CSize OutSize)
        {
            if (m_tVaryFit.WBWidth <= 0)
            {
                OutSize.cx += (m_tVaryFit.SOWidth[1] + m_tVaryFit.SOWidth[3]); // SPIL_Rを加算
                OutSize.cy += (m_tVaryFit.SOWidth[0] + m_tVaryFit.SOWidth[2]); // SPIL_Bを加算
            }
        }
    }

    /// <summary>
    /// Strict variant: its GetOutputSize never clamps or recomputes; an out-of-range feed just
    /// falls back to the paper size.
    /// </summary>
    public class VarietyLimitSize : VarietyFit
    {
        public VarietyLimitSize(T_VARIETY_FITTING_INFO tVarietyFit)
        {
            m_tVaryFit = tVarietyFit;
            m_OldSize = tVarietyFit.Paper_Size;

            //変動情報作成
            m_tVaryFit.Virtual_Paper_Size_W = (m_tVaryFit.Virtual_Paper_Size_W == 0) ? m_tVaryFit.Paper_Size.cx : m_tVaryFit.Virtual_Paper_Size_W;
            m_tVaryFit.Paper_Size.cx = _ChgRealPaerWidth(m_tVaryFit.Paper_Size.cx);
            m_tVaryFit.Paper_Size.cy *= 100;
            m_tVaryFit.WBWidth *= 100;
            for (int nCnt = 0; nCnt < m_tVaryFit.WBWidthCal.Length; nCnt++)
            {
                m_tVaryFit.WBWidthCal[nCnt] *= 100;
            }
            for (int nCnt = 0; nCnt < m_tVaryFit.SOWidth.Length; nCnt++)
            {
                m_tVaryFit.SOWidth[nCnt] *= 100;
            }
            m_tVaryFit.Virtual_Paper_Size_W = _ChgRealPaerWidth(m_tVaryFit.Virtual_Paper_Size_W);
			m_tVaryFit.LengthMax *= 100;
			m_tVaryFit.LengthMin *= 100;
        }

        ~VarietyLimitSize()
        {
        }

        /// <summary>
        /// 送り量範囲内にあるか
        /// </summary>
        /// <param name="nFeed"></param>
        /// <returns></returns>
        protected override bool IsChkOutputSizeY(ref int nFeed)
        {
            bool bCalOutSize = true;

            // Either bound being crossed fails the check, and nFeed is left unchanged.
            if (nFeed < m_tVaryFit.LengthMin)
            {
                bCalOutSize = false;
            }
            else if (nFeed > m_tVaryFit.LengthMax)
            {
                bCalOutSize = false;
            }

            return bCalOutSize;
        }


        /// <summary>
        /// 送り量上限指定グループ
        /// 印画サイズのみは、印画サイズの上限値
        /// 印画サイズ＋上下左右余白は、印画サイズの上限値＋上下左右余白
        /// </summary>
        /// <param name="OutSize"></param>
        /// <returns></returns>
        public override bool GetOutputSize(ref CSize OutSize)
        {
            // Unlike the base class, non-auto fitting returns true here, so ExecVarietyFitIF
            // reports success with the unchanged paper size.
            if (m_tVaryFit.Paper_Fitting <= 2)
            {
                OutSize = m_OldSize;
                return true;
            }

            double dRatio = _GetOrgImgRatio(m_tVaryFit.Image_Size, m_tVaryFit.Paper_Fitting, 0);

            OutSize.cx = _GetOutputSizeX(m_tVaryFit.Paper_Size.cx, m_tVaryFit.Virtual_Paper_Size_W);
            OutSize.cy = _GetOutputSizeY(OutSize.cx, dRatio);
            // A feed outside the range returns the paper size with false. This path skips the
            // width recomputation, the minimum-size check and spill.
            if (!IsChkOutputSizeY(ref OutSize.cy))
            {
                OutSize = m_OldSize;
                return false;
            }


            OutSize.cx = (Int32)((double)OutSize.cx / 100d + 0.5);
            OutSize.cy = (Int32)((double)OutSize.cy / 100d + 0.5);

            return true;
        }
    }
}
