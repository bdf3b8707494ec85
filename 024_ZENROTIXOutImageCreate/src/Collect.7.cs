/*
 * Computes the pixel geometry for placing an image on print paper, and prepares and runs
 * image-correction commands. Two routines fill a T_OUTFITTING_INFO from print, paper and frame
 * data. One scales margins and resolution by a ratio fitted to a requested output size; the other
 * converts paper and margin sizes straight to pixels at the paper resolution. ICCS command
 * structures are filled from trimming data, written to temp XML files, remapped through
 * MapSpCorrParam and passed to TALMEVEXImgIFCs.CorrectImg, or sent for division when the trim
 * rectangle leaves the source. Angle helpers combine scan, rotation and PJP angles, and test-print
 * helpers size the feed and run one correction per pattern.
 */
using System; 
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Drawing;
using System.Text;

using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.TALMEVEXImgIFCs;
using ZENROTIX.WIN32API;
using XMLACC = ZENROTIX.Controller.Common.XMLACC;

/// <summary>
/// OutImage編集・生成処理
/// </summary>

namespace ZENROTIX.OutImageCreate{
    /// <summary>
    /// 出力画像編集クラス　共通使用データ構造定義
    /// </summary>

    public static partial class Collect {

     /// <summary>
     /// 画像の外郭処理の値を求めて変数に格納する
     /// </summary>
     /// <param name="InW">入力画像サイズW(画素)</param>
     /// <param name="InH">入力画像サイズH(画素)</param>
     /// <param name="ClacAngle_Img">画像編集角度</param>
     /// <param name="printInfo">プリント情報</param>
     /// <param name="paperInfo">出画媒体情報</param>
     /// <param name="frameInfo">フレーム情報</param>
     /// <param name="FilmCode">フィルムコード 非挿しの場合はゼロ</param>
     /// <param name="outImg_W">出力画像サイズW(画素)</param>
     /// <param name="outImg_H">出力画像サイズH(画素)</param>
     /// 出力引数　OutFittingInfo   OUTFITTING情報
        public static void SetCalcCoordinate4PrintImgValue(int InW, int InH, int ClacAngle_Img, XMLACC.Print_Info printInfo, XMLACC.Paper_Info paperInfo, XMLACC.Frame_Info frameInfo, uint FilmCode, out T_OUTFITTING_INFO OutFittingInf, int outImg_W, int outImg_H)
        {
            // The three four-slot arrays are allocated before the try so that the catch path also
            // hands back an object whose arrays exist. Slots follow the order top, left, bottom
            // and right used for the allocation margins below.
            T_OUTFITTING_INFO outFittingInf = new T_OUTFITTING_INFO();
            outFittingInf.SpilOverPix = new int[4];
            outFittingInf.WBHanbaPix = new int[4];
            outFittingInf.WBHanbaHoseiPix = new int[4];           
            try
            {
                outFittingInf.InW = InW;
                outFittingInf.InH = InH;
            
                //ワイド＆ハイ方向のPJP基礎データを作成
                XMLACC.Allocation_Info allocationInfo = new XMLACC.Allocation_Info();
                // The allocation margins come from GetAllocationInfo and replace the freshly
                // constructed instance.
                allocationInfo = GetAllocationInfo(printInfo, paperInfo);
                // resol1 is the first paper resolution truncated to int and treated as tenths of
                // dpi, so 3000 means 300 dpi. This matches the division by 10 below and the int
                // overload of ConverPixfromMm.
                int resol1 = (int)paperInfo.m_VSetResolusion[0];
                outFittingInf.RotAngle = ClacAngle_Img; 

                // 割付情報
                double[] flt_SpilOverPix = new double[4];
                // Margins stay unrounded doubles here and are rounded only after scaling by ratio.
                // For example, m_FTop 50 (5.0 mm) at resol1 3000 gives 50/254*300 ≈ 59.06 px.
                flt_SpilOverPix[0] = (double)(allocationInfo.m_FTop)   / 254 * resol1/10;
                flt_SpilOverPix[1] = (double)(allocationInfo.m_FLeft)  / 254 * resol1/10;
                flt_SpilOverPix[2] = (double)(allocationInfo.m_FBottom)/ 254 * resol1/10;
                flt_SpilOverPix[3] = (double)(allocationInfo.m_FRight) / 254 * resol1/10;

                // ワイド、センターハバ
                double[] flt_WBHanbaPix = new double[4];
                // All four sides take element 0 of m_VWbHaba, and ConverPixfromMm already rounds
                // each to whole pixels, unlike the margins above.
                flt_WBHanbaPix[0] = ConverPixfromMm((int)printInfo.m_VWbHaba[0], resol1);
                flt_WBHanbaPix[1] = ConverPixfromMm((int)printInfo.m_VWbHaba[0], resol1);
                flt_WBHanbaPix[2] = ConverPixfromMm((int)printInfo.m_VWbHaba[0], resol1);
                flt_WBHanbaPix[3] = ConverPixfromMm((int)printInfo.m_VWbHaba[0], resol1);
                int tmp;
                // The swap makes outImg_W the longer requested side, and the ratio and branches
                // below are built on that.
                if (outImg_W < outImg_H)
                {
                    tmp = outImg_W;
                    outImg_W = outImg_H;
                    outImg_H = tmp;
                }

                // 画像作成エリア調整--start 画像編集拡張機能変更対応
                // 印画紙サイズ
                int printpaper_sizeH = (int)printInfo.m_FPaper_Size_H;
                int printpaper_sizeW = (int)printInfo.m_FPaper_Size_W;
                // When a virtual paper width is listed, it replaces the real width in every width
                // calculation of this routine.
                if (printInfo.m_VVirtual_Paper_Size_W.Count > 0)
                {
                    printpaper_sizeW = (int)printInfo.m_VVirtual_Paper_Size_W[0];
                }

                // ロースト時 入力画像 横幅ピクセル
                int inImgPixW_ = ConverPixfromMm(printpaper_sizeH, resol1) + (int)RoundoffProcess(flt_SpilOverPix[0], 0) + (int)RoundoffProcess(flt_SpilOverPix[2], 0);

                // ラント時 入力画像 横幅ピクセル
                int inImgPixW1_;
                // A feed value of 0 takes the rough-feed path, which sizes the width through
                // GetRealPaperHabaPix instead of a plain millimetre conversion.
                if (paperInfo.m_FFeed == 0)     // ROUGH
                {
                    inImgPixW1_ = GetRealPaperHabaPix(printpaper_sizeW, resol1)
                        + (int)RoundoffProcess(flt_SpilOverPix[1], 0) + (int)RoundoffProcess(flt_SpilOverPix[3], 0);
                }
                else
                {
                    inImgPixW1_ = ConverPixfromMm(printpaper_sizeW, resol1)
                        + (int)RoundoffProcess(flt_SpilOverPix[1], 0) + (int)RoundoffProcess(flt_SpilOverPix[3], 0);
                }
                // inImgPixH_ is the larger requested output side, which after the swap is
                // outImg_W.
                int inImgPixH_;
                if (outImg_H > outImg_W)
                {
                    inImgPixH_ = outImg_H;
                }
                else
                {
                    inImgPixH_ = outImg_W;
                }

                // 入力画像 ロング/ショート
                int inMaxPix_;
                // inMaxPix_ is the longer of the two paper extents at native resolution, margins
                // included.
                if (inImgPixW_ > inImgPixW1_)
                {
                    inMaxPix_ = inImgPixW_;
                }
                else
                {
                    inMaxPix_ = inImgPixW1_;
                }

                // 入力＿出力比率
                double ratio = (double)inImgPixH_/ (double)inMaxPix_;

                if (outImg_H > outImg_W)
                {
                    if (inImgPixW_ > inImgPixW1_)
                    {
                        outImg_W = (int)RoundoffProcess(inImgPixW1_ * ratio, 0);
                    }
                    else
                    {
                        outImg_W = (int)RoundoffProcess(inImgPixW_ * ratio, 0);
                    }
                }
                else
                {
                    // The shorter paper extent times ratio becomes outImg_H, so the output keeps
                    // the paper's proportions. Example: extents 1800 and 1200 px with a request of
                    // 3600x2000 give ratio 3600/1800 = 2.0 and outImg_H = 1200*2.0 = 2400,
                    // replacing the requested 2000.
                    if (inImgPixW_ > inImgPixW1_)
                    {
                        outImg_H = (int)RoundoffProcess(inImgPixW1_ * ratio, 0);
                    }
                    else
                    {
                        outImg_H = (int)RoundoffProcess(inImgPixW_ * ratio, 0);
                    }
                }
                // 画像作成エリア調整--end
                for (int i = 0; i < outFittingInf.SpilOverPix.Length; i++)
                {
                    // MG出なら、焼出画像サイズを余白分大きくする
                    outFittingInf.SpilOverPix[i] = (int)RoundoffProcess((double)flt_SpilOverPix[i] * ratio, 0);
                    // Margins and wide widths are scaled by the same ratio and then rounded per
                    // side; the 59.06 px margin at ratio 2.0 becomes 118.
                    outFittingInf.WBHanbaPix[i] = (int)RoundoffProcess((double)flt_WBHanbaPix[i] * ratio, 0);
                }
                //---割り付け枠調整 end

                // ワイド＆ハイ方向のPJP値を更新
                inImgPixW_ = ConverPixfromMm((int)printInfo.m_FPaper_Size_H, resol1)
                    + outFittingInf.SpilOverPix[0]
                    + outFittingInf.SpilOverPix[2]
                    + outFittingInf.WBHanbaPix[0]
                    + outFittingInf.WBHanbaPix[2];

                if (paperInfo.m_FFeed == 0)     // ROUGH
                {
                    inImgPixW1_ = GetRealPaperHabaPix(printpaper_sizeW, resol1)
                        + outFittingInf.SpilOverPix[1]
                        + outFittingInf.SpilOverPix[3]
                        + outFittingInf.WBHanbaPix[1]
                        + outFittingInf.WBHanbaPix[3];
                }
                else
                {
                    inImgPixW1_ = ConverPixfromMm(printpaper_sizeW, resol1)
                        + outFittingInf.SpilOverPix[1]
                        + outFittingInf.SpilOverPix[3]
                        + outFittingInf.WBHanbaPix[1]
                        + outFittingInf.WBHanbaPix[3];
                }

                // 出力   = 入力 + 余白幅
                // 入力画像 ハイ=出力 Over書き込み時 外郭処理がマイナスなので
                outFittingInf.OutH = outImg_H - outFittingInf.SpilOverPix[0] - outFittingInf.SpilOverPix[2];     // Over書き込み
                // 入力画像 ワイド=出力 Over書き込み時 外郭処理がマイナスなので
                outFittingInf.OutW = outImg_W - outFittingInf.SpilOverPix[1] - outFittingInf.SpilOverPix[3];     // Over書き込み


                // A non-zero film code overrides the paper fitting from the print info: panorama
                // film gives 1, and any other film type gives 0.
                int PaperFit = (int)printInfo.m_FPaper_Fitting;
                if (FilmCode != 0)
                {
                    FilmeType rpType;
                    rpType = CheckFilmCode.FilmCodeAnalysis(FilmCode);
                    if (rpType == FilmeType.ePanorama)
                    {
                        PaperFit = 1;
                    }
                    else
                    {
                        PaperFit = 0;
                    }
                }
                outFittingInf.PaperFit = PaperFit;

                // The size rate comes from the first list element, and both trimming values start
                // at 0.
                outFittingInf.SizeRate = (int)printInfo.m_VSizeRate[0];   	//	Size Rate
                outFittingInf.LRTriming = 0;      	//Size Rateが0(F.P)のときに使用
                outFittingInf.UDTriming = 0;      	//Size Rateが0(F.P)のときに使用
                // Only the first GUI info entry is read. An empty adjustment-file list leaves
                // SpAdjFileName null, and otherwise it holds a copy of the first name.
                if (frameInfo.m_VGui_Info[0].m_VSpecialAdjFileName.Count == 0)
                {
                    outFittingInf.SpAdjFileName = null;
                }
                else
                {
                    outFittingInf.SpAdjFileName = string.Copy(frameInfo.m_VGui_Info[0].m_VSpecialAdjFileName[0]);
                }
                // The resolution is scaled by the same ratio as the pixel sizes so that the two
                // stay consistent; for example, 3000 at ratio 2.0 gives 6000.
                outFittingInf.OutputResolution = (int)RoundoffProcess(resol1 * ratio, 0);
                CCommonLog.outimageCreateLog.LogToMemory(LogMessageLevel.INFO, string.Format("[PRINT IMAGE MEDIA]  Resolution = {0}, ratio = {1}, SpAdjFileName = {2}",outFittingInf.OutputResolution, ratio, outFittingInf.SpAdjFileName));
                VarietyFit.CSize LimitSize;
                // LimitFeedFlg is 0 when ExecVarietyFitIF reports true for the height direction,
                // and 1 otherwise.
                if (VarietyFit.ExecVarietyFitIF(printInfo, paperInfo, out LimitSize, (int)VarietyFit.TAG_DIRECTION.TAG_DIRECTION_HEIGHT) == true)
                {
                    // マルチかつロングのとき
                    outFittingInf.LimitFeedFlg = 0;
                }
                else
                {
                    // 一般 or マルチかつショートのとき
                    outFittingInf.LimitFeedFlg = 1;
                }
                // The result is published only at the end of the try. Because an out parameter
                // must be assigned on every path, the catch also assigns the partly filled object.
                OutFittingInf = outFittingInf;
            }
            catch (Exception e)
            {
                // The error is logged to memory with the exception type and stack trace. The
                // caller is not told of the failure beyond the partly filled output.
                CCommonLog.outimageCreateLog.LogToMemory(LogMessageLevel.ERROR, "[PRINT IMAGE MEDIA]  Exception : SetCalcCoordinate4PrintImmgValue()");
                CCommonLog.outimageCreateLog.LogToMemory(LogMessageLevel.ERROR, e.Message + " : " + e.GetType().ToString());
				CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, e.StackTrace);
                OutFittingInf = outFittingInf;
            }
        }
  
