/*
 * Builds the image for each placement area of an album or package print. It fills a layout request
 * with template and print sizes in pixels, a rotation, spill-over margins and white-balance width
 * offsets, and passes it to the native layout library, which returns a handle. For each area it
 * computes crop and rotation coordinates through that handle and fills the frame's ICCS settings
 * with source and destination images, fill colour, print-quality and CMS data. It then serialises
 * those settings to XML and sends them to the image correction interface. Every return path in
 * CreateAlbumPackImage releases the handle.
 */
using System;
using System.Text;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

using System.Drawing;


using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;

namespace ZENROTIX.OutImageCreate
{
    public static partial class Collect
    {
        public const int m_IMAGEQUALITY_MAX = 100;          // 保存イメージのクォリティ 100%
        private const Int32 m_PRNQT_THRESHOLD_RESO = 6400;  // 高解像度機種と判断する分解能の閾値
        private const int m_ASVALDEF_OFFSET_OVER640DPI = 0;  // シャープネスの補正パラメータ OffsetValueの補正値
        private const int m_GRAINSVALDEF_OFFSET_OVER640DPI = 0; // 粒状性の補正パラメータ OffsetValueの補正値
        private const int m_DATBPC = 8;     // デフォルトの保存時BPC
        private const int m_DSTCACHE_AUTO = 2;          // DstCacheModeの設定値 [2:オート]
        private const int m_ciROOL = 0;                  // 時計回りの回転 
        
        #region アルバム作成

        // アルバム作成用DLL
        [DllImport("CalcCoordinate.dll")]
        static extern IntPtr MakeAlbumInfoData(ref T_MAKEALBUMPACK_ARG OutFittingInf);
        // パッケージ作成用DLL
        [DllImport("CalcCoordinate.dll")]
        public static extern IntPtr MakePackageInfoData(ref T_MAKEALBUMPACK_ARG MakePack);
        /// <summary>
        /// Frees the layout handle from MakeAlbumInfoData or MakePackageInfoData;
        /// CreateAlbumPackImage calls it on its error return and again after its area loop.
        /// </summary>
        [DllImport("CalcCoordinate.dll")]
        public static extern void ReleaseAlbumPackInfoData(IntPtr hdl);
        /// <summary>
        /// Fills the out effect info (angle, output size, source size, trim rectangles) for one
        /// placement area of the handle; CreateAlbumPackImage passes 1 as wType.
        /// </summary>
        [DllImport("CalcCoordinate.dll")]
        public static extern void CalcCoordinate4PutInImage(IntPtr hdl, ref T_IMGFITPUTIN_ARG pImgFitPutIn, out tagT_IMGFLTINF pImgFlt, UInt16 wType);
        /// <summary>
        /// Returns the number of placement areas held by the handle.
        /// </summary>
        [DllImport("CalcCoordinate.dll")]
        public static extern int GetPutInAreaNum(IntPtr hdl);
        /// <summary>
        /// Returns the placement position of one area, indexed from 0 as in the area loop.
        /// </summary>
        [DllImport("CalcCoordinate.dll")]
        public static extern POINT GetPutInPoint(IntPtr hdl, int AreaNo);

        #endregion

        #region コピー、プリント共通

        /// <summary>
        /// Computes print coordinates from a fitting request and returns them through the out
        /// effect info.
        /// </summary>
        [DllImport("CalcCoordinate.dll")]
        extern static void CalcCoordinate4Print(ref T_OUTFITTING_INFO OutFittingInf, out tagT_IMGFLTINF TImgFltInf);

        /// <summary>
        /// Returns a handle that MapSPCorrParam and EndMapSPCorrParam take as their first argument;
        /// with CharSet.Auto the log path is marshalled as a Unicode string on Windows NT-based
        /// systems.
        /// </summary>
        [DllImport("MapSpCorrParam.dll", CharSet = CharSet.Auto)]
        extern static IntPtr StartMapSPCorrParam(int LogOut, string LogPath);
        [DllImport("MapSpCorrParam.dll")]
        extern static EMapResult MapSPCorrParam(IntPtr hdl, ref tagT_MAPSPCORR_ARG MapSpcorrArg);
        [DllImport("MapSpCorrParam.dll")]
        extern static void EndMapSPCorrParam(IntPtr hdl);

