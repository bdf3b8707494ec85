/*
 * Looks up prices in a PRICEXML price table for one chosen price type. SetPriceInfo must be called
 * first: it stores the table and the type, and every getter dereferences the stored table, so
 * calling a getter earlier throws NullReferenceException. Each getter walks three nested lists. It
 * matches a channel number or index name, then a kind number, then a price-kind number of 1 or 2
 * derived from the price type. It then takes a column (A/B/C, DevPrint or ReOrder) chosen by the
 * same type. The loops never stop early, so the last matching entry wins, and 0 is returned when
 * nothing matches.
 */
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;

namespace OutImageCreate.Price.PriceSettingIf
{
    public class PriceSettingIf
    {
        /// <summary>
        /// Eight types numbered 0 to 7. The letter chooses the column and the _1/_2 suffix chooses
        /// price-kind number 1 or 2; for example, B_2 means column B and price-kind 2.
        /// </summary>
        public enum ePriceType
        {
            A_1,
            A_2,
            B_1,
            B_2,
            C_1,
            C_2,
            REP_1,
            REP_2,
        }

        /// <summary>
        /// The base values run from 0 to 5, and the later names are aliases of them. For example,
        /// INPUT_BR, INPUT_ADVANCE, FPS_24 and MOVIE all equal Film240 (2), so a lookup cannot tell
        /// them apart.
        /// </summary>
        public enum eInpMediaKind
        {
            MEDIA,
            Film135,
            Film240,
            Film110,
            Film120,
            INPUT_OTHER,

            // 受注側の呼び名
            E_IPMEDIA_KIND_PAPER = MEDIA,
            E_IPMEDIA_KIND_135 = Film135,
            E_IPMEDIA_KIND_240 = Film240,
            E_IPMEDIA_KIND_CS4 = Film110,
            E_IPMEDIA_KIND_CS2 = Film120,
            INPUT_PICTURE = MEDIA,
            INPUT_135 = Film135,
            INPUT_BR = Film240,
            INPUT_ADVANCE = Film240,
            FPS_135 = MEDIA,
            FPS_24 = Film240,
            MOVIE = Film240,
        }

        /// <summary>
        /// Selects the extra-charge column; PRICE_OTHER selects none.
        /// </summary>
        private enum eInpPriceType
        {
            PRICE_OTHER,
            PRICE_A,
            PRICE_B,
            PRICE_C,
        }

        /// <summary>
        /// The base values run from 0 to 10 and are compared numerically with m_FPrintKindNo.
        /// Aliases share numbers: Hard and PRINT_H both equal SIZE_H (2).
        /// </summary>
        public enum ePrintKind
        {
            SIZE_C, 
            SIZE_P, 
            SIZE_H, 
            EDIT,
            Package,
            Album,
            PhotoBook,
            ClassPhoto,
            Pano,
            TEMPLATE,
            INDEX_A,

            // 受注側の呼び名
            Normal = SIZE_C,
            PhotoBookHagaki = SIZE_P,
            Hard = SIZE_H,
            PRINT_N = SIZE_C,
            PRINT_C = SIZE_P,
            PRINT_H = SIZE_H,
            PRINT_TEMPLATE = EDIT,
        }

        private PRICEXML m_PriceXml = null;
        private ePriceType m_PriceType = ePriceType.A_1;   // 使用する価格タイプ

        /// <summary>
        /// 価格設定
        /// </summary>
        /// <param name="PriceXml">価格情報</param>
        /// <param name="PriceSetting">価格タイプ</param>
        public void SetPriceInfo(PRICEXML PriceXml, ePriceSetting PriceSetting)
        {
            // The table is kept as given and read afresh on every lookup.
            m_PriceXml = PriceXml;
            // ePriceSetting と ePriceType は同じ並び
            m_PriceType = (ePriceType)PriceSetting;
        }

