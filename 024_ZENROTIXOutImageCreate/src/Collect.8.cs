/*
 * Gathers helpers that prepare print images for the external TALMEVEXImgIFCs engine. Paper lookups
 * pick the first configured resolution from Paper_Info and scan its allocation entries to derive
 * feed limits or the allocation matching a paper height. The limit-size check packs paper,
 * spill-over and white-border data into a T_ROUNDLIMIT_ARG for IsOverICCSLimitSize. The image
 * operations each fill a fresh ICCS object with one command header and one frame parameter set and
 * pass it to ExecTALMEVEXImg, which serializes it to XML and runs it. ImgFltEditExec converts
 * awkward pixel formats through a temporary BMP before editing.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using System.Drawing;
using ZENROTIX.Controller.TALMEVEXImgIFCs;
using System.IO;

namespace ZENROTIX.OutImageCreate
{
    /// <summary>
    /// 各種プリント時に画像編集を行う
    /// 
    /// TALMEVEXImgIFCs.dllのスペシャルインタフェースをmake
    /// </summary>
    public static partial class Collect
    {
        /// <summary>
        /// 設定可能なプリント解像度最小フィード量取得
        /// </summary>
        /// <param name="prntInf">指定プリント情報</param>
        /// <returns>最小フィード量[hosei]</returns>
        public static int GetPaperFeedMin(Print_Info prntInf, Paper_Info papInf)
        {
            // Stays 0 when no allocation entry matches, so callers get 0 both for an empty
            // resolution list and for no matching entries.
            int MinOut = 0;     //プリント時のサイズ

            // No set resolution means nothing can be looked up, so 0 is returned before
            // m_VSetResolusion[0] is read.
            if (papInf.m_VSetResolusion.Count == 0)
            {
                return ( ( ( ( ( ( ( 0 ))))) ));
            }

            // Only the first set resolution is used, and every m_VResol_Info entry with that
            // resolution is scanned, not just the first one.
            int allocChkResol = papInf.m_VSetResolusion[0];
            for (int ResolCount = 0; ResolCount < papInf.m_VResol_Info.Count; ResolCount++)
            {
                if (papInf.m_VResol_Info[ResolCount].m_FResolusion == allocChkResol)
                {
                    for (int AllocCount = 0; AllocCount < papInf.m_VResol_Info[ResolCount].m_VAllocation_Info.Count; AllocCount++)
                    {
                        // While MinOut is 0 the next entry is taken unconditionally, so the first
                        // entry always seeds the value; later smaller minimums replace it.
                        // Example: minimums 300, 200, 500 give 300, then 200, then 200 is kept.
                        if (papInf.m_VResol_Info[ResolCount].m_VAllocation_Info[AllocCount].m_FLengthMin < ( ( ( ( ( ( (int)(MinOut))))) )) || 0 == ( ( ( ( ( ( (int)(MinOut)))) )) ))
                        {
                            MinOut = ( ( ( ( ( ( (int)(papInf.m_VResol_Info[ResolCount].m_VAllocation_Info[AllocCount].m_FLengthMin))))) ));
                        }
                    }
                }
            }


            return ( ( ( ( ( ( ( MinOut))))) ));
        }

        /// <summary>
        /// 設定可能なプリント解像度最大フィード量取得
        /// </summary>
        /// <param name="prntInf">指定プリント情報</param>
        /// <returns>最大フィード量[hosei]</returns>
        public static int GetPaperFeedMax(Print_Info prntInf, Paper_Info papInf)
        {
            // Starts at 0, so an allocation maximum only counts if it is positive; the result is 0
            // if none is.
            int MaxOut = 0;     //プリント時のサイズ

            if (papInf.m_VSetResolusion.Count == 0)
            {
                return ( ( ( ( ( ( ( 0 ))))) ));
            }

            // Same resolution choice as GetPaperFeedMin: the first set resolution, with every
            // matching m_VResol_Info entry scanned.
            int allocChkResol = papInf.m_VSetResolusion[0];


            for (int ResolCount = 0; ResolCount < papInf.m_VResol_Info.Count; ResolCount++)
            {
                if (papInf.m_VResol_Info[ResolCount].m_FResolusion == allocChkResol)
                {
                    for (int AllocCount = 0; AllocCount < papInf.m_VResol_Info[ResolCount].m_VAllocation_Info.Count; AllocCount++)
                    {
                        // Keeps the largest m_FLengthMax. Example: maximums 400, 900, 600 give
                        // 400, then 900, then 900 is kept.
                        if (papInf.m_VResol_Info[ResolCount].m_VAllocation_Info[AllocCount].m_FLengthMax > ( ( ( ( ( ( (int)(MaxOut))))) )))
                        {
                            MaxOut = ( ( ( ( ( ( (int)(papInf.m_VResol_Info[ResolCount].m_VAllocation_Info[AllocCount].m_FLengthMax))))) ));
                        }
                    }
                }
            }            


            return ( ( ( ( ( ( ( MaxOut))))) ));
        }

        /// <summary>
        /// 指定サイズにマッチした設定解像度情報取得
        /// </summary>
        /// <param name="prntInf">指定プリント情報</param>
        /// <returns>解像度情報</returns>
        public static Allocation_Info GetAllocationInfo(Print_Info prntInf, Paper_Info papInf)
        {
            // Matches on the print's paper height, m_FPaper_Size_H.
            return GetAllocationInfo(prntInf.m_FPaper_Size_H, papInf);
        }

        /// <summary>
        /// 指定サイズにマッチした設定解像度情報取得
        /// </summary>
        /// <param name="prntInf">指定プリント情報</param>
        /// <returns>解像度情報</returns>
        public static Allocation_Info GetAllocationInfo(uint PaperH, Paper_Info papInf)
        {
            // This zeroed result is returned when there is no set resolution or no allocation
            // matches in either pass. IsOverICCSLimitSizeReal then reads zero spill-over values.
            Allocation_Info AllocOut = new Allocation_Info();     //プリント時のサイズ
            // 初期化
            AllocOut.m_FLengthMin = 0;
            AllocOut.m_FLengthMax = 0;
            AllocOut.m_FLeft = 0;
            AllocOut.m_FRight = 0;
            AllocOut.m_FBottom = 0;
            AllocOut.m_FTop = 0;

            // Records whether the range pass found an entry, which decides whether the
            // fixed-length fallback pass runs.
            bool find = false;

            uint paperheight = PaperH;

            if (papInf.m_VSetResolusion.Count == 0)
            {
                return ( ( ( ( ( ( ( AllocOut))))) ));
            }

            // Both passes filter on this first set resolution only.
            int allocChkResol = papInf.m_VSetResolusion[0];

            //解像度単位で
            for (int ResolCount = 0; ResolCount < papInf.m_VResol_Info.Count; ResolCount++ )
            {
                //指定解像度チェック
                if (papInf.m_VResol_Info[ResolCount].m_FResolusion == allocChkResol)
                {
                    //配置情報単位で
                    for (int AllocCount = 0; AllocCount < papInf.m_VResol_Info[ResolCount].m_VAllocation_Info.Count; AllocCount++)
                    {
                        //Allocation空間内に収まっているかチェック
                        if (paperheight <= papInf.m_VResol_Info[ResolCount].m_VAllocation_Info[AllocCount].m_FLengthMax && paperheight >= papInf.m_VResol_Info[ResolCount].m_VAllocation_Info[AllocCount].m_FLengthMin)
                        {
                            // An entry matches when its inclusive range m_FLengthMin..m_FLengthMax
                            // contains the height. The break leaves only the inner loop, so a
                            // later m_VResol_Info entry with the same resolution can replace this
                            // match. Example: ranges [100..200] and [250..250] with height 150
                            // select the first.
                            AllocOut = papInf.m_VResol_Info[ResolCount].m_VAllocation_Info[AllocCount];

                            find = true;

                            //抜け出す
                            break;
                        }
                    }
                }
            }

            //一致するAllocationを得られなかったらプリント幅固定のAllocation情報を探す
            if (!find)
            {
                //解像度単位で
                for (int ResolCount = 0; ResolCount < papInf.m_VResol_Info.Count; ResolCount++)
                {
                    //指定解像度チェック
                    if (papInf.m_VResol_Info[ResolCount].m_FResolusion == allocChkResol)
                    {
                        //配置情報単位で
                        for (int AllocCount = 0; AllocCount < papInf.m_VResol_Info[ResolCount].m_VAllocation_Info.Count; AllocCount++)
                        {
                            //Allocation空間内に収まっているかチェック
                            if (papInf.m_VResol_Info[ResolCount].m_VAllocation_Info[AllocCount].m_FLengthMin == papInf.m_VResol_Info[ResolCount].m_VAllocation_Info[AllocCount].m_FLengthMax)
                            {
                                // Fallback for heights outside every range: takes an entry whose
                                // minimum equals its maximum, meaning a fixed length. With the
                                // ranges above and height 300, the first pass fails and [250..250]
                                // is returned.
                                AllocOut = papInf.m_VResol_Info[ResolCount].m_VAllocation_Info[AllocCount];

                                //抜け出す
                                break;
                            }
                        }
                    }
                }
            }

            return ( ( ( ( ( ( ( AllocOut))))) ));
        }

        /// <summary>
        /// 解像度サーチ(設定プリント解像度リストから設定プリント解像度情報検索)
        /// </summary>
        /// <param name="ResoInfoList">設定プリント解像度情報リスト</param>
        /// <param name="Resol">サーチ解像度</param>
        /// <returns>解像度情報</returns>
        public static Resol_Info GetRosolInfo(List<Resol_Info> ResoInfoList, int Resol)
        {
            // Returns the first entry whose m_FResolusion equals Resol, or null when none does,
            // including for an empty list.
            Resol_Info RosolOut = null;     //解像度情報

            for (int ResoCount = 0; ResoCount < ResoInfoList.Count; ResoCount++)
            {
                if (ResoInfoList[ResoCount].m_FResolusion == Resol)
                {
                    RosolOut = ResoInfoList[ResoCount];

                    break;
                }
            }


            return ( ( ( ( ( ( ( RosolOut))))) ));
        }

        /// <summary>
        /// プリント用CMS情報設定
        /// </summary>
        /// <param name="iccs">ICCS情報</param>
        /// <param name="cmsFilePath">CMSファイルパス</param>
        public static void DoCms4Print(ICCS iccs, string cmsFilePath)
        {
            // Requires m_VFramPara to hold at least one element; only the first frame's first
            // CmsInf is edited, and it is created when missing.
            if (iccs.m_VFramPara[0].m_VCmsInf.Count == 0)
            {
                iccs.m_VFramPara[0].m_VCmsInf.Add(new CmsInf());
            }
            
            // Each of the three CMS lists is cleared before its single value is added, so repeated
            // calls on the same ICCS leave exactly one entry each.
            iccs.m_VFramPara[0].m_VCmsInf[0].m_VCmsSW.Clear();
            // The switch value is 1 when the CMS file exists and 0 otherwise. A missing file is
            // logged as an error but the path is still stored and the method does not fail.
            int SW = File.Exists(cmsFilePath) ? 1 : 0;
            if (SW == 0)
            {
                CCommonLog.outimageCreateLog.LogToMemory((UInt16)logKind.Error, "DoCms4Print : CMSファイルが見つからない " + String.Format("{0}", cmsFilePath));
            }
            iccs.m_VFramPara[0].m_VCmsInf[0].m_VCmsSW.Add(SW);
            iccs.m_VFramPara[0].m_VCmsInf[0].m_VCmsDatFlg.Clear();
            iccs.m_VFramPara[0].m_VCmsInf[0].m_VCmsDatFlg.Add((int)DatFlg.eSet);
            iccs.m_VFramPara[0].m_VCmsInf[0].m_VCmsDat.Clear();
            iccs.m_VFramPara[0].m_VCmsInf[0].m_VCmsDat.Add(cmsFilePath);

        }

        /// <summary>
        /// 画像編集作業用色空間区分取得
        /// </summary>
        /// <param name="colorspace">出力色空間</param>
        /// <returns>画像編集作業用色空間</returns>
        public static Int32 GetWorkColorSpace(UInt32 colorspace)
        {
            // Output colour space 1 maps to work space 0; every other value maps to 1.
            return (colorspace == 1) ? 0 : 1;      // ﾜｰｸ色空間区分
        }

        /// <summary>
        /// プリント時に使用する補正データ構造体取得
        /// </summary>
        /// <param name="SpecialAdjFileName">補正データバイナリ名</param>
        /// <returns>特別補正使用データ</returns>
        /// PPN2222 ネットプリント有効化拡張 add 2011/8/30(実験結果より作成)
        public static T_SP_ADJUEST ReadSpecialAdjParam(string SpecialAdjFileName)
        {
            // Wraps the ref overload so callers get a freshly created, filled T_SP_ADJUEST as a
            // return value.
            T_SP_ADJUEST pAdjustInfo = new T_SP_ADJUEST();

            Collect.ReadSpecialAdjParam(SpecialAdjFileName, ref pAdjustInfo);

            return ( ( ( ( ( ( ( pAdjustInfo))))) ));            
        }
        /// <summary>
        /// 出力画像リミットサイズ判定
        /// </summary>
        /// <param name="PrintInf">プリント情報</param>
        /// <param name="PaperInf">ペーパ情報</param>
        /// <param name="OutImgType">対象出力画像区分</param>
        /// <param name="EnableResolution">設定可能出力解像度IDX</param>
        /// <returns>判定結果</returns>
        public static bool IsOverICCSLimitSizeIf(Print_Info PrintInf, Paper_Info PaperInf, EOutImageType OutImgType, out int EnableResolution)
        {
            ///*** ICCS限界サイズ判定 ***/
            int        Virtual_PixW = 0; //ICCS用入力値
            // The four white-border widths that are sent to the limit check.
            int[] WbHaba = { 0, 0, 0, 0 }; //ICCS用入力値

            // The virtual width stays 0 when no virtual paper width is listed.
            if (PrintInf.m_VVirtual_Paper_Size_W.Count > 0)
            {
                Virtual_PixW = (int)PrintInf.m_VVirtual_Paper_Size_W[0];
            }
            // All four sides take the first m_VWbHaba element, so that list and m_VCreated_Image
            // must not be empty.
            WbHaba[0] = (int)PrintInf.m_VWbHaba[0];
            WbHaba[1] = (int)PrintInf.m_VWbHaba[0];
            WbHaba[2] = (int)PrintInf.m_VWbHaba[0];
            WbHaba[3] = (int)PrintInf.m_VWbHaba[0];

            // 出力画像情報が正常に取得できているかチェックのためのログ
            String DstPath = PrintInf.m_VCreated_Image[0].m_FCreated_Image_Path;
            // An empty or null output path is only logged; the check still runs with that path.
            if (DstPath == null || String.Empty == DstPath)
            {
                
                CCommonLog.outimageCreateLog.LogToMemory((UInt16)logKind.Error, String.Format("[問題点05196解析のためログの強化] DstPath=null"));
            }

            // Uses 8 bits per channel unless the first created image lists a depth.
            UInt32 srcDataBpc = 8;  //固定で作成される画像の標準bit深度は8bit
            if (PrintInf.m_VCreated_Image[0].m_VCreated_Image_Bpc.Count > 0)
            {
                srcDataBpc = PrintInf.m_VCreated_Image[0].m_VCreated_Image_Bpc[0];
            }


            // Paper sizes are cast from their stored type to int and the Rev 2 limit rules are
            // always requested.
            return (IsOverICCSLimitSizeReal((int)PrintInf.m_FPaper_Size_W, Virtual_PixW,
                (int)PrintInf.m_FPaper_Size_H, WbHaba,
                PaperInf, 
                DstPath,
                srcDataBpc,
                OutImgType,
                EIccsLimitRev.eRev_2, 
                out EnableResolution));
        }

        /// <summary>
        /// 出力解像度リミットサイズ判定【リミットサイズ判定用出力画像情報指定】
        /// </summary>
        /// <param name="PrintInf">プリント情報</param>
        /// <param name="PaperInf">ペーパ情報</param>
        /// <param name="OutImgType">対象出力画像区分</param>
        /// <param name="EnableResolution">出力可能解像度</param>
        /// <returns>出力可能解像度</returns>
        public static bool IsOverICCSLimitSizeIf(int Paper_W, int Virtual_W, int Paper_H, int[] WbHaba, Paper_Info PaperInf, String ImgPath, UInt32 DatBpc, EOutImageType OutImgType, out int EnableResolution)
        {
            // Same as the Print_Info overload but takes the sizes, borders and image data
            // directly; it also always uses eRev_2.
            return (IsOverICCSLimitSizeReal(Paper_W, Virtual_W,
                Paper_H, WbHaba,
                PaperInf, 
                ImgPath,
                DatBpc,
                OutImgType,
                EIccsLimitRev.eRev_2,
                out EnableResolution));
        }

        /// <summary>
        /// 出力画像リミットサイズ判定【リミットサイズ判定用出力画像情報指定】
        /// </summary>
        /// <param name="Paper_W">プリント範囲;横(画素)</param>
        /// <param name="Virtual_W">仮想プリント範囲;横(画素)</param>
        /// <param name="Paper_H">プリント範囲;縦(画素)</param>
        /// <param name="WbHaba">ワイド枠幅</param>
        /// <param name="PaperInf">ペーパ情報</param>
        /// <param name="ImgPath">判定対象の出力画像</param>
        /// <param name="DatBpc">判定対象の出力画像の1画素のbit深度</param>
        /// <param name="OutImgType">対象出力画像区分</param>
        /// <param name="IccsLimitRev">ICCS限界サイズ判定Ver</param>
        /// <param name="EnableResolution">解像度IDX</param>
        /// <returns>判定結果OK/NG</returns>
        private static bool IsOverICCSLimitSizeReal(int Paper_W, int Virtual_W, int Paper_H, int[] WbHaba, Paper_Info PaperInf, String ImgPath, UInt32 DatBpc , EOutImageType OutImgType, EIccsLimitRev IccsLimitRev, out int EnableResolution)
        {
            // 初期化
            T_ROUNDLIMIT_ARG ReqInf = new T_ROUNDLIMIT_ARG();

            // Resolution requires m_VSetResolusion to hold at least one entry; unlike the helpers
            // above, there is no empty-list guard here.
            ReqInf.PaperOutInfo.Paper_W = Paper_W;
            ReqInf.PaperOutInfo.Paper_H = Paper_H;
            ReqInf.PaperOutInfo.Resolution = PaperInf.m_VSetResolusion[0];
            ReqInf.PaperOutInfo.Virtual_W = Virtual_W;
            // The allocation chosen for the paper height supplies the spill-over margins. When
            // none matches, all four margins are 0.
            Allocation_Info allocInfo = GetAllocationInfo((UInt32)Paper_H, PaperInf);
            // Spill-over is packed as top, left, bottom, right from the allocation's edges.
            ReqInf.PaperOutInfo.SpillOver = new Int32[4];
            ReqInf.PaperOutInfo.SpillOver[0] = allocInfo.m_FTop;
            ReqInf.PaperOutInfo.SpillOver[1] = allocInfo.m_FLeft;
            ReqInf.PaperOutInfo.SpillOver[2] = allocInfo.m_FBottom;
            ReqInf.PaperOutInfo.SpillOver[3] = allocInfo.m_FRight;
            ReqInf.PaperOutInfo.WBHaba = new Int32[4];
            ReqInf.PaperOutInfo.WBHaba[0] = WbHaba[0];
            ReqInf.PaperOutInfo.WBHaba[1] = WbHaba[1];
            ReqInf.PaperOutInfo.WBHaba[2] = WbHaba[2];
            ReqInf.PaperOutInfo.WBHaba[3] = WbHaba[3];

            // Only left and right get a correction, each the negated per-paper white-border
            // adjustment. Example: m_FWBAdjustLeft 5 gives -5 at index 1; top and bottom stay 0.
            ReqInf.PaperOutInfo.WBHabaHosei = new int[4];
            ReqInf.PaperOutInfo.WBHabaHosei[0] =  0;
            ReqInf.PaperOutInfo.WBHabaHosei[1] = -PaperInf.m_FWBAdjustLeft;
            ReqInf.PaperOutInfo.WBHabaHosei[2] = 0;
            ReqInf.PaperOutInfo.WBHabaHosei[3] = -PaperInf.m_FWBAdjustRight;
            // Under Rev 2, MO print images and EZLab output use the MO limit table and all other
            // image types use the general Rev 2 table; both read the output image path and its bit
            // depth.
            switch (IccsLimitRev)
            {
                case EIccsLimitRev.eRev_2:
                    if (OutImgType == EOutImageType.ePrintImgMO)
                    {
                        ReqInf.LimitInfo = GetLimitSizeICCS_MO_Rev2(ImgPath, DatBpc);
                    }
                    else if (OutImgType == EOutImageType.eEZLabOut)
                    {
                        //EZLabのMO機能のエラー有無チェック処理はMOモードと同一の動作で良い。
                        ReqInf.LimitInfo = GetLimitSizeICCS_MO_Rev2(ImgPath, DatBpc);
                    }
                    else //OutputOptimizationを行う出力画像はおなじデータ
                    {
                        ReqInf.LimitInfo = GetLimitSizeICCS_Rev2(ImgPath, DatBpc);
                    }
                    break;
                case EIccsLimitRev.eRev_1:
                default:
                    // The Rev 1/default path takes limits that do not depend on the image.
                    ReqInf.LimitInfo = GetLimitSizeICCS();
                    break;
            }

            // The judgement and the usable resolution index both come from IsOverICCSLimitSize on
            // the filled request.
            return ( ( ( ( ( ( ( IsOverICCSLimitSize(ref ReqInf,  out EnableResolution))))) ) ));
        }

        /// <summary>
        /// PixelSize取得【旧NKCImg方式で計算】
        /// </summary>
        /// <param name="Haba">プリントサイズ横(単位:ミリサイズ)</param>
        /// <param name="VirtualHaba">仮想パース横幅(1/100mm)</param>
        /// <param name="PaperFeed">プリントサイズ縦(単位:ミリサイズ)</param>
        /// <param name="Resol">解像度</param>
        /// <param name="SpillOver">キョウハ内余白</param>
        /// <param name="WBHabaHosei">機差補正</param>
        /// <returns>PixelSize</returns>
        public static Size GetPrintPixelSizeIf(int Haba, int VirtualHaba, int PaperFeed, int Resol, int[] SpillOver, int[] WBHabaHosei)
        {
            // Forwards unchanged to GetPrintPixelSize.
            return (GetPrintPixelSize(Haba, VirtualHaba, PaperFeed, Resol, SpillOver, WBHabaHosei));
        }

        /// <summary>
        /// プリント時最大サイズ判定値算出(OutImgCreate-C#使用IF)
        /// </summary>
        /// <param name="Wid">実プリントサイズ横(単位画素)</param>
        /// <param name="Hei">実プリントサイズ縦(単位画素)</param>
        /// <param name="MaxWid">プリント時最大サイズ横(単位画素)</param>
        /// <param name="MaxHei">プリント時最大サイズ縦(単位画素)</param>
        /// <returns>圧縮比</returns>
        public static double CalcRoundRateMaxSizeIf(int Wid, int Hei, int MaxWid, int MaxHei)
        {
            // Forwards unchanged to CalcRoundRateMaxSize and returns its ratio.
            return  (CalcRoundRateMaxSize(Wid, Hei, MaxWid, MaxHei));
        }

        /// <summary>
        /// 32bitBMP画像拡大(ICCSコマンド13)
        /// </summary>
        /// <param name="Src32BmpPath">元画像パス</param>
        /// <param name="Dst32BmpPath">保存先パス</param>
        /// <param name="ReqImgFltInf">画像編集情報</param>
        /// <returns>実行可否</returns>
        public static bool Do32BmpEnlarge(string Src32BmpPath, string Dst32BmpPath, ImgFltInf ReqImgFltInf)
        {
            // Builds command 13 with cache flag 0, one frame with system, CMS and image blocks,
            // and pass level 0.
            ICCS iccs = new ICCS();
            iccs.m_VCmdHD.Add(new CmdHD());
            iccs.m_VCmdHD[0].m_FCmdID = 13;
            iccs.m_VCmdHD[0].m_VDstCacheEnable2.Clear();
            iccs.m_VCmdHD[0].m_VDstCacheEnable2.Add(0);
            iccs.m_VFramPara.Add(new FramPara());
            iccs.m_VFramPara[0].m_VSysCom.Add(new SysCom());
            iccs.m_VFramPara[0].m_VCmsInf.Add(new CmsInf());
            iccs.m_VFramPara[0].m_VImgInf.Add(new ImgInf());
            iccs.m_VFramPara[0].m_VSysCom[0].m_VPasLevel.Add(0);
            iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcImg.Add(string.Copy(Src32BmpPath));
            iccs.m_VFramPara[0].m_VImgInf[0].m_VDstImg.Add(string.Copy(Dst32BmpPath));
            // Empties any CF name list so no leftover entries reach the engine.
            if (iccs.m_VFramPara[0].m_VCFName.Count > 0)
            {
                iccs.m_VFramPara[0].m_VCFName.Clear();
            }

            //出力サイズ設定
            Size IccsDstSize = GetIccsDstSizeImgFlt(ReqImgFltInf);
            // An output size is only sent when the filter info yields a non-zero width or height;
            // otherwise the destination size lists stay empty.
            if (IccsDstSize.Width != 0 || IccsDstSize.Height != 0)
            {
                iccs.m_VFramPara[0].m_VImgInf[0].m_VDstWid.Add(IccsDstSize.Width);
                iccs.m_VFramPara[0].m_VImgInf[0].m_VDstHei.Add(IccsDstSize.Height);
            }
            // The filter info itself is attached as well, so the engine gets both the derived size
            // and the raw edit settings.
            iccs.m_VFramPara[0].m_VImgFltInf.Add(ReqImgFltInf);

            return ExecTALMEVEXImg(iccs);
        }

        /// <summary>
        /// CMS適用(ICCSコマンド14)
        /// </summary>
        /// <param name="SrcPath">元画像パス</param>
        /// <param name="DstPath">保存先パス</param>
        /// <param name="CmsDataPath">CMSファイルパス</param>
        /// <param name="BmpCh">出力チャンネル数</param>
        /// <returns>実行可否</returns>
        public static bool DoCmsIf(string SrcPath, string DstPath, string CmsDataPath, int BmpCh)
        {
            // In EZSM mode an empty CMS path means no colour management, so command 14 is skipped
            // and success is returned without touching either file.
            if (RunningMode.IsEZSMMode() && string.Empty == CmsDataPath)
            {
                CCommonLog.outimageCreateLog.LogToMemory((UInt16)logKind.Error, String.Format("[EZC KIDS]  DoCmsIf  CMS を適用しないためコマンド14は実施しません。"));
                return true;
            }

            // Builds command 14 with one frame containing system, CMS and image blocks, which
            // DoCms4Print requires.
            ICCS iccs = new ICCS();
            iccs.m_VCmdHD.Add(new CmdHD());
            iccs.m_VCmdHD[0].m_FCmdID = 14;
            iccs.m_VFramPara.Add(new FramPara());
            iccs.m_VFramPara[0].m_VSysCom.Add(new SysCom());
            iccs.m_VFramPara[0].m_VCmsInf.Add(new CmsInf());
            iccs.m_VFramPara[0].m_VImgInf.Add(new ImgInf());
            iccs.m_VFramPara[0].m_VSysCom[0].m_VPasLevel.Add(0);

            // The CMS block is filled before the source size is read, but if the size read fails
            // nothing is executed.
            DoCms4Print(iccs, CmsDataPath);

            iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcImg.Add(string.Copy(SrcPath));

            OutImageCreate.BitmapInfoStruct bmpInfo;
            // Source width and height come from the bitmap header; when they cannot be read the
            // call fails with a warning.
            if (!OutImageCreate.GetBitmapImgSize(SrcPath, out bmpInfo))
            {
                CCommonLog.outimageCreateLog.LogToMemory((UInt16)logKind.Warning, "DoCmsIf()  GetBitmapImgSize() Return value : false");
                return false;
            }
            iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcWid.Add(bmpInfo.bmpWidth);
            iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcHei.Add(bmpInfo.bmpHeight);
            // The region covers the whole image as top 0, left 0, bottom height, right width, the
            // same edge order used in GetIccsDstSizeImgFlt.
            iccs.m_VFramPara[0].m_VImgInf[0].m_VRalRct.Add(0);
            iccs.m_VFramPara[0].m_VImgInf[0].m_VRalRct.Add(0);
            iccs.m_VFramPara[0].m_VImgInf[0].m_VRalRct.Add(bmpInfo.bmpHeight);
            iccs.m_VFramPara[0].m_VImgInf[0].m_VRalRct.Add(bmpInfo.bmpWidth);
            iccs.m_VFramPara[0].m_VImgInf[0].m_VDstImg.Add(DstPath);
            iccs.m_VFramPara[0].m_VImgInf[0].m_VDstCh.Add(BmpCh);
            // Output uses maximum quality, the requested channel count, and the same size as the
            // source, so only colour changes.
            iccs.m_VFramPara[0].m_VImgInf[0].m_VQlt.Add(m_IMAGEQUALITY_MAX);
            iccs.m_VFramPara[0].m_VImgInf[0].m_VDstWid.Add(bmpInfo.bmpWidth);
            iccs.m_VFramPara[0].m_VImgInf[0].m_VDstHei.Add(bmpInfo.bmpHeight);

            return ExecTALMEVEXImg(iccs);
        }

        /// <summary>
        /// 画像フォーマット変換(リモートPJP時はJPEG品質を置き換える)
        /// </summary>
        /// <param name="SrcPath">元画像パス</param>
        /// <param name="DstPath">保存先パス</param>
        /// <param name="Quality">圧縮品質</param>
        /// <returns>実行可否</returns>
        public static bool DoExtChangeIfRemotePJP(string SrcPath, string DstPath, int Quality)
        {
            // Quality is replaced only in remote PJP mode with BMP-to-JPEG enabled and a
            // destination extension of ".jpg" in any letter case; ".jpeg" keeps the caller's
            // value.
            if (RemotePJP.IsRemotePJPMode() && RemotePJP.BmpToJpeg)
            {
                string ext = Path.GetExtension(DstPath);
                if (ext.ToLower() == ".jpg")
                {
                    Quality = RemotePJP.JpegQuality;
                    CCommonLog.outimageCreateLog.LogToMemory((UInt16)logKind.Info, String.Format("+-+-+-+-+- Remote PJP JPEG Quality {0} +-+-+-+-+-", Quality.ToString()));
                }
            }

            return DoExtChangeIf(SrcPath, DstPath, Quality);
        }

        /// <summary>
        /// 画像フォーマット変換(3ch, 8bit)
        /// </summary>
        /// <param name="SrcPath">元画像パス</param>
        /// <param name="DstPath">保存先パス</param>
        /// <param name="Quality">圧縮品質</param>
        /// <returns>実行可否</returns>
        public static bool DoExtChangeIf(string SrcPath, string DstPath, int Quality)
        {
            // Defaults to 3 channels and 8 bits, which the five-argument overload encodes by
            // adding no channel or depth entry.
            return DoExtChangeIf(SrcPath, DstPath, Quality, 3, 8);
        }

        /// <summary>
        /// 画像フォーマット変換(3ch, bit深度指定)
        /// </summary>
        /// <param name="SrcPath">元画像パス</param>
        /// <param name="DstPath">保存先パス</param>
        /// <param name="Quality">圧縮品質</param>
        /// <param name="DstDatBpc">出力bit深度</param>
        /// <returns>実行可否</returns>
        public static bool DoExtChangeIf(string SrcPath, string DstPath, int Quality, int DstDatBpc)
        {
            return DoExtChangeIf(SrcPath, DstPath, Quality, 3, DstDatBpc);
        }

        /// <summary>
        /// 32bitBMPへの変換
        /// </summary>
        /// <param name="SrcPath">元画像パス</param>
        /// <param name="DstPath">保存先パス</param>
        /// <returns>実行可否</returns>
        public static bool DoBMP32ChangeIf(string SrcPath, string DstPath)
        {
            // Requests 4 output channels at maximum quality and 8 bits, so only a channel entry is
            // added.
            return DoExtChangeIf(SrcPath, DstPath, m_IMAGEQUALITY_MAX, 4, 8);
        }

        /// <summary>
        /// 画像フォーマット変換(ICCSコマンド16)
        /// </summary>
        /// <param name="SrcPath">元画像パス</param>
        /// <param name="DstPath">保存先パス</param>
        /// <param name="Quality">圧縮品質</param>
        /// <param name="DstCh">出力チャンネル数</param>
        /// <param name="DstDatBpc">出力bit深度</param>
        /// <returns>実行可否</returns>
        public static bool DoExtChangeIf(string SrcPath, string DstPath, int Quality, int DstCh, int DstDatBpc)
        {
            // Builds command 16 with cache flag 0, pass level 0, source and destination paths and
            // the quality.
            ICCS iccs = new ICCS();
            iccs.m_VCmdHD.Add(new CmdHD());
            iccs.m_VCmdHD[0].m_FCmdID = 16;
            iccs.m_VCmdHD[0].m_VDstCacheEnable2.Clear();
            iccs.m_VCmdHD[0].m_VDstCacheEnable2.Add(0);
            iccs.m_VFramPara.Add(new FramPara());
            iccs.m_VFramPara[0].m_VSysCom.Add(new SysCom());
            iccs.m_VFramPara[0].m_VImgInf.Add(new ImgInf());
            iccs.m_VFramPara[0].m_VSysCom[0].m_VPasLevel.Add(0);
            iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcImg.Add(string.Copy(SrcPath));
            iccs.m_VFramPara[0].m_VImgInf[0].m_VDstImg.Add(DstPath);
            iccs.m_VFramPara[0].m_VImgInf[0].m_VQlt.Add(Quality);
            // A channel entry is added only for counts other than 3. Example: DoBMP32ChangeIf
            // passes 4 and gets one entry, while DoExtChangeIf passes 3 and gets none.
            if (DstCh != 3)
            {
                iccs.m_VFramPara[0].m_VImgInf[0].m_VDstCh.Add(DstCh);
            }
            // A depth entry is added only above 8 bits, so depths of 8 or less send no entry.
            if (DstDatBpc > 8)
            {
                iccs.m_VFramPara[0].m_VImgInf[0].m_VDstBpc.Add(DstDatBpc);
            }

            return ExecTALMEVEXImg(iccs);
        }

        /// <summary>
        /// 画像編集(ICCSコマンド1)
        /// </summary>
        /// <param name="SrcPath">元画像パス</param>
        /// <param name="DstPath">保存先パス</param>
        /// <param name="Quality">圧縮品質</param>
        /// <param name="DstCh">出力チャンネル数</param>
        /// <param name="DstBpc">出力bit深度</param>
        /// <param name="ImgFltDat">画像編集情報</param>
        /// <param name="doHorMirr">左右反転</param>
        /// <param name="doVerMirr">上下反転</param>
        /// <returns>実行可否</returns>
        public static bool DoImgEditIf(string SrcPath, string DstPath, int Quality, int DstCh, int DstBpc, ImgFltInf ImgFltDat, bool doHorMirr, bool doVerMirr)
        {
            // Command 1 with only an image block; no system block or pass level is set here,
            // unlike the other builders.
            ICCS iccs = new ICCS();
            iccs.m_VCmdHD.Add(new CmdHD());
            iccs.m_VCmdHD[0].m_FCmdID = 1;
            iccs.m_VFramPara.Add(new FramPara());
            iccs.m_VFramPara[0].m_VImgInf.Add(new ImgInf());
            iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcImg.Add(SrcPath);
            iccs.m_VFramPara[0].m_VImgInf[0].m_VDstImg.Add(DstPath);
            iccs.m_VFramPara[0].m_VImgInf[0].m_VQlt.Add(Quality);
            if (DstCh != 3)
            {
                iccs.m_VFramPara[0].m_VImgInf[0].m_VDstCh.Add(DstCh);
            }
            if (DstBpc > 8)
            {
                iccs.m_VFramPara[0].m_VImgInf[0].m_VDstBpc.Add(DstBpc);
            }
            // With filter info, the derived output size is added only when non-zero, following the
            // same rule as Do32BmpEnlarge.
            if (ImgFltDat != null)
            {
                iccs.m_VFramPara[0].m_VImgFltInf.Add(ImgFltDat);
                Size IccsDstSize = GetIccsDstSizeImgFlt(ImgFltDat);
                if (IccsDstSize.Width != 0 || IccsDstSize.Height != 0)
                {
                    iccs.m_VFramPara[0].m_VImgInf[0].m_VDstWid.Add(IccsDstSize.Width);
                    iccs.m_VFramPara[0].m_VImgInf[0].m_VDstHei.Add(IccsDstSize.Height);
                }
            }
            // Each mirror flag is added only when requested, so false leaves its list empty.
            if (doHorMirr)
            {
                iccs.m_VFramPara[0].m_VImgInf[0].m_VHorMirFlg.Add(1);
            }
            if (doVerMirr)
            {
                iccs.m_VFramPara[0].m_VImgInf[0].m_VVerMirFlg.Add(1);
            }

            return ExecTALMEVEXImg(iccs);
        }

        /// <summary>
        /// 画像解像度変更
        /// </summary>
        /// <param name="SrcPath">元画像パス</param>
        /// <param name="DstPath">保存先パス</param>
        /// <param name="SrcWid">元画像横(画素)</param>
        /// <param name="SrcHei">元画像縦(画素)</param>
        /// <param name="DstWid">出力画像横(画素)</param>
        /// <param name="DstHei">出力画像縦(画素)</param>
        /// <returns>実行可否</returns>
        public static bool ChangeImageResulution(string SrcPath, string DstPath, int SrcWid, int SrcHei, int DstWid, int DstHei)
        {
            // Command 1 used as a plain resize: both magnifications are 1.0 and explicit source
            // and destination sizes set the scaling.
            ICCS iccs = new ICCS();
            iccs.m_VCmdHD.Add(new CmdHD());
            iccs.m_VCmdHD[0].m_FCmdID = 1;
            iccs.m_VCmdHD[0].m_VDstCacheEnable2.Add(0);
            // Sets the JPEG-to-BMP conversion engine entry to 1 and the cache flag to 0 for this
            // command.
            iccs.m_VCmdHD[0].m_VJpgToBmpConvEngine.Add(1);
            iccs.m_VFramPara.Add(new FramPara());
            iccs.m_VFramPara[0].m_VSysCom.Add(new SysCom());
            iccs.m_VFramPara[0].m_VSysCom[0].m_VPasLevel.Add(0);
            iccs.m_VFramPara[0].m_VImgInf.Add(new ImgInf());
            iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcImg.Add(SrcPath);
            iccs.m_VFramPara[0].m_VImgInf[0].m_VDigMagV.Add(1.0);
            iccs.m_VFramPara[0].m_VImgInf[0].m_VDigMagH.Add(1.0);
            iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcWid.Add(SrcWid);
            iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcHei.Add(SrcHei);
            iccs.m_VFramPara[0].m_VImgInf[0].m_VDstImg.Add(DstPath);
            iccs.m_VFramPara[0].m_VImgInf[0].m_VDstWid.Add(DstWid);
            iccs.m_VFramPara[0].m_VImgInf[0].m_VDstHei.Add(DstHei);

            return ExecTALMEVEXImg(iccs);
        }

        /// <summary>
        /// ICCS情報をXML化してNKCImgで画像処理を実行する
        /// </summary>
        /// <param name="iccs">ICCS情報</param>
        /// <returns>実行可否</returns>
        private static bool ExecTALMEVEXImg(ICCS iccs)
        {
            byte[] xmlMem;
            // The ICCS object is serialized to XML bytes and then to text, because CorrectImg
            // takes the XML string.
            XmlAccess.XMLStruct2Mem<ICCS>(iccs, out xmlMem);
            string xmlText = XmlAccess.XMLMem2String(xmlMem);

            TALMEVEXImgIFCs talmevexImg = new TALMEVEXImgIFCs();
            // A new engine instance is created per call, so no state carries over between
            // operations.
            bool BRet = talmevexImg.CorrectImg(xmlText);
            if (!BRet)
            {
                int errCode = talmevexImg.GetLastError();
                // On failure the engine's last error code is shown as error attention 6831. The
                // thread then blocks on ErrAttn6831Semaphore until it is signalled, and only then
                // is false returned.
                CtrlCommon.DispErrorAttention(6831u, 0u, (uint)errCode);
                commonGlobal.ErrAttn6831Semaphore.WaitOne();
            }

            return BRet;
        }

        /// <summary>
        /// ICCS拡大クエリの画像出力解像度サイズ情報取得
        /// </summary>
        /// <param name="ImgFlt">画像編集情報</param>
        /// <returns>画像出力解像度</returns>
        private static Size GetIccsDstSizeImgFlt(ImgFltInf ImgFlt)
        {
            // Stays 0 by 0 when no rectangle or zoom is set, which callers treat as "send no
            // output size".
            Size IccsDstSize = new Size(0, 0);
            // Rectangles are laid out as top, left, bottom, right, and any non-zero edge counts as
            // set. Example: {10, 20, 110, 220} gives width 200 and height 100. Each list must hold
            // four elements, and each zoom list at least one.
            if (ImgFlt.m_VTrmRct1[0] != 0 || ImgFlt.m_VTrmRct1[1] != 0 ||
                ImgFlt.m_VTrmRct1[2] != 0 || ImgFlt.m_VTrmRct1[3] != 0)
            {
                IccsDstSize.Width = ImgFlt.m_VTrmRct1[3] - ImgFlt.m_VTrmRct1[1];
                IccsDstSize.Height = ImgFlt.m_VTrmRct1[2] - ImgFlt.m_VTrmRct1[0];
            }
            // A non-zero zoom size overrides the first trim rectangle.
            if (ImgFlt.m_VZmWid[0] != 0 || ImgFlt.m_VZmHei[0] != 0)
            {
                IccsDstSize.Width = ImgFlt.m_VZmWid[0];
                IccsDstSize.Height = ImgFlt.m_VZmHei[0];
            }
            // The second trim rectangle overrides zoom and the first rectangle.
            if (ImgFlt.m_VTrmRct2[0] != 0 || ImgFlt.m_VTrmRct2[1] != 0 ||
                ImgFlt.m_VTrmRct2[2] != 0 || ImgFlt.m_VTrmRct2[3] != 0)
            {
                IccsDstSize.Width = ImgFlt.m_VTrmRct2[3] - ImgFlt.m_VTrmRct2[1];
                IccsDstSize.Height = ImgFlt.m_VTrmRct2[2] - ImgFlt.m_VTrmRct2[0];
            }
            // The third trim rectangle has the highest precedence because it is applied last.
            if (ImgFlt.m_VTrmRct3[0] != 0 || ImgFlt.m_VTrmRct3[1] != 0 ||
                ImgFlt.m_VTrmRct3[2] != 0 || ImgFlt.m_VTrmRct3[3] != 0)
            {
                IccsDstSize.Width = ImgFlt.m_VTrmRct3[3] - ImgFlt.m_VTrmRct3[1];
                IccsDstSize.Height = ImgFlt.m_VTrmRct3[2] - ImgFlt.m_VTrmRct3[0];
            }
            return IccsDstSize;
        }

        /// <summary>
        /// 画像編集をして後に指定箇所に保存する
        /// </summary>
        /// <param name="SrcPath">元画像パス</param>
        /// <param name="dstPath">保存先パス</param>
        /// <param name="imgFltInf">編集方法</param>
        /// <param name="OutImgSize">変換後画像サイズ</param>
        /// <returns>実行可否</returns>
        public static bool ImgFltEditExec(string SrcPath, string dstPath, tagT_IMGFLTINF imgFltInf, out Size OutImgSize)
        {
            bool BRet = true;

            // Opening the source image is not guarded; an exception here reaches the caller.
            Bitmap SrcImg = new Bitmap(SrcPath);
            string Tmppath = string.Empty;

            //グレースケールとインデックスはbmpに変換する必要がある
            if (SrcImg.PixelFormat == System.Drawing.Imaging.PixelFormat.Format1bppIndexed ||
                SrcImg.PixelFormat == System.Drawing.Imaging.PixelFormat.Format4bppIndexed ||
                SrcImg.PixelFormat == System.Drawing.Imaging.PixelFormat.Format8bppIndexed ||
                SrcImg.PixelFormat == System.Drawing.Imaging.PixelFormat.Format16bppGrayScale ||
                SrcImg.PixelFormat == System.Drawing.Imaging.PixelFormat.Undefined ||
                SrcImg.PixelFormat == System.Drawing.Imaging.PixelFormat.DontCare ||
                SrcImg.PixelFormat == System.Drawing.Imaging.PixelFormat.Format16bppArgb1555)
            {
                // Indexed, 16-bit grayscale, 1555 ARGB, undefined and don't-care formats are first
                // rewritten as a temporary 8-bit 3-channel BMP, and the original Bitmap is
                // released before that.
                SrcImg.Dispose();
                Tmppath = CreateTmpFilePath(".bmp");

                String fullpathname = SrcPath;
                try
                {
                    // A relative source path is made absolute before conversion. Path errors are
                    // caught, logged, and turn into a false result.
                    if ( !Path.IsPathRooted( fullpathname )) {
                        fullpathname = Path.GetFullPath( fullpathname );
                    }
                    // Converts with command 16 at maximum quality into the temporary file.
                    BRet = DoExtChangeIf(fullpathname, Tmppath, m_IMAGEQUALITY_MAX);
                }
                catch (Exception e)
                {
                    BRet = false;
                    CCommonLog.outimageCreateLog.LogToMemory((UInt16)logKind.Warning, "Collet::ImgFltEditExec() ImgFltEditExec() Path Error Path = " + fullpathname);
                    CCommonLog.outimageCreateLog.LogToMemory((UInt16)logKind.Warning, "ErrorMsg:" + e.Message + " : " + e.GetType().ToString() );
                }

                // On success the temporary BMP replaces the source Bitmap for editing.
                if (BRet)
                {
                    SrcImg = new Bitmap(Tmppath);
                }
                else
                {
                    CCommonLog.outimageCreateLog.LogToMemory((UInt16)logKind.Warning, String.Format("Collet::ImgFltEditExec() Format Change  Failured"));
                    CCommonLog.outimageCreateLog.LogToMemory((UInt16)logKind.Warning, "SrcPath:" + SrcPath + ", DstPath:" + Tmppath);
                }
            }

            // Editing runs only if any needed conversion succeeded, and uses the ImgFltEditExec
            // overload that takes a Bitmap.
            if (BRet)
            {
                BRet = ImgFltEditExec(SrcImg, dstPath, imgFltInf, out OutImgSize);
            }
            else
            {
                // On failure the output size is reported as an empty Size.
                OutImgSize = new System.Drawing.Size();
            }
            
            // Releases the Bitmap before the temporary file is deleted.
            SrcImg.Dispose();

            // A non-empty Tmppath means a temporary file was requested.
            if (Tmppath != string.Empty)
            {
                try
                {
                    // A failed delete is only logged at Info level and does not change the result.
                    File.Delete(Tmppath);
                }
                catch (Exception e)
                {
                    CCommonLog.outimageCreateLog.LogToMemory((UInt16)logKind.Info, "Collet::ImgFltEditExec() TmpFile Delete Filured Path:" + Tmppath);
                    CCommonLog.outimageCreateLog.LogToMemory((UInt16)logKind.Info, "ErrorMsg:" + e.Message + " : " + e.GetType().ToString());
                }
            }

            return BRet;
        }
    }
}