        #endregion

        #region パッケージ作成
        /// <summary>
        /// Reads the placement area count for a format number from the info file;
        /// CreateAlbumPackImage uses this count, not the one read from the handle.
        /// </summary>
        [DllImport("CalcCoordinate.dll")]
        extern static int GetPutInAreaNumFile(string InfoFilePath, int PackFormatNo);
        [DllImport("CalcCoordinate.dll")]
        extern static int RealPaperHabaPix(int RoughHaba, int Resol);
        [DllImport("CalcCoordinate.dll")]
        extern static void ReadSpecialAdjParam(string SpecialAdjFileName, ref T_SP_ADJUEST pAdjustInfo);
        [DllImport("CalcCoordinate.dll")]
        public extern static void ReadTestPrintParam(string SpecialAdjFileName, out T_TEST_PRINT_INF pTestPrintParamInfo);
        [DllImport("CalcCoordinate.dll")]
        public extern static Size GetFormatSize(string InfoFilePath, int FormatNo);
        [DllImport("CalcCoordinate.dll")]
        public extern static void GetAreaPutInInfo(out T_PACK_AREAINFO areaInfo, IntPtr hdl, int AreaNo);
        [DllImport("CalcCoordinate.dll")]
        public extern static void GetMemoInfo(StringBuilder ImgFile, IntPtr hdl, int AreaNo);
        [DllImport("CalcCoordinate.dll")]
        public extern static Size GetTempleteSize(IntPtr hdl);
        // ICCS制限チェック
        [DllImport("CalcCoordinate.dll")]
        extern static bool IsOverICCSLimitSize(ref T_ROUNDLIMIT_ARG ReqInf, out int EnableOutResolution);
        // 丸め補正
        [DllImport("CalcCoordinate.dll")]
        extern static void RoundCalcCoordinate(ref tagT_IMGFLTINF srcImgFlt, out tagT_IMGFLTINF dstImgFlt, T_LIMITSIZE_INFO LimitInfo, bool OutRangeChk);
        // プリントサイズをPixcelに(表裏面を含めた幅及び出力可能最大サイズ内）
        [DllImport("CalcCoordinate.dll")]
        extern static Size GetPrintPixelSize(int Haba, int VirtualHaba, int PaperFeed, int Resol, int[] SpillOver, int[] WBHabaHosei);
        // 丸め補正
        [DllImport("CalcCoordinate.dll")]
        extern static double CalcRoundRateMaxSize(int Wid, int Hei, int MaxWid, int MaxHei);
        // 両面プリント補正
        [DllImport("CalcCoordinate.dll")]
        extern static void CalcCoordinate4DuplexPrint(ref T_IMGDPLXFIT_ARG Arg, out tagT_IMGFLTINF TImgFltInf);
        // 座標計算(入力画像のみトリミング)
        [DllImport("CalcCoordinate.dll")]
        extern static void CalcCoordinate4Print_InpTrimOnly(ref T_IMGFITINPTRIM_ARG InpTrimReqInf, out tagT_IMGFLTINF TImgFltInf);
        [DllImport("CalcCoordinate.dll")]
        public extern static void CalcCoordinate4Cropping(ref T_IMGFCROP_ARG CropReqInf, out T_CROP_INFO CropInfo);
        [DllImport("CalcCoordinate.dll")]
        public extern static int GetRot90_1KomaEZLab(string SpecialAdjFileName);
        // EZプリントラボ 座標計算（CropInfo毎のタンデム座標作成、ＪＰＪトリミング、カメラ画像回転）
        [DllImport("CalcCoordinate.dll")]
        extern static void CalcCoordinate4PrintImageEZLab(ref T_IMGFCROP_ARG ReqInf, T_LIMITSIZE_INFO LimitInfo, out tagT_IMGFLTINF pImgFlt);