        /// <summary>
        /// 媒体追加料金取得
        /// </summary>
        /// <param name="ChSid">チャネル番号</param>
        /// <param name="InpMediaKind">媒体種類</param>
        /// <returns>媒体追加料金</returns>
        public uint GetInpMediaExCharge(uint ChSid, eInpMediaKind InpMediaKind)
        {
            uint ExPrice = 0;
            // Computed once before the loops; REP_1 gives 1 and C_2 gives 2.
            uint PriceKind = _GetPriceTypeNo();

            for (int Xcnt = 0; Xcnt < m_PriceXml.m_VInputMediaExtraChargeSetting.Count; Xcnt++)
            {
                // ChSid is matched against m_FInputMediaListNo, and every matching setting is
                // scanned, not only the first.
                if (ChSid == m_PriceXml.m_VInputMediaExtraChargeSetting[Xcnt].m_FInputMediaListNo)
                {
                    for (int Ycnt = 0; Ycnt < m_PriceXml.m_VInputMediaExtraChargeSetting[Xcnt].m_VInputMediaKind.Count; Ycnt++)
                    {
                        if ((uint)InpMediaKind == m_PriceXml.m_VInputMediaExtraChargeSetting[Xcnt].m_VInputMediaKind[Ycnt].m_FInputMediaKindNo)
                        {
                            for (int Zcnt = 0; Zcnt < m_PriceXml.m_VInputMediaExtraChargeSetting[Xcnt].m_VInputMediaKind[Ycnt].m_VInputMediaPriceType.Count; Zcnt++)
                            {
                                if (PriceKind == m_PriceXml.m_VInputMediaExtraChargeSetting[Xcnt].m_VInputMediaKind[Ycnt].m_VInputMediaPriceType[Zcnt].m_FPriceKindNo)
                                {
                                    // For REP_1 and REP_2 the case is PRICE_OTHER, so the extra
                                    // charge stays 0 even when entries match.
                                    switch (_GetInpPriceType())
                                    {
                                        case eInpPriceType.PRICE_A:
                                            ExPrice = m_PriceXml.m_VInputMediaExtraChargeSetting[Xcnt].m_VInputMediaKind[Ycnt].m_VInputMediaPriceType[Zcnt].m_FA_Price;
                                            break;
                                        case eInpPriceType.PRICE_B:
                                            ExPrice = m_PriceXml.m_VInputMediaExtraChargeSetting[Xcnt].m_VInputMediaKind[Ycnt].m_VInputMediaPriceType[Zcnt].m_FB_Price;
                                            break;
                                        case eInpPriceType.PRICE_C:
                                            ExPrice = m_PriceXml.m_VInputMediaExtraChargeSetting[Xcnt].m_VInputMediaKind[Ycnt].m_VInputMediaPriceType[Zcnt].m_FC_Price;
                                            break;
                                        case eInpPriceType.PRICE_OTHER:
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return ExPrice;
        }

        public uint GetPrintPrice(uint PchNo , ePrintKind  Kind)
        {
            uint Price = 0;
            uint PriceKind = _GetPriceTypeNo();

            for (int Xcnt = 0; Xcnt < m_PriceXml.m_VPrintPriceSetting.Count; Xcnt++)
            {
                if (PchNo == m_PriceXml.m_VPrintPriceSetting[Xcnt].m_FPrintChNo)
                {
                    for (int Ycnt = 0; Ycnt < m_PriceXml.m_VPrintPriceSetting[Xcnt].m_VPrintKind.Count; Ycnt++)
                    {
                        // The enum is compared as its number; for example, ePrintKind.Pano becomes
                        // 8.
                        if ((uint)(int)Kind == m_PriceXml.m_VPrintPriceSetting[Xcnt].m_VPrintKind[Ycnt].m_FPrintKindNo)
                        {
                            for (int Zcnt = 0; Zcnt < m_PriceXml.m_VPrintPriceSetting[Xcnt].m_VPrintKind[Ycnt].m_VPrintPriceType.Count; Zcnt++)
                            {
                                if (PriceKind == m_PriceXml.m_VPrintPriceSetting[Xcnt].m_VPrintKind[Ycnt].m_VPrintPriceType[Zcnt].m_FPriceKindNo)
                                {
                                    // Every type except REP_1 and REP_2 reads m_FDev_Print; those
                                    // two read m_FRe_order.
                                    if (_IsDevPrintType())
                                    {
                                        Price = m_PriceXml.m_VPrintPriceSetting[Xcnt].m_VPrintKind[Ycnt].m_VPrintPriceType[Zcnt].m_FDev_Print;
                                    }
                                    else
                                    {
                                        Price = m_PriceXml.m_VPrintPriceSetting[Xcnt].m_VPrintKind[Ycnt].m_VPrintPriceType[Zcnt].m_FRe_order;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return Price;
        }

        public uint GetIndexPrintPrice(string IndexName , eInpMediaKind InpMediaKind)
        {
            uint Price = 0;
            // Set once any match yields a DevPrint or ReOrder value and never cleared. A later
            // match that lacks them therefore keeps the earlier Price instead of reading its own
            // m_VPrice.
            bool OptFlg = false;
            uint PriceKind = _GetPriceTypeNo();

            for (int Xcnt = 0; Xcnt < m_PriceXml.m_VIndexPrintPriceSetting.Count; Xcnt++)
            {
                // Only the first entry of m_VIndexKind is compared, using ordinal string equality,
                // so indexing an entry whose m_VIndexKind is empty throws.
                if (IndexName == m_PriceXml.m_VIndexPrintPriceSetting[Xcnt].m_VIndexKind[0x00])
                {
                    for (int Ycnt = 0; Ycnt < m_PriceXml.m_VIndexPrintPriceSetting[Xcnt].m_VIndexPrintKind.Count; Ycnt++)
                    {
                        // The media kind number is reused as the index print kind number; for
                        // example, Film135 matches m_FIndexPrintKindNo 1.
                        if ((uint)InpMediaKind == m_PriceXml.m_VIndexPrintPriceSetting[Xcnt].m_VIndexPrintKind[Ycnt].m_FIndexPrintKindNo)
                        {
                            for (int Zcnt = 0; Zcnt < m_PriceXml.m_VIndexPrintPriceSetting[Xcnt].m_VIndexPrintKind[Ycnt].m_VIndexPrintPriceType.Count; Zcnt++)
                            {
                                if (PriceKind == m_PriceXml.m_VIndexPrintPriceSetting[Xcnt].m_VIndexPrintKind[Ycnt].m_VIndexPrintPriceType[Zcnt].m_FPriceKindNo)
                                {
                                    if (_IsDevPrintType())
                                    {
                                        // Only element 0 of the chosen list is used. An empty list
                                        // leaves OptFlg unset, so the m_VPrice fallback below
                                        // applies.
                                        if (m_PriceXml.m_VIndexPrintPriceSetting[Xcnt].m_VIndexPrintKind[Ycnt].m_VIndexPrintPriceType[Zcnt].m_VDev_Print.Count > 0)
                                        {
                                            Price = m_PriceXml.m_VIndexPrintPriceSetting[Xcnt].m_VIndexPrintKind[Ycnt].m_VIndexPrintPriceType[Zcnt].m_VDev_Print[0];
                                            OptFlg = true;
                                        }
                                    }
                                    else
                                    {
                                        if (m_PriceXml.m_VIndexPrintPriceSetting[Xcnt].m_VIndexPrintKind[Ycnt].m_VIndexPrintPriceType[Zcnt].m_VRe_order.Count > 0)
                                        {
                                            Price = m_PriceXml.m_VIndexPrintPriceSetting[Xcnt].m_VIndexPrintKind[Ycnt].m_VIndexPrintPriceType[Zcnt].m_VRe_order[0];
                                            OptFlg = true;
                                        }
                                    }

                                    // DevPrintかReOrderの設定が取れていない場合は、Priceをみる
                                    if (OptFlg == false)
                                    {
                                        // If m_VPrice is also empty, Price keeps its previous
                                        // value, which is 0 when no earlier entry matched.
                                        if (m_PriceXml.m_VIndexPrintPriceSetting[Xcnt].m_VIndexPrintKind[Ycnt].m_VIndexPrintPriceType[Zcnt].m_VPrice.Count > 0)
                                        {
                                            Price = m_PriceXml.m_VIndexPrintPriceSetting[Xcnt].m_VIndexPrintKind[Ycnt].m_VIndexPrintPriceType[Zcnt].m_VPrice[0];
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return Price;
        }

        /// <summary>
        /// 開発向けの設定か
        /// </summary>
        /// <returns></returns>
        private bool _IsDevPrintType()
        {
            switch (m_PriceType)
            {
                case ePriceType.REP_1: case ePriceType.REP_2:
                    return false;
            }
            // Any other value, including one outside the enum produced by the cast in
            // SetPriceInfo, counts as the DevPrint column.
            return true;
        }

        /// <summary>
        /// 価格タイプの番号を取得
        /// </summary>
        /// <returns></returns>
        private uint _GetPriceTypeNo()
        {
            uint No = 0;

            switch (m_PriceType)
            {
                case ePriceType.A_1: case ePriceType.B_1: case ePriceType.C_1: case ePriceType.REP_1:
                    No = 1;
                        break;
                case ePriceType.A_2: case ePriceType.B_2: case ePriceType.C_2: case ePriceType.REP_2:
                    No = 2;
                        break;
                // An ePriceSetting value outside 0 to 7 lands here and is treated as price-kind 1.
                default:
                    No = 1;
                        break;
            }

            return No;
        }

        private eInpPriceType _GetInpPriceType()
        {
            // PRICE_A is kept for any value not listed below, such as an out-of-range cast, so
            // that type falls back to column A.
            eInpPriceType Ret = eInpPriceType.PRICE_A;

            switch (m_PriceType)
            {
                case ePriceType.A_1: case ePriceType.A_2: Ret = eInpPriceType.PRICE_A;
                    break;
                case ePriceType.B_1: case ePriceType.B_2: Ret = eInpPriceType.PRICE_B;
                    break;
                case ePriceType.C_1: case ePriceType.C_2: Ret = eInpPriceType.PRICE_C;
                    break;
                case ePriceType.REP_1: case ePriceType.REP_2: Ret = eInpPriceType.PRICE_OTHER;
                    break;
            }

            return Ret;
        }
    }
}