        /// <summary>
        /// エリアのナンバーを取得する
        /// </summary>
        /// <param name="InfoFilePath"></param>
        /// <param name="PackFormatNo"></param>
        public static int GetAreaNum(String InfoFilePath, int PackFormatNo)
        {
            // Delegates to GetPutInAreaNumFile and passes its result through unchanged.
            return GetPutInAreaNumFile(InfoFilePath, PackFormatNo);
        }

        /// <summary>
        /// 実紙　上ロールの余白幅を考慮した紙幅pixel
        /// </summary>
        /// <param name="RoughHaba"></param>
        /// <param name="Resol"></param>
        public static int GetRealPaperHabaPix(int RoughHaba, int Resol)
        {
            // Delegates to RealPaperHabaPix; the rough-feed branches in this class use it for the
            // paper width.
            return RealPaperHabaPix(RoughHaba, Resol);
        }

        /// <summary>
        /// テストパターン数分の補正画像を作成する
        /// </summary>
        /// <param name="printInfo">プリントキュー</param>
        /// <param name="paperInfo">出画媒体情報</param>
        /// <param name="pieceInfo">ピース情報</param>
        /// <param name="printerInfo">プリンタ情報</param>
        /// <param name="configInfo">設定情報</param>
        /// <param name="PProfile">プリンタプロファイル</param>
        /// <param name="numTestPattern">テストパターン数</param>
        /// <param name="orderID">オーダーID</param>
        /// <returns></returns>
        public static bool CreateRingImage(XMLACC.Print_Info printInfo
            ,XMLACC.Paper_Info paperInfo
            ,XMLACC.Piece_Info pieceInfo
            ,XMLACC.Printers_Info printerInfo
            ,XMLACC.CONFIGXML configInfo
            ,XMLACC.PRINTERPROFILEINFOXML PProfile
            ,int numTestPattern
            ,String orderID)
        {
            // Runs one correction per test pattern and stops at the first failure. A count of 0 or
            // less returns true without doing any work.
            for (int i = 0; i < numTestPattern; i++)
            {
                ExecCorrectImage_Arg arg = new ExecCorrectImage_Arg();

                arg.printInfo = printInfo;
                arg.paperInfo = paperInfo;
                arg.pieceInfo = pieceInfo;
                arg.printerInfo = printerInfo;
                arg.configInfo = configInfo;
                arg.PProfile = PProfile;
                // Each pattern gets a new argument object with no punch setting, and number set to
                // the zero-based pattern index.
                arg.pchSetting = null;
                arg.number = i;
                arg.Order_ID = orderID;
                bool rt = ExecCorrectImage(arg);
                if (rt == false)
                {
                    return false;
                }
            }
            return true;
        }