        /// <summary>
        /// アルバム作成処理
        /// </summary>
        /// <param name="printInfo"></param>
        /// <param name="paperInfo"></param>
        /// <param name="pieceInfo"></param>
        /// <param name="printerInfo"></param>
        /// <param name="configInfo"></param>
        /// <param name="PProfile"></param>
        /// <param name="numImage"></param>
        /// <param name="Album"></param>
        /// <param name="strOrder_ID">オーダーＩＤ</param>
        /// <param name="pchSettings"></param>
        /// <returns></returns>
        public static bool CreateAlbumPackImage(
            Print_Info printInfo, Paper_Info paperInfo, Piece_Info pieceInfo, Printers_Info printerInfo, 
            CONFIGXML configInfo, PRINTERPROFILEINFOXML PProfile, ref int numImage, bool Album, string strOrder_ID,
            PrintCH_Settings pchSettings
            )
        {
            // Only missing-file and missing-directory exceptions are caught here; they are logged
            // and rethrown as talmevexImgCreateFileNotFondException, and any other exception
            // reaches the caller.
            try
            {

                // This struct collects every layout input and is passed by reference to the native
                // layout call further down.
                T_MAKEALBUMPACK_ARG MakePack = new T_MAKEALBUMPACK_ARG();      // 引数
                // The print width starts as the paper width truncated to whole millimetres and is
                // replaced by the first virtual paper width when one exists.
                Int32 PrintWidht = (int)printInfo.m_FPaper_Size_W;                                    // 印画サイズ (W)mm
                if (printInfo.m_VVirtual_Paper_Size_W.Count > 0) 
                {
                    PrintWidht = (int)printInfo.m_VVirtual_Paper_Size_W[0];
                }
                //---------------------------------
                // パッケージ(コピー)情報の生成
                //---------------------------------


                // 情報ファイルのパスを取得
                MakePack.InfoFilePath = printInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Info_File[0];

                // 元画像のサイズ情報を取得
                if (Album)
                {
                    // In album mode the original template size is the pixel size of the template
                    // bitmap itself.
                    OutImageCreate.BitmapInfoStruct bs;

                    // A bitmap that cannot be read ends the method with false before any native
                    // handle exists, so nothing needs releasing here.
                    if(!OutImageCreate.GetBitmapImgSize(printInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_File_Path[0], out bs))
                    {
                        CCommonLog.outimageCreateLog.LogToMemory(0, "CreateAlbumPackImage()  GetBitmapImgSize() Return value : false");
                        return false;   // ビットマップ情報取得失敗
                    }

                    MakePack.OrgTempSize_W = bs.bmpWidth;
                    MakePack.OrgTempSize_H = bs.bmpHeight;

                }
                else
                {
                    

                    // With the trimming feed type the width comes from GetRealPaperHabaPix;
                    // otherwise the width in millimetres is converted to pixels at the first set
                    // resolution.
                    if (paperInfo.m_FFeed == (uint)RELATIVE_TYPE.SCAN_REL_TYPE_TRIMMING)
                    {
                        MakePack.OrgTempSize_W = GetRealPaperHabaPix(PrintWidht, paperInfo.m_VSetResolusion[0]);
                    }
                    else
                    {
                        MakePack.OrgTempSize_W = ConverPixfromMm(PrintWidht, paperInfo.m_VSetResolusion[0]);  // 送り
                    }

                    // The height is always a direct millimetre-to-pixel conversion of the paper
                    // height.
                    MakePack.OrgTempSize_H = ConverPixfromMm((int)printInfo.m_FPaper_Size_H, paperInfo.m_VSetResolusion[0]); // (H)mm

                }


                // The destination width follows the same trimming/non-trimming choice as the
                // template width above.
                if (paperInfo.m_FFeed == (uint)RELATIVE_TYPE.SCAN_REL_TYPE_TRIMMING)
                {
                    MakePack.DstSize_W = GetRealPaperHabaPix(PrintWidht, paperInfo.m_VSetResolusion[0]);           // トリミング代をカットした印画幅
                }
                else
                {
                    MakePack.DstSize_W = ConverPixfromMm(PrintWidht, paperInfo.m_VSetResolusion[0]);            // 送りは、設定値をそのまま使用
                }
                
                MakePack.DstSize_H = ConverPixfromMm((int)printInfo.m_FPaper_Size_H, paperInfo.m_VSetResolusion[0]);


                // 回転角度を取得
                if ((MakePack.OrgTempSize_H > MakePack.OrgTempSize_W) && (MakePack.DstSize_H <= MakePack.DstSize_W))
                {
                    MakePack.RotAngle = 90;
                }
                else if ((MakePack.OrgTempSize_H <= MakePack.OrgTempSize_W) && (MakePack.DstSize_H > MakePack.DstSize_W))
                {
                    MakePack.RotAngle = 90;
                }
                else
                {
                    MakePack.RotAngle = 0;
                }


                // プリント幅からはみ出しビットを求める
                // [添え字] 0:Top,1:Left,2:Bottom,3:Right
                MakePack.SpillOver = new int[4];
                // The four spill-over margins are converted from millimetres to pixels at the same
                // resolution as the print size.
                Allocation_Info allocation = GetAllocationInfo(printInfo, paperInfo);
                MakePack.SpillOver[0] = ConverPixfromMm(allocation.m_FTop, paperInfo.m_VSetResolusion[0]);
                MakePack.SpillOver[1] = ConverPixfromMm(allocation.m_FLeft, paperInfo.m_VSetResolusion[0]);
                MakePack.SpillOver[2] = ConverPixfromMm(allocation.m_FBottom, paperInfo.m_VSetResolusion[0]);
                MakePack.SpillOver[3] = ConverPixfromMm(allocation.m_FRight, paperInfo.m_VSetResolusion[0]);

                // WB補正
                // [添え字] 0:Top,1:Left,2:Bottom,3:Right
                MakePack.WB_HabaHosei = new int[4];
                //　貼り合わせでは使えない。(使っても固定値）
                if (PrintWidht != (long)(ulong)printInfo.m_FPaper_Size_W)
                {
                    MakePack.WB_HabaHosei[0] = MakePack.WB_HabaHosei[1] = MakePack.WB_HabaHosei[2] = MakePack.WB_HabaHosei[3] = 0;
                }
                else
                {
                    MakePack.WB_HabaHosei[0] = 0;
                    MakePack.WB_HabaHosei[1] = -ConverPixfromMm(paperInfo.m_FWBAdjustLeft, paperInfo.m_VSetResolusion[0]);
                    MakePack.WB_HabaHosei[2] = 0;
                    MakePack.WB_HabaHosei[3] = -ConverPixfromMm(paperInfo.m_FWBAdjustRight, paperInfo.m_VSetResolusion[0]);
                }

                // その他のパラメータ
                MakePack.SizeRate = (int)printInfo.m_VSizeRate[0];            // プリントサイズ(%)
                // The native layout uses this resolution, the same one used for every
                // millimetre-to-pixel conversion above.
                MakePack.OutResolution = paperInfo.m_VSetResolusion[0];     // 出力解像度


                // Album layouts always use format number 0; packages use the template ID of the
                // first template, which GetPutInAreaNumFile also reads below.
                IntPtr hdl;
                if (Album)
                {
                    MakePack.PackFormatNo = 0;
                    hdl = MakeAlbumInfoData(ref MakePack);
                }
                else
                {    
                    MakePack.PackFormatNo = printInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTempleteID[0];  // パッケージフォーマットNo                    
                    hdl = MakePackageInfoData(ref MakePack);
                }

                // パッケージ(コピー)情報から、はめ込み画像数の算出
                int num = GetPutInAreaNum(hdl);
                // The area count read from the info file overwrites the value just obtained from
                // the handle.
                num = GetPutInAreaNumFile(MakePack.InfoFilePath, MakePack.PackFormatNo);

                // A count of 0 is only logged; the loop then runs no times and the method still
                // returns true after releasing the handle.
                if (num == 0)
                {
                    CCommonLog.outimageCreateLog.LogToMemory(1, "***** num == 0");                  // For Debug :CP500向け動作の追跡
                }

                // CP500は、ヘッダーデータの情報と合致しないので２画像作成されるが、処理を行うと１画像だけの表示されるはめ込みを、２回書き込みが行われる
                if (num > numImage)
                {
                    num = numImage;
                }
                else
                {
                    numImage = num;
                }
                
                // The index i selects both the placement area and the created image entry, so the
                // created image list needs at least num entries.
                for (int i = 0; i < num; i++)
                {
                    // ＜座標計算＞
                    T_IMGFITPUTIN_ARG T_Imgfitputin_Arg = new T_IMGFITPUTIN_ARG();    // 座標計算入力情報
                    // Every value for this area is read from the first frame of the created image
                    // with the same index.
                    Frame_Info t_Frame_Info = printInfo.m_VCreated_Image[0].m_VCreated_Image[i].m_VFrame_Info[0];
                    
                    T_Imgfitputin_Arg.SrcSize_W = (int)t_Frame_Info.m_FOriginal_Image_Source.m_VFullScan_Image_Size_W[0];
                    T_Imgfitputin_Arg.SrcSize_H = (int)t_Frame_Info.m_FOriginal_Image_Source.m_VFullScan_Image_Size_H[0];
                    // PaperFitSW stays 0 for this placement call.
                    T_Imgfitputin_Arg.PaperFitSW = 0;
                    
                    //画像ｂｕｆｆｅｒが取得した画像に対して180度回転が発生しているか判断
                    if (t_Frame_Info.m_VGui_Info[0].m_Vrotate[0] == (uint)ROTATION_TYPE.ROTATION_TYPE_ON)
                        T_Imgfitputin_Arg.RotAngle = 180 - (int)t_Frame_Info.m_FOriginal_Image_Source.m_VRotation_Angle[0] + MakePack.RotAngle;
                    else
                        T_Imgfitputin_Arg.RotAngle = (int)0 - (int)t_Frame_Info.m_FOriginal_Image_Source.m_VRotation_Angle[0] + MakePack.RotAngle;

                    // One correction of 360 brings a sum within one turn into 0 to 359; e.g. flag
                    // off, source 270, layout 0 gives -270, then 90.
                    if (T_Imgfitputin_Arg.RotAngle < 0)
                        T_Imgfitputin_Arg.RotAngle += 360;
                    if (T_Imgfitputin_Arg.RotAngle >= 360)
                        T_Imgfitputin_Arg.RotAngle -= 360;

                    T_Imgfitputin_Arg.AreaNo = i;
                    T_Imgfitputin_Arg.ValidSizeW = (int)t_Frame_Info.m_FOriginal_Image_Source.m_VFullScan_Image_Valid_Size_W[0];
                    T_Imgfitputin_Arg.ValidSizeH = (int)t_Frame_Info.m_FOriginal_Image_Source.m_VFullScan_Image_Valid_Size_H[0];
                    
                    // Trim offsets are passed as fractions of the thumbnail size; e.g. offset 50
                    // on a 500-pixel thumbnail gives 0.1, and a zero thumbnail size gives an
                    // infinite or NaN value in double division, not an exception.
                    T_Imgfitputin_Arg.TrimOffsetW = (double)t_Frame_Info.m_VGui_Info[0].m_VOffsetWidth[0] / (double)t_Frame_Info.m_FOriginal_Image_Source.m_VThumbnail_Image_Size_W[0];
                    T_Imgfitputin_Arg.TrimOffsetH = (double)t_Frame_Info.m_VGui_Info[0].m_VOffsetHeight[0] / (double)t_Frame_Info.m_FOriginal_Image_Source.m_VThumbnail_Image_Size_H[0];
                    
                    // The input angle is the source rotation plus 180 when the rotate flag is on,
                    // and it is not wrapped to below 360 here.
                    T_Imgfitputin_Arg.InputRotAngle = (int)t_Frame_Info.m_FOriginal_Image_Source.m_VRotation_Angle[0];
                    if (t_Frame_Info.m_VGui_Info[0].m_Vrotate[0] == (uint)ROTATION_TYPE.ROTATION_TYPE_ON) // 画像ｂｕｆｆｅｒが取得した画像に対して180度回転が発生しているか判断
                        T_Imgfitputin_Arg.InputRotAngle += 180;
                    
                    // The native call overwrites this struct through its out parameter.
                    tagT_IMGFLTINF pImgFlt = new tagT_IMGFLTINF();   // エフェクト情報

                    CalcCoordinate4PutInImage(hdl, ref T_Imgfitputin_Arg, out pImgFlt, 1);


                    // The frame's ICCS settings from the GUI info are filled in below, sent for
                    // correction, and replaced afterwards by the settings read back from
                    // srcICCSTmp.
                    ICCS Iccs = t_Frame_Info.m_VGui_Info[0].m_VICCS[0];
                    
                    // The source path is copied into a new string before it is added to the source
                    // image list.
                    string strtmp = string.Copy( t_Frame_Info.m_FOriginal_Image_Source.m_VFullScan_Image_Path[0] );
                    
                    // Only angle, output and source sizes and the three trim rectangles are
                    // copied; every other field of the new struct keeps its default.
                    tagT_IMGFLTINF pImgFlt2 = new tagT_IMGFLTINF();

                    pImgFlt2.Deg = pImgFlt.Deg;
                    pImgFlt2.OutHei = pImgFlt.OutHei;
                    pImgFlt2.OutWid = pImgFlt.OutWid;
                    pImgFlt2.SrcSizeHei = pImgFlt.SrcSizeHei;
                    pImgFlt2.SrcSizeWid = pImgFlt.SrcSizeWid;
                    pImgFlt2.TrmRect = pImgFlt.TrmRect;
                    pImgFlt2.TrmRect2 = pImgFlt.TrmRect2;
                    pImgFlt2.TrmRect3 = pImgFlt.TrmRect3;

                    // The returned path is loaded back into the frame's ICCS after correction on
                    // both the success and failure paths; the first input media type is passed
                    // when there is one, else null.
                    string srcICCSTmp = SetICCSNo6_7(t_Frame_Info, (pieceInfo.m_VInput_Media_Type.Count > 0) ? pieceInfo.m_VInput_Media_Type[0] : null, pImgFlt2, false, true);
                    
                    // Source path, size and a full-image rectangle (0, 0, height, width in that
                    // order) are appended, plus the created image path as the destination.
                    Iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcImg.Add( strtmp );
                    Iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcWid.Add( T_Imgfitputin_Arg.SrcSize_W );
                    Iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcHei.Add( T_Imgfitputin_Arg.SrcSize_H );
                    Iccs.m_VFramPara[0].m_VImgInf[0].m_VRalRct.Add( 0 );
                    Iccs.m_VFramPara[0].m_VImgInf[0].m_VRalRct.Add( 0 );
                    Iccs.m_VFramPara[0].m_VImgInf[0].m_VRalRct.Add( T_Imgfitputin_Arg.SrcSize_H );
                    Iccs.m_VFramPara[0].m_VImgInf[0].m_VRalRct.Add( T_Imgfitputin_Arg.SrcSize_W );
                    Iccs.m_VFramPara[0].m_VImgInf[0].m_VDstImg.Add( printInfo.m_VCreated_Image[0].m_VCreated_Image[i].m_FCreated_Image_Path );

                    //  アルバムの場合、スペース部はアルバムのカラー設定
                    if (Album)
                    {
                        // Album areas are filled with the print's space colour, taken from the
                        // first R, G and B entries.
                        Iccs.m_VFramPara[0].m_VImgFltInf[0].m_VBlkCol[0] = (int)printInfo.m_VSpace_Color_R[0];
                        Iccs.m_VFramPara[0].m_VImgFltInf[0].m_VBlkCol[1] = (int)printInfo.m_VSpace_Color_G[0];
                        Iccs.m_VFramPara[0].m_VImgFltInf[0].m_VBlkCol[2] = (int)printInfo.m_VSpace_Color_B[0];
                    }
                    else
                    {
                        // 画像フレームの場合
                        // 印画範囲外は無条件で黒埋め
                        Iccs.m_VFramPara[0].m_VImgFltInf[0].m_VBlkCol[0] = 0;
                        Iccs.m_VFramPara[0].m_VImgFltInf[0].m_VBlkCol[1] = 0;
                        Iccs.m_VFramPara[0].m_VImgFltInf[0].m_VBlkCol[2] = 0;
                    }
                    
                    // Print-quality settings are adjusted for the output resolution before the BPC
                    // override below, so the override is what reaches the XML.
                    AdjustPrnQTSetting(ref Iccs, paperInfo.m_VSetResolusion[0]);

                    Created_Image rCreateImg = printInfo.m_VCreated_Image[0].m_VCreated_Image[i];
                    // 出力BPC指定がNREPから指定された場合、上書きする
                    if (rCreateImg.m_VCreated_Image_Bpc.Count > 0)
                    {
                        Iccs.m_VFramPara[0].m_VImgInf[0].m_VDstBpc.Clear();
                        Iccs.m_VFramPara[0].m_VImgInf[0].m_VDstBpc.Add((int)rCreateImg.m_VCreated_Image_Bpc[0]);
                    }

                    CmsData clsCms = new CmsData(PProfile);
                    // The CMS data path depends on printer, paper, the frame's working colour
                    // space and the print channel settings.
                    string strCmsPath = clsCms.GetPrintCmsDataPath(printerInfo, paperInfo, GetWorkColorSpace(t_Frame_Info.m_VWorkColorSpac[0]), pchSettings, t_Frame_Info);
                    if (ZENROTIX.Controller.Common.RunningMode.IsEZSMMode())
                    {   //CMS補正の適用有無及び適用CMSの変更をおこなう
                        // In EZSM mode a pattern number found for this order, piece and frame can
                        // change the CMS path, and an empty path means no CMS is applied; if none
                        // is found only a log entry is written and the path stays unchanged.
                        uint uiPatternNo = 0;
                        Frame_Info ezFrm = GetFrameInfo(printInfo);
                        if (ZENROTIX.Controller.Common.COrderEZSMDataAcc.GetDoImgProcOnEZSM_OnOrderEZSMData(ref uiPatternNo, strOrder_ID, ZENROTIX.Controller.Common.ePrintStyle.NORMAL_PRINT
                                                                                                                            , pieceInfo.m_FPiece_ID, ezFrm.m_FFrame_No))
                        {
                            clsCms.GetCmsPathForEZKidsMode(uiPatternNo, printerInfo, paperInfo, ref strCmsPath);
                            if (string.Empty == strCmsPath) { ZENROTIX.Controller.Common.CCommonLog.outimageCreateLog.LogToMemory(2, string.Format("[EZC KIDS]  CreateAlbumPackImage CMS は適用しない")); }
                            else { ZENROTIX.Controller.Common.CCommonLog.outimageCreateLog.LogToMemory(2, string.Format("[EZC KIDS]  CreateAlbumPackImage CMS を適用する FrameNo : {0}, CmaPath : {1}", ezFrm.m_FFrame_No, strCmsPath)); }
                        }
                        else
                        {
                            ZENROTIX.Controller.Common.CCommonLog.outimageCreateLog.LogToMemory(3, "EZSMでの画像処理動作パターン取得失敗");
                        }
                    }
                    // CMS data is set into the ICCS settings before the SP correction parameters
                    // are mapped.
                    DoCms4Print(Iccs, strCmsPath);

                    // スキャン画像とスキャン画変換時の回転角度から出力回転方向を求める（パッケージ用） 
                    int iAngle = Rotation_CalcAngle_Scan(
                                                            t_Frame_Info.m_VGui_Info[0].m_VOutPJPCoordRot[0],
                                                            (int)t_Frame_Info.m_FOriginal_Image_Source.m_VRotation_Angle[0],
                                                            (int)t_Frame_Info.m_VGui_Info[0].m_Vrotate[0]
                                                         );

                    // SP補正式取得制御
                    MapSpCorrParam clsMapSpCorr = new MapSpCorrParam();
                    // The template size comes from the GUI output coordinate size and the original
                    // size from the full-scan image size; both go with the angle to MapSPCorrExe.
                    Size stTempImgSize = new Size();
                    Size stThumbnailOrgSize = new Size();
                    stTempImgSize.Width = (int)t_Frame_Info.m_VGui_Info[0].m_VOutPJPCoordSizeX[0];
                    stTempImgSize.Height = (int)t_Frame_Info.m_VGui_Info[0].m_VOutPJPCoordSizeY[0];
                    stThumbnailOrgSize.Width = (int)t_Frame_Info.m_FOriginal_Image_Source.m_VFullScan_Image_Size_W[0];
                    stThumbnailOrgSize.Height = (int)t_Frame_Info.m_FOriginal_Image_Source.m_VFullScan_Image_Size_H[0];
                    clsMapSpCorr.MapSPCorrExe(ref Iccs, iAngle, stTempImgSize, stThumbnailOrgSize);

                    byte[] arrByte;
                    string strMessBuff;

                    // The finished ICCS settings are serialised to XML bytes and then to the
                    // string that the image interface takes.
                    XmlAccess.XMLStruct2Mem<ICCS>(Iccs, out arrByte);
                    strMessBuff = XmlAccess.XMLMem2String(arrByte);

                    // 引数にICCS情報を入れて写真画像生成関数呼び出し
                    ZENROTIX.Controller.TALMEVEXImgIFCs.TALMEVEXImgIFCs cls = new ZENROTIX.Controller.TALMEVEXImgIFCs.TALMEVEXImgIFCs();
                    // The area position is read while the handle is still valid, since the handle
                    // is released on the failure path just below.
                    POINT pos = GetPutInPoint(hdl, i);
                    bool bRes = cls.CorrectImg(strMessBuff);
                    // The CMS file is deleted right after correction, whether it succeeded or
                    // failed.
                    CmsData.DelCmsDataFile(printerInfo, strCmsPath);    //２時利用後は、CMSファイルを削除
                    // On failure the ICCS settings from srcICCSTmp are stored in the frame, the
                    // handle is released, error 6831 is shown with the interface's last error
                    // code, and the method waits on the semaphore before returning false.
                    if (bRes == false)
                    {
                        //制品データにもICCS4.5を格納
                        XmlAccess.XMLFile2Struct<ICCS>(srcICCSTmp, out Iccs);
                        t_Frame_Info.m_VGui_Info[0].m_VICCS.Clear();
                        t_Frame_Info.m_VGui_Info[0].m_VICCS.Add(Iccs);

                        ReleaseAlbumPackInfoData(hdl);
                        int errCode = cls.GetLastError();
                        CtrlCommon.DispErrorAttention(6831u, 0, (uint)errCode);
                        commonGlobal.ErrAttn6831Semaphore.WaitOne();
                        return false;   // Fエラー発生！
                    }

                    //パッケージ情報の配置データを更新(ツールチップでの移動と、アルバムの配置が可能に対応）
                    printInfo.m_VCreated_Image[0].m_VCreated_Image[i].m_VComposite_Pos_X.Clear();
                    printInfo.m_VCreated_Image[0].m_VCreated_Image[i].m_VComposite_Pos_X.Add(pos.x);
                    printInfo.m_VCreated_Image[0].m_VCreated_Image[i].m_VComposite_Pos_Y.Clear();
                    printInfo.m_VCreated_Image[0].m_VCreated_Image[i].m_VComposite_Pos_Y.Add(pos.y);


                    //制品データにもICCS4.5を格納
                    XmlAccess.XMLFile2Struct<ICCS>(srcICCSTmp, out Iccs);
                    t_Frame_Info.m_VGui_Info[0].m_VICCS.Clear();
                    t_Frame_Info.m_VGui_Info[0].m_VICCS.Add(Iccs);

                }
                // The handle is released once after all areas are processed.
                ReleaseAlbumPackInfoData(hdl);
            }
            catch (System.IO.FileNotFoundException exp)
            {
                CCommonLog.outimageCreateLog.LogToMemory(0, "Exception : CreateAlbumPackImage()");
                CCommonLog.outimageCreateLog.LogToMemory(0, exp.Message + ( " : "  + exp.GetType().ToString() ) );
                CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, exp.StackTrace);
                throw new ZENROTIX.Controller.Common.TalmevexException.talmevexImgCreateFileNotFondException();
            }
            catch (System.IO.DirectoryNotFoundException exp)
            {
                CCommonLog.outimageCreateLog.LogToMemory(0, exp.Message + (" : " + exp.GetType().ToString()));
                CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, exp.StackTrace);
                throw new ZENROTIX.Controller.Common.TalmevexException.talmevexImgCreateFileNotFondException();
            }

            // True is returned after all areas succeed, including when there were no areas.
            return true;
        }
        #endregion
    }
}