        public static int GetTestPrintTotalFeed(XMLACC.Print_Info printInfo,XMLACC.Paper_Info paperInfo, out T_TEST_PRINT_INF pTestPrintParamInfo)
        {
            // The parameters are read from the first adjustment file of the first frame of the
            // first nested created image.
            ReadTestPrintParam(printInfo.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_VSpecialAdjFileName[0], out pTestPrintParamInfo);
            int numTestPattern = pTestPrintParamInfo.PatternNum;
            int totalFeed = pTestPrintParamInfo.Feed * numTestPattern;
            int minPaperLength = GetPaperFeedMin(printInfo, paperInfo);
            int maxPaperLength = GetPaperFeedMax(printInfo, paperInfo);

            // Patterns are dropped one at a time until the feed fits the maximum paper length.
            // Example: Feed 300 with 5 patterns and a maximum of 1000 gives 1500, then 1200, then
            // 900, where the loop stops.
            while (totalFeed > maxPaperLength)
            {   // 最大紙長に収まるまでパターンを減らす
                // The count never falls below 2, so the loop can end with totalFeed still above
                // the maximum.
                if (numTestPattern <= 2)
                {   // パターン2以下は減らせない
                    break;
                }
                numTestPattern--;
                totalFeed = pTestPrintParamInfo.Feed * numTestPattern;
            }
            // A feed below the minimum paper length is raised to it; in the example above, 900
            // becomes 1000 if the minimum is 1000.
            if (totalFeed < minPaperLength)
            {   // 最小紙長で足りた場合は最小紙長で印刷します
                totalFeed = minPaperLength;
            }
            // Only the feed is returned. Decrementing the local count leaves
            // pTestPrintParamInfo.PatternNum at the value read from the file.
            return totalFeed;
        }

        /// <summary>
        /// 画像の外郭処理の値を求めて変数に格納する
        /// </summary>
        /// <param name="InW">入力画像サイズW(画素)</param>
        /// <param name="InH">入力画像サイズH(画素)</param>
        /// <param name="ClacAngle_Img">画像編集角度</param>
        /// <param name="printInfo">プリント情報</param>
        /// <param name="PaperInf">出画媒体情報</param>
        /// <param name="FrameInf">フレーム情報</param>
        /// <param name="FilmCode">フィルムコード 非挿しの場合はゼロ</param>
        /// 出力引数　OutFittingInfo   OUTFITTING情報
        /// <requires>出力画像の幅＝出画紙に連続印画されている方向の幅</requires>
        /// <requires>出力画像の高さ＝出画紙の搬送方向の幅</requires>
        public static void SetCalcCoordinate4PrintValu(int InW
                                                    , int InH
                                                    , int ClacAngle_Img
                                                    , XMLACC.Print_Info printInfo
                                                    , XMLACC.Paper_Info PaperInf
                                                    , XMLACC.Frame_Info FrameInf
                                                    , uint FilmCode
                                                    , out T_OUTFITTING_INFO OutFittingInf)
        {
            // The arrays are allocated before the try so that the catch path also returns them.
            T_OUTFITTING_INFO outFittingInf = new T_OUTFITTING_INFO();
            // 割り付け情報
            outFittingInf.SpilOverPix = new int[4];
            // ワイド、センターハバ
            outFittingInf.WBHanbaPix = new int[4];
            // ワイドハバ補正
            outFittingInf.WBHanbaHoseiPix = new int[4];
            try
            {
                // 入力画像幅
                outFittingInf.InW = InW;
                // 入力画像高さ
                outFittingInf.InH = InH;

                // A listed virtual width replaces the real paper width, and the comparison further
                // down uses this choice to tell the two cases apart.
                int printpapersize = (int)printInfo.m_FPaper_Size_W;
                if (printInfo.m_VVirtual_Paper_Size_W.Count > 0)
                {
                    printpapersize = (int)printInfo.m_VVirtual_Paper_Size_W[0];
                }
                // The rough feed (0) sizes the width with GetRealPaperHabaPix; other feeds use a
                // plain conversion.
                if (PaperInf.m_FFeed == 0)     // ROUGH
                {
                    outFittingInf.OutW = GetRealPaperHabaPix(printpapersize, PaperInf.m_VSetResolusion[0]);
                }
                else
                {
                    outFittingInf.OutW = ConverPixfromMm(printpapersize, PaperInf.m_VSetResolusion[0]);
                }
                // OutW and OutH here are bare paper sizes in pixels at the paper resolution, with
                // no ratio applied. Margins are kept separately in SpilOverPix.
                outFittingInf.OutH = ConverPixfromMm((int)printInfo.m_FPaper_Size_H, PaperInf.m_VSetResolusion[0]);
                outFittingInf.RotAngle = ClacAngle_Img; // 画像編集角度

                // Each margin side is converted and rounded separately, so the four slots can
                // differ by rounding even for equal millimetre values.
                XMLACC.Allocation_Info allocationInfo = GetAllocationInfo(printInfo, PaperInf);
                // 割り付け情報　短い方
                outFittingInf.SpilOverPix[0] = ConverPixfromMm(allocationInfo.m_FTop, (int)PaperInf.m_VSetResolusion[0]);   	// SpilOverTop
                outFittingInf.SpilOverPix[1] = ConverPixfromMm(allocationInfo.m_FLeft, (int)PaperInf.m_VSetResolusion[0]);   	    // SpilOverLeft
                outFittingInf.SpilOverPix[2] = ConverPixfromMm(allocationInfo.m_FBottom, (int)PaperInf.m_VSetResolusion[0]);   	// SpilOverBottom
                outFittingInf.SpilOverPix[3] = ConverPixfromMm(allocationInfo.m_FRight, (int)PaperInf.m_VSetResolusion[0]);     	// SpilOverRight
                // ワイド、センターハバ								
                outFittingInf.WBHanbaPix[0] = ConverPixfromMm((int)printInfo.m_VWbHaba[0], (int)PaperInf.m_VSetResolusion[0]);     // WBHanbaTop	
                outFittingInf.WBHanbaPix[1] = ConverPixfromMm((int)printInfo.m_VWbHaba[0], (int)PaperInf.m_VSetResolusion[0]);     // WBHanbaLeft	
                outFittingInf.WBHanbaPix[2] = ConverPixfromMm((int)printInfo.m_VWbHaba[0], (int)PaperInf.m_VSetResolusion[0]);     // WBHanbaBottom	
                outFittingInf.WBHanbaPix[3] = ConverPixfromMm((int)printInfo.m_VWbHaba[0], (int)PaperInf.m_VSetResolusion[0]);     // WBHanbaRight	
                // ワイドハバ補正
                if (printpapersize != printInfo.m_FPaper_Size_W)
                {   // マルチ
                    // When the virtual width differs from the paper width, every side gets a zero
                    // correction.
                    outFittingInf.WBHanbaHoseiPix[0] = outFittingInf.WBHanbaHoseiPix[1] = outFittingInf.WBHanbaHoseiPix[2] = outFittingInf.WBHanbaHoseiPix[3] = 0;
                }
                else
                {
                    // Only the left and right sides get a correction, stored as a negative pixel
                    // count. Example: m_FWBAdjustLeft 20 at resolution 3000 gives -(20/254*300 ≈
                    // 23.6) = -24.
                    outFittingInf.WBHanbaHoseiPix[0] = 0;
                    // 左ピクセルを削る⇒各自力ピクセルを削る
                    outFittingInf.WBHanbaHoseiPix[1] = -ConverPixfromMm(PaperInf.m_FWBAdjustLeft, (int)PaperInf.m_VSetResolusion[0]);
                    outFittingInf.WBHanbaHoseiPix[2] = 0;
                    // 右ピクセルを削る⇒各自力ピクセルを削る
                    outFittingInf.WBHanbaHoseiPix[3] = -ConverPixfromMm(PaperInf.m_FWBAdjustRight, (int)PaperInf.m_VSetResolusion[0]);
                }
                // The film-code override works as in SetCalcCoordinate4PrintImgValue: panorama
                // gives 1, and any other type gives 0.
                int PaperFit = (int)printInfo.m_FPaper_Fitting;
                if (FilmCode != 0)
                {
                    FilmeType rpType;
                    rpType = CheckFilmCode.FilmCodeAnalysis(FilmCode);
                    if (rpType == FilmeType.ePanorama)
                    {
                        PaperFit = 1;
                    }
                    else
                    {
                        PaperFit = 0;
                    }
                }
                outFittingInf.PaperFit = PaperFit;

                // Size Rate
                outFittingInf.SizeRate = (int)printInfo.m_VSizeRate[0];
                //Size Rateが0(F.P)のときに使用
                outFittingInf.LRTriming = 0;
                //Size Rateが0(F.P)のときに使用
                outFittingInf.UDTriming = 0;

                // A null FrameInf is accepted here and leaves SpAdjFileName null.
                if(FrameInf != null)
                {
                    if(FrameInf.m_VGui_Info[0].m_VSpecialAdjFileName.Count == 0)
                    {
                        outFittingInf.SpAdjFileName = null;
                    }
                    else
                    {
                        outFittingInf.SpAdjFileName = string.Copy(FrameInf.m_VGui_Info[0].m_VSpecialAdjFileName[0]);
                    }
                }
                else 
                {
                    outFittingInf.SpAdjFileName = null;
                }
                // The resolution is copied unscaled. Unlike the ratio-based routine, this one does
                // not set LimitFeedFlg.
                outFittingInf.OutputResolution = PaperInf.m_VSetResolusion[0];
                OutFittingInf = outFittingInf;
            }
            catch (Exception e)
            {
                // 例外処理
                CCommonLog.outimageCreateLog.LogToMemory(LogMessageLevel.ERROR, string.Format("Exception : {0} : {1}", e.Message, e.GetType().ToString()));
				CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, e.StackTrace);
                // As in the other routine, the partly filled object is assigned in the catch to
                // meet the out-parameter rule.
                OutFittingInf = outFittingInf;
            }
        }

        // 本来なら、FilmCorrect内で作成する。Version1.84から本処理向けに作成する。
        public static string SetICCSNo6_7(XMLACC.Frame_Info FrameInf, XMLACC.Input_Media_Type MediaType, tagT_IMGFLTINF TImgFltInf, bool IsLabelIndex, bool albumCmdID)
        {
            // 一時ファイル名を決定する
            string sICCSFile;
            // Random names are drawn until one does not exist yet, inside the Tmp folder beside
            // the application's startup directory.
            do
            {
                sICCSFile = System.Windows.Forms.Application.StartupPath + "\\..\\Tmp\\" + Path.GetRandomFileName() + ".xml";
            } while (File.Exists(sICCSFile) == true);

            // ICCSをファイルに出力する
            if (!XMLACC.XmlAccess.XMLStruct2File(FrameInf.m_VGui_Info[0].m_VICCS[0], sICCSFile))
            {
                // A failed write returns null before any field of the ICCS is changed. The file is
                // written before the edits below, so it holds the ICCS as found on entry.
                return null;
            }

            // 輪郭処理No.を決める
            int File_Format;
            // Label indexes and album commands pick 7 when the first data-bit value of the source
            // is non-zero, and 6 otherwise. Without MediaType the choice is 6, and other cases
            // pick 7 only when a film attribute is listed.
            if (IsLabelIndex)
            {
                if (FrameInf.m_FOriginal_Image_Source.m_VDataBit[0] != 0)
                {
                    File_Format = 7;
                }
                else
                {
                    File_Format = 6;
                }
            }
            else if (MediaType == null)
            {
                File_Format = 6;
            }
            else if (albumCmdID == false)
            {
                // Here a listed film attribute, not the bit value, decides between 7 and 6.
                if (MediaType.m_VInput_Media_FilmAttribute.Count > 0)
                {
                    File_Format = 7;
                }
                else
                {
                    File_Format = 6;
                }
            }
            else
            {
                if (FrameInf.m_FOriginal_Image_Source.m_VDataBit[0] != 0)
                {
                    File_Format = 7;
                }
                else
                {
                    File_Format = 6;
                }
            }

            // XMLの切り出しサイズに反映する
            XMLACC.ICCS iccs = FrameInf.m_VGui_Info[0].m_VICCS[0];

            // 輪郭処理No.を反映する
            if (iccs.m_VCmdHD.Count == 0)
            {
                // Missing list entries are created so that the index-0 accesses below cannot run
                // past an empty list. Entries that already exist are reused.
                iccs.m_VCmdHD.Add(new XMLACC.CmdHD());
            }
            iccs.m_VCmdHD[0].m_FCmdID = File_Format;

            if (iccs.m_VFramPara.Count == 0)
            {
                iccs.m_VFramPara.Add(new XMLACC.FramPara());
            }

            if (iccs.m_VFramPara[0].m_VImgInf.Count == 0)
            {
                iccs.m_VFramPara[0].m_VImgInf.Add(new XMLACC.ImgInf());
            }
            // Each list is cleared before its new value is added, so repeated calls never
            // accumulate values. The source lists stay empty.
            iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcImg.Clear();
            iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcWid.Clear();
            iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcHei.Clear();
            iccs.m_VFramPara[0].m_VImgInf[0].m_VRalRct.Clear();
            iccs.m_VFramPara[0].m_VImgInf[0].m_VDstImg.Clear();
            iccs.m_VFramPara[0].m_VImgInf[0].m_VDstCh.Clear();
            // The destination is set to 3 channels at offset 0.
            iccs.m_VFramPara[0].m_VImgInf[0].m_VDstCh.Add(3);
            iccs.m_VFramPara[0].m_VImgInf[0].m_VDstOfst.Clear();
            iccs.m_VFramPara[0].m_VImgInf[0].m_VDstOfst.Add(0);
            iccs.m_VFramPara[0].m_VImgInf[0].m_VDstWid.Clear();
            // The destination size is taken from TrmRect3 as right minus left and bottom minus
            // top. Example: {10, 20, 410, 620} gives width 600 and height 400.
            iccs.m_VFramPara[0].m_VImgInf[0].m_VDstWid.Add(TImgFltInf.TrmRect3[3] - TImgFltInf.TrmRect3[1]);
            iccs.m_VFramPara[0].m_VImgInf[0].m_VDstHei.Clear();
            iccs.m_VFramPara[0].m_VImgInf[0].m_VDstHei.Add(TImgFltInf.TrmRect3[2] - TImgFltInf.TrmRect3[0]);

            if (iccs.m_VFramPara[0].m_VImgFltInf.Count == 0)
            {
                iccs.m_VFramPara[0].m_VImgFltInf.Add(new XMLACC.ImgFltInf());
            }
            iccs.m_VFramPara[0].m_VImgFltInf[0].m_VTrmRct1.Clear();
            // All three trim rectangles are copied element by element in the same index order,
            // with zoom size and angle set in between.
            iccs.m_VFramPara[0].m_VImgFltInf[0].m_VTrmRct1.Add(TImgFltInf.TrmRect[0]);
            iccs.m_VFramPara[0].m_VImgFltInf[0].m_VTrmRct1.Add(TImgFltInf.TrmRect[1]);
            iccs.m_VFramPara[0].m_VImgFltInf[0].m_VTrmRct1.Add(TImgFltInf.TrmRect[2]);
            iccs.m_VFramPara[0].m_VImgFltInf[0].m_VTrmRct1.Add(TImgFltInf.TrmRect[3]);
            iccs.m_VFramPara[0].m_VImgFltInf[0].m_VZmWid.Clear();
            iccs.m_VFramPara[0].m_VImgFltInf[0].m_VZmWid.Add(TImgFltInf.OutWid);
            iccs.m_VFramPara[0].m_VImgFltInf[0].m_VZmHei.Clear();
            iccs.m_VFramPara[0].m_VImgFltInf[0].m_VZmHei.Add(TImgFltInf.OutHei);
            iccs.m_VFramPara[0].m_VImgFltInf[0].m_VDeg.Clear();
            iccs.m_VFramPara[0].m_VImgFltInf[0].m_VDeg.Add(TImgFltInf.Deg);
            iccs.m_VFramPara[0].m_VImgFltInf[0].m_VTrmRct2.Clear();
            iccs.m_VFramPara[0].m_VImgFltInf[0].m_VTrmRct2.Add(TImgFltInf.TrmRect2[0]);
            iccs.m_VFramPara[0].m_VImgFltInf[0].m_VTrmRct2.Add(TImgFltInf.TrmRect2[1]);
            iccs.m_VFramPara[0].m_VImgFltInf[0].m_VTrmRct2.Add(TImgFltInf.TrmRect2[2]);
            iccs.m_VFramPara[0].m_VImgFltInf[0].m_VTrmRct2.Add(TImgFltInf.TrmRect2[3]);
            iccs.m_VFramPara[0].m_VImgFltInf[0].m_VTrmRct3.Clear();
            iccs.m_VFramPara[0].m_VImgFltInf[0].m_VTrmRct3.Add(TImgFltInf.TrmRect3[0]);
            iccs.m_VFramPara[0].m_VImgFltInf[0].m_VTrmRct3.Add(TImgFltInf.TrmRect3[1]);
            iccs.m_VFramPara[0].m_VImgFltInf[0].m_VTrmRct3.Add(TImgFltInf.TrmRect3[2]);
            iccs.m_VFramPara[0].m_VImgFltInf[0].m_VTrmRct3.Add(TImgFltInf.TrmRect3[3]);

            // The left-right and up-down flip flags of the filter info become the horizontal and
            // vertical mirror flags.
            iccs.m_VFramPara[0].m_VImgInf[0].m_VHorMirFlg.Clear();
            iccs.m_VFramPara[0].m_VImgInf[0].m_VHorMirFlg.Add(TImgFltInf.LRTurn);
            iccs.m_VFramPara[0].m_VImgInf[0].m_VVerMirFlg.Clear();
            iccs.m_VFramPara[0].m_VImgInf[0].m_VVerMirFlg.Add(TImgFltInf.UDTurn);
            // The caller receives the file path, while the edits made above live only in the ICCS
            // object reached through FrameInf.
            return sICCSFile;
        }

        /// <summary>
        /// Resets the third trim rectangle to zeros, sets the background to 255,255,255 and writes
        /// fixed alpha-channel values. The first frame parameter, filter info and alpha info
        /// entries must already exist, because nothing here creates them.
        /// </summary>
        public static void SetTrmRgbAlpCh(XMLACC.ICCS iccs)
        {           
            iccs.m_VFramPara[0].m_VImgFltInf[0].m_VTrmRct3.Clear();
            iccs.m_VFramPara[0].m_VImgFltInf[0].m_VTrmRct3.Add(0);
            iccs.m_VFramPara[0].m_VImgFltInf[0].m_VTrmRct3.Add(0);
            iccs.m_VFramPara[0].m_VImgFltInf[0].m_VTrmRct3.Add(0);
            iccs.m_VFramPara[0].m_VImgFltInf[0].m_VTrmRct3.Add(0);
            // 背景色 TAG_COLOR_WHITE
            iccs.m_VFramPara[0].m_VImgFltInf[0].m_VBlkCol.Clear();
            iccs.m_VFramPara[0].m_VImgFltInf[0].m_VBlkCol.Add(255);
            iccs.m_VFramPara[0].m_VImgFltInf[0].m_VBlkCol.Add(255);
            iccs.m_VFramPara[0].m_VImgFltInf[0].m_VBlkCol.Add(255);

            // Edge type, transition type and edge volume are set to 0, and edge size to 3, each as
            // a single-element list.
            iccs.m_VFramPara[0].m_VAlpChInf[0].m_VElgType.Clear();
            iccs.m_VFramPara[0].m_VAlpChInf[0].m_VElgType.Add(0);
            iccs.m_VFramPara[0].m_VAlpChInf[0].m_VTrnType.Clear();
            iccs.m_VFramPara[0].m_VAlpChInf[0].m_VTrnType.Add(0);
            iccs.m_VFramPara[0].m_VAlpChInf[0].m_VEgVol.Clear();
            iccs.m_VFramPara[0].m_VAlpChInf[0].m_VEgVol.Add(0);
            iccs.m_VFramPara[0].m_VAlpChInf[0].m_VEgSiz.Clear();
            iccs.m_VFramPara[0].m_VAlpChInf[0].m_VEgSiz.Add(3);
        }

        /// <summary>
        /// 再処理要求
        /// </summary>
        /// <param name="iccs">ICCS</param>
        /// <param name="CalcAngle_Scan">走査角度</param>
        /// <param name="FrameInf">フレーム情報</param>
        public static bool Revisionprocess(XMLACC.ICCS iccs, int CalcAngle_Scan, XMLACC.Frame_Info FrameInf, XMLACC.Print_Info printInfo)
        {
            // Convenience overload that treats the request as a non-index print.
            return Revisionprocess(iccs, CalcAngle_Scan, FrameInf, printInfo, false);
        }
        public static bool Revisionprocess(XMLACC.ICCS iccs, int CalcAngle_Scan, XMLACC.Frame_Info FrameInf, XMLACC.Print_Info printInfo, bool indexPrint)
        {
            // Without filter info, the division check is skipped and the ICCS goes straight to
            // correction.
            if (iccs.m_VFramPara[0].m_VImgFltInf.Count > 0)
            {
                // 切り出し位置がマイナス、または切り出しサイズが入力画像サイズを超えている場合は分割要求を行う
                int Hei = iccs.m_VFramPara[0].m_VImgFltInf[0].m_VTrmRct1[2] - iccs.m_VFramPara[0].m_VImgFltInf[0].m_VTrmRct1[0];
                int Wid = iccs.m_VFramPara[0].m_VImgFltInf[0].m_VTrmRct1[3] - iccs.m_VFramPara[0].m_VImgFltInf[0].m_VTrmRct1[1];
                // Division is requested when the trim's top or left is negative, or when the trim
                // is taller or wider than the source. Example: TrmRct1 {-5, 0, 995, 1500} has a
                // negative top, so it is divided.
                if (iccs.m_VFramPara[0].m_VImgFltInf[0].m_VTrmRct1[0] < 0 ||
                    iccs.m_VFramPara[0].m_VImgFltInf[0].m_VTrmRct1[1] < 0 ||
                    iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcHei[0] < Hei || iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcWid[0] < Wid)
                {
                    CCommonLog.outimageCreateLog.LogToMemory(LogMessageLevel.INFO,string.Format("◆◆◆ICCS Divide Request - Start "));
                    // The division result is returned directly, and the remapping and correction
                    // steps below do not run.
                    bool rtnValue = DivideReqIccs(iccs, printInfo, FrameInf, CalcAngle_Scan);
                    CCommonLog.outimageCreateLog.LogToMemory(LogMessageLevel.INFO, string.Format("◆◆◆ICCS Divide Request - End "));
                    return rtnValue;
                }
            }

            string sICCSFile;
            do
            {
                // Same unique-name loop as SetICCSNo6_7, but the path is made absolute with
                // GetFullPath.
                sICCSFile = System.IO.Path.GetFullPath(System.Windows.Forms.Application.StartupPath + "\\..\\Tmp\\" + Path.GetRandomFileName() + ".xml");
            } while (File.Exists(sICCSFile) == true);
            XMLACC.XmlAccess.XMLStruct2File(iccs, sICCSFile);

            // MapSPCorrParamを叩くI/F
            MapSpCorrParam calc = new MapSpCorrParam();

            // ICCS再構築
            System.Drawing.Size IceppSize = new Size();
            System.Drawing.Size O_CtxPixSize = new Size();

            // The PJP coordinate size and the full-scan image size give MapSPCorrExe its target
            // and source sizes.
            IceppSize.Width = (int)(FrameInf.m_VGui_Info[0].m_VOutPJPCoordSizeX[0]);
            IceppSize.Height = (int)(FrameInf.m_VGui_Info[0].m_VOutPJPCoordSizeY[0]);
            O_CtxPixSize.Width = (int)(FrameInf.m_FOriginal_Image_Source.m_VFullScan_Image_Size_W[0]);
            O_CtxPixSize.Height = (int)(FrameInf.m_FOriginal_Image_Source.m_VFullScan_Image_Size_H[0]);
            // iccs is passed by ref, so everything after this line uses whatever ICCS MapSPCorrExe
            // leaves in it.
            calc.MapSPCorrExe(ref iccs, CalcAngle_Scan, IceppSize, O_CtxPixSize);

            byte[] CmdRef;
            // The ICCS is serialized to bytes and then to a string, because CorrectImg takes the
            // command as text.
            XMLACC.XmlAccess.XMLStruct2Mem(iccs, out CmdRef);
            String sCmdRef;
            sCmdRef = XMLACC.XmlAccess.XMLMem2String(CmdRef);
            TALMEVEXImgIFCs TalmevexIfs = new TALMEVEXImgIFCs();
            if (TalmevexIfs.CorrectImg(sCmdRef, indexPrint)==true)
            {
                return true;
            }
            else
            {
                string sICCS;
                // On failure the ICCS is saved to a new file from Path.GetTempFileName, and that
                // path is logged so that the failing command can be inspected.
                sICCS = Path.GetTempFileName();
                XMLACC.XmlAccess.XMLStruct2File(iccs, sICCS);
                int lastError = TalmevexIfs.GetLastError();
                CCommonLog.outimageCreateLog.LogToMemory(LogMessageLevel.ERROR, "Revisionprocess() Error : ErrorCode = 0x" + lastError.ToString("X") + "xml file = " + sICCS);
                // The log is written out before the attention is raised, so the entry survives
                // even if the wait below blocks for a long time.
                CCommonLog.outimageCreateLog.FileOut();
                // Every error code except this one shows attention 6831 with the code. The thread
                // then blocks on ErrAttn6831Semaphore until it is signalled.
                if (lastError != unchecked((int)0x80040AA3))
                {
                    CtrlCommon.DispErrorAttention(6831, 0, (uint)lastError);
                    commonGlobal.ErrAttn6831Semaphore.WaitOne();
                }
            }
            return false;
        }

        /// <summary>
        /// 走査角度を求める
        /// </summary>
        /// <param name="OutPJPCoordRot">PJP座標回転角度</param>
        /// <param name="Rotation_Angle">回転角度</param>
        /// <param name="rotate">回転状態</param>
        public static int Rotation_CalcAngle_Scan(int OutPJPCoordRot, int Rotation_Angle, int rotate)
        {
            // Gives the rotation minus the PJP rotation, normalized to 0..359. Example: 90 - 270 =
            // -180, and -180 % 360 is still -180, so adding 360 gives 180.
            int angle = Rotation_Angle - OutPJPCoordRot;
            angle %= 360;
            if (angle < 0)
            {
                angle += 360;
            }
            return angle;
        }

        /// <summary>
        /// 画像編集角度を求める
        /// </summary>
        /// <param name="CalcAngle_Scan">走査角度</param>
        /// <param name="PaperH">用紙高さ</param>
        /// <param name="PaperW">用紙幅</param>
        public static int Rotation_ClacAngle_Img(int CalcAngle_Scan, int PaperH, int PaperW)
        {
            // Gives the complement of the scan angle; 90 becomes 270, and 0 first gives 360, which
            // is folded back to 0. Scan angles in 0..359 therefore map into 0..359.
            int angle = 360 - CalcAngle_Scan;
            if (angle >= 360)
            {
                angle -= 360;
            }
            return angle;
        }

        /// <summary>
        /// mm(1/10)から画素数へ変換する
        /// </summary>
        /// <param name="Size">サイズ(1/10mm)</param>
        /// <param name="Resolution">解像度(1/10dpi)</param>
        public static int ConverPixfromMm(int Size, int Resolution)
        {
            // Size is in tenths of a millimetre and Resolution in tenths of dpi. Example: 1270
            // (127.0 mm) at 3000 (300 dpi) gives 1270/254*300 = 1500 px.
            double pix = Size / 254.0 * Resolution / 10.0;
            int result = (int)RoundoffProcess(pix, 0);
            return result;
        }

        /// <summary>
        /// mm(1/10)から画素数へ変換する
        /// </summary>
        /// <param name="Size">サイズ(1/10mm)</param>
        /// <param name="Resolution">解像度(dpi)</param>
        public static int ConverPixfromMm(int Size, double Resolution)
        {
            // Same conversion with the resolution in whole dpi, so no division by 10 is made.
            // Example: 1270 at 300.0 gives 1500 px.
            double pix = Size / 254.0 * Resolution;
            int result = (int)RoundoffProcess(pix, 0);
            return result;
        }

        /// <summary>
        /// 四捨五入処理
        /// </summary>
        /// <param name="DecimalData">対象値</param>
        /// <param name="EffectiveFigure">有効桁数</param>
        public static double RoundoffProcess(double DecimalData, int EffectiveFigure)
        {
            // With EffectiveFigure 0, which every call in this class passes, scale is 1 and values
            // round half away from zero: 2.5 gives 3, 2.4 gives 2, and -2.5 gives -3.
            double scale = Math.Pow(10.0, (double)EffectiveFigure);
            double result;
            if (DecimalData >= 0.0)
            {
                result = Math.Floor(DecimalData * scale + 0.5 / scale);
            }
            else
            {
                result = Math.Ceiling(DecimalData * scale - 0.5 / scale);
            }
            return result;
        }

        /// <summary>
        /// 画像編集角度を求める
        /// </summary>
        public static int ClacAngle(XMLACC.Piece_Info pieceInfo, XMLACC.Frame_Info FrameInfo, T_OUTFITTING_INFO OutFittingInf, bool IsEdit, bool IsIndex)
        {
            // Overload for the non-thumbnail case, so the source rotation is taken into account.
            return ClacAngle(pieceInfo, FrameInfo, OutFittingInf, IsEdit, false, IsIndex);
        }

        /// <summary>
        /// 画像編集角度を求める
        /// </summary>
        public static int ClacAngle(XMLACC.Piece_Info pieceInfo, XMLACC.Frame_Info FrameInfo, T_OUTFITTING_INFO OutFittingInf, bool IsEdit, bool IsThm, bool IsIndex)
        {
            // Starts at 270 when the valid area is taller than it is wide, and at 0 otherwise.
            int angle = OutFittingInf.ValidSizeH > OutFittingInf.ValidSizeW ? 270 : 0;
            if (!IsThm)
            {
                int rotationAngle = (int)FrameInfo.m_FOriginal_Image_Source.m_VRotation_Angle[0];
                if (rotationAngle == 180 || rotationAngle == 270)
                {
                    angle += 180;
                }
            }
            // Landscape or square output adds 180 only for a PJP angle of 180. Portrait output
            // adds 270 or 90. Example: tall valid area 270, source rotation 180 adds 180, portrait
            // output with PJP 0 adds 90, so 540 % 360 = 180.
            int pjpAngle = GetPJPAngle(FrameInfo, pieceInfo, IsEdit, IsIndex);
            if (OutFittingInf.OutH <= OutFittingInf.OutW)
            {
                if (pjpAngle == 180)
                {
                    angle += 180;
                }
            }
            else if (pjpAngle == 180)
            {
                angle += 270;
            }
            else
            {
                angle += 90;
            }
            return angle % 360;
        }

        /// <summary>
        /// PJP角度を求める
        /// </summary>
        public static int GetPJPAngle(XMLACC.Frame_Info frameInfo, XMLACC.Piece_Info pieceInfo, bool isEdit, bool isIndex)
        {
            int angle;
            // The adjustment-file path applies only when no film attribute is listed. There, index
            // prints read P_DSPROTATE from the file and give 180 only when it equals "18000" and
            // the rotate flag is 1; any other case gives 0.
            if (frameInfo.m_VGui_Info[0].m_VSpecialAdjFileName.Count != 0 && pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count == 0)
            {
                if (isIndex)
                {
                    string adjFile = frameInfo.m_VGui_Info[0].m_VSpecialAdjFileName[0];
                    StringBuilder sb = new StringBuilder(200);
                    // With an empty default, a missing key yields an empty string, which fails the
                    // comparison below and gives angle 0.
                    CTalmevexWin32API.GetPrivateProfileString("EditEnlargeParam004-00", "P_DSPROTATE", "", sb, (uint)sb.Capacity, adjFile);
                    if (sb.ToString() != "18000")
                    {
                        angle = 0;
                    }
                    else if (frameInfo.m_VGui_Info[0].m_Vrotate[0] == 1)
                    {
                        angle = 180;
                    }
                    else
                    {
                        angle = 0;
                    }
                }
                else
                {
                    angle = 0;
                }
            }
            else if (!isEdit)
            {
                // Outside edit mode the GUI rotate flag alone decides: 1 gives 180, and any other
                // value gives 0.
                if (frameInfo.m_VGui_Info[0].m_Vrotate[0] == 1)
                {
                    angle = 180;
                }
                else
                {
                    angle = 0;
                }
            }
            else
            {
                angle = 0;
            }
            return angle;
        }

        /// <summary>
        /// 印画時の回転角度
        /// </summary>
        public static int PrintRotate(int OutW, int OutH)
        {
            // Landscape or square output prints unrotated; portrait output is turned by 90.
            if (OutH <= OutW)
            {
                return 0;
            }
            return 90;
        }

        /// <summary>
        /// フレーム情報を取得する
        /// </summary>
        public static XMLACC.Frame_Info GetFrameInfo(XMLACC.Print_Info printInf)
        {
            // Print kind 1, or a created image that has templates, takes the frame from the nested
            // created image. Otherwise the frame comes from the top-level created image.
            if (printInf.m_FPrint_Kind == 1)
            {
                return printInf.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0];
            }
            if (printInf.m_VCreated_Image[0].m_VTemplete_Info.Count > 0)
            {
                return printInf.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0];
            }
            return printInf.m_VCreated_Image[0].m_VFrame_Info[0];
        }

        /// <summary>
        /// テストプリントのフレーム情報を取得する
        /// </summary>
        public static XMLACC.Frame_Info GetFrameInfoTestPrint(XMLACC.Print_Info printInf, int number)
        {
            // number selects the nested created image, counted from zero, and its first frame is
            // returned.
            return printInf.m_VCreated_Image[0].m_VCreated_Image[number].m_VFrame_Info[0];
        }
    }
}
