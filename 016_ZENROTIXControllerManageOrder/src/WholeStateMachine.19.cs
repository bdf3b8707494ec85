/*
 * Builds per-frame DSA image-quality values and copies print-channel switches into a Gui_Info.
 * InitCAUGuiInfo is the entry point. It resets tiling and frame-state fields when a
 * special-adjustment file name is present, copies red-eye, front-print and printing-method
 * settings, then asks GetDsaInfo for DSA data and writes it into m_VDsa_Info. GetDsaInfo picks an
 * input-media category from the piece and frame, SetMasterDsaInfo finds that category in the
 * master DSA configuration, and GetDsaData expands the master record into C, P and H entries. The
 * per-media size helpers add a quality setting to each master value field by field and pass each
 * sum through DsaValue with fixed limits.
 */
using System;
using ZENROTIX.Controller.Common.XMLACC;
using System.Collections.Generic;
using ZENROTIX.Controller.Common;
using ZENROTIX.COMMON.LOG;

namespace ZENROTIX.Controller.ManageOrder
{
    /// <summary>
    /// 全体ステートマシンクラス
    /// </summary>
    public partial class WholeStateMachine
    {
        // Gui_Info の画像処理情報を更新する.
        private void InitCAUGuiInfo(ref Gui_Info GuiInfo, Frame_Info FrameInfo, PrintCH_Settings PrintChData, Piece_Info pieceInfo)
        {
            // A special-adjustment file counts as existing only when the name list has an entry
            // and its first name is non-empty; an empty list or an empty first name both leave
            // exist false.
            bool exist = false;
			
            // 前回の特殊調整情報ファイルが存在するかどうかを調べる.
            if(0 < GuiInfo.m_VSpecialAdjFileName.Count &&
                0 < GuiInfo.m_VSpecialAdjFileName[0].Length){

                exist = true;
            }

            // Only the first element of each tiling or state list is reset, and only if that
            // element already exists; nothing is added here, so empty lists stay empty.
            if(exist == true){
                if(0 < GuiInfo.m_VTilingPrintNo.Count){
                    GuiInfo.m_VTilingPrintNo[0] = 0;                // 一コマ拡大プリント番号
                }

                if(0 < GuiInfo.m_VTilingPrintNum.Count){
                    GuiInfo.m_VTilingPrintNum[0] = 0;               // 一コマ拡大プリント数
                }

                if(0 < GuiInfo.m_VFrmState.Count){
                    GuiInfo.m_VFrmState[0] = 0;                     // 特殊調整ステータス
                }
            }else{
                // When no file name is present the tiling and state values are left untouched, and
                // only a level-2 memory log records the frame number.
                m_OrderLog.LogToMemory(2,
                    String.Format("InitCAUGuiInfo()  一コマ拡大ファイルが存在しないため初期化は行いません  コマNo : {0}", FrameInfo.m_FFrame_No));
            }

            // Each switch below follows the same pattern: overwrite element 0 when the list has
            // one, otherwise append. After this block each of these switch lists holds at least
            // one entry.
            if(0 < GuiInfo.m_VAutoRedEyeSw.Count){
                GuiInfo.m_VAutoRedEyeSw[0] = PrintChData.m_FImage_Quality_Setting.m_FRedEyeAutoAdj;     // 自動赤目補正スイッチ
            }else{
                GuiInfo.m_VAutoRedEyeSw.Add(PrintChData.m_FImage_Quality_Setting.m_FRedEyeAutoAdj);     // 自動赤目補正スイッチ
            }

            if(0 < GuiInfo.m_VFrontPrintSW.Count){
                GuiInfo.m_VFrontPrintSW[0] = PrintChData.m_FPrint_Setting.m_FFPSw;                      // 表プリントスイッチ
                // The orientation list is rebuilt as a single entry from the channel's first
                // orientation value; when the channel has none, the GUI's existing orientation
                // list is kept as is.
                if (PrintChData.m_FPrint_Setting.m_VFPOrientationSw.Count > 0)
                {
                    GuiInfo.m_VFrontPrintOrientationSW.Clear();
                    GuiInfo.m_VFrontPrintOrientationSW.Add(PrintChData.m_FPrint_Setting.m_VFPOrientationSw[0]);// 表プリント向きスイッチ
                }
            }else{
                GuiInfo.m_VFrontPrintSW.Add(PrintChData.m_FPrint_Setting.m_FFPSw);                      // 表プリントスイッチ
                if (PrintChData.m_FPrint_Setting.m_VFPOrientationSw.Count > 0)
                {
                    GuiInfo.m_VFrontPrintOrientationSW.Clear();
                    GuiInfo.m_VFrontPrintOrientationSW.Add(PrintChData.m_FPrint_Setting.m_VFPOrientationSw[0]);// 表プリント向きスイッチ
                }
            }

            // Unlike the switches above, the printing method is written only when the channel
            // setting has a value, so an empty channel list leaves the GUI list unchanged and
            // possibly empty.
            if(0 < GuiInfo.m_VPrintingMethod.Count){
                if(0 < PrintChData.m_FPrint_Setting.m_VPrintingMethod.Count){
                    GuiInfo.m_VPrintingMethod[0] = PrintChData.m_FPrint_Setting.m_VPrintingMethod[0];
                }
            }else{
                if(0 < PrintChData.m_FPrint_Setting.m_VPrintingMethod.Count){
                    GuiInfo.m_VPrintingMethod.Add(PrintChData.m_FPrint_Setting.m_VPrintingMethod[0]);
                }
            }

            // GetDsaInfo fills this list with the C, P and H entries in that order. It leaves the
            // list empty for film input that has no scanning information.
            List<DSAData> vDsaData = new List<DSAData>();
            this.GetDsaInfo(ref vDsaData, pieceInfo, FrameInfo, PrintChData);

            // The GUI DSA list is sized from the fetched data only when it starts empty. An
            // existing list keeps its length, and the loop below indexes vDsaData by that length,
            // so the GUI list must not be longer than vDsaData.
            if( GuiInfo.m_VDsa_Info.Count == 0 ){
                m_OrderLog.LogToMemory(2,
                                       String.Format("InitCAUGuiInfo() DSA情報がないため追加を行います 取得DSA : {0}", vDsaData.Count));
                //取得したDSA情報の数だけ作成
                for( int pGate = 0; pGate < vDsaData.Count; pGate++){
                    GuiInfo.m_VDsa_Info.Add(new Dsa_Info());
                }
            }

            for(int i = 0; i < GuiInfo.m_VDsa_Info.Count; i++){
                // Each entry is replaced by a new Dsa_Info rather than updated in place, so any
                // field not set here keeps the Dsa_Info defaults.
                Dsa_Info dsaInfo = new Dsa_Info();

                // Entry i takes every value from vDsaData[i], so GUI index 0 gets the C-size
                // result, 1 the P-size result and 2 the H-size result.
                dsaInfo.m_Fac_val = vDsaData[i].AcVal;
                dsaInfo.m_Fac_s_val = vDsaData[i].AcSVal;                       // DSA AC情報(シャドウ)
                dsaInfo.m_Fac_h_val = vDsaData[i].AcHVal;                       // DSA AC情報(ハイライ卜)
                dsaInfo.m_Fas_val = vDsaData[i].AsVal;                          // DSA AS情報
                dsaInfo.m_Fsat = vDsaData[i].Sat;                               // DSA 彩度
                dsaInfo.m_Fgrain = vDsaData[i].Gain;                            // DSA 粒状性(コントラスト)
                dsaInfo.m_FDodge = vDsaData[i].Dodge;                           // DSA AutoDodge情報

                // Slopes are copied only when the source has a value, and only its first element
                // is used; the target's first element is overwritten if present, otherwise one is
                // appended.
                if (vDsaData[i].SlopeR.Count > 0)
                {
                    if(dsaInfo.m_VSlopeR.Count == 0)
                    {
                        dsaInfo.m_VSlopeR.Add(vDsaData[i].SlopeR[0]);           // DSA SlopeR情報
                    }
                    else
                    {
                        dsaInfo.m_VSlopeR[0] = vDsaData[i].SlopeR[0];           // DSA SlopeR情報更新
                    }                       
                   
                }
                if (vDsaData[i].SlopeB.Count > 0)
                {
                    if (dsaInfo.m_VSlopeB.Count == 0)
                    {
                        dsaInfo.m_VSlopeB.Add(vDsaData[i].SlopeB[0]);           // DSA SlopeB情報
                    }
                    else
                    {
                        dsaInfo.m_VSlopeB[0] = vDsaData[i].SlopeB[0];           // DSA SlopeB情報
                    }                         
                }
                // The moire and grain-type fields are set to zero for every entry, whatever the
                // source data holds.
                dsaInfo.m_Fmoire = 0;                                           // DSAモワレ防止       ←使用せず
                dsaInfo.m_FSsuType = 0;                                         // DSA粒状性種類       ←使用せず
                GuiInfo.m_VDsa_Info[i] = dsaInfo;
            }
        }

        /// <summary>
        /// Fills DsaData for one frame by choosing an input-media category, looking up its master
        /// DSA record and expanding that record with GetDsaData. The order of the tests matters.
        /// The two source-ID checks come first, and RAW digital-camera input is tested before film,
        /// so RAW frames never reach the film branch. Anything the earlier tests do not match falls
        /// to the standard media record. Each branch that calls GetDsaData replaces DsaData with
        /// the returned list, so earlier contents survive only on the film path without scanning
        /// info.
        /// </summary>
        public void GetDsaInfo(
            ref List<DSAData> DsaData,
            Piece_Info pieceInfo,
            Frame_Info frameInfo,
            PrintCH_Settings printChSettings
        )
        {
            // The master DSA table comes from the shared configuration object, so every lookup in
            // this method reads the same list.
            MasterDSA masterDsa = ZENROTIX.Controller.Common.CCommonConfigXml.configXml.m_FImgProcParam_Settings.m_FImgProcParamConfig.m_FMasterDSA;

            //NetOrderの場合
            if (pieceInfo.m_FInput_Src_ID == 150u)
            {
                for (int ch = 0; ch < 3; ch++)
                {
                    DsaData.Add(SetMasterDsaInfo(masterDsa, NETORDER, string.Empty));
                }
                // For this source the record is looked up by category alone with an empty
                // media-info string, so the first record whose input media matches is used.
                DSAData netOrderDsaData = SetMasterDsaInfo(masterDsa, NETORDER, string.Empty);
                // For net orders GetInitDsaDataC returns the master values unchanged, while
                // GetInitDsaDataP returns a default record.
                DsaData = GetDsaData(printChSettings, netOrderDsaData, NETORDER);
            }
            //ScanCase(FlatBed)の場合
            else if (pieceInfo.m_FInput_Src_ID == 138u)
            {
                // Flatbed-scanner input likewise matches on category only, with an empty
                // media-info string.
                DSAData scanCaseDsaData = SetMasterDsaInfo(masterDsa, FLATBEDSCANNER, string.Empty);
                DsaData = GetDsaData(printChSettings, scanCaseDsaData, FLATBEDSCANNER);
            }
            //デジカメRawの場合
            else if (InputMediaType.IsDigiCameRaw(frameInfo))
            {
                m_OrderLog.LogToMemory(2, string.Format("GetDsaInfo() デジカメRAW DSA情報取得"));
                //デジカメ(RAW)
                DSAData digiCameDsaData = SetMasterDsaInfo(masterDsa, RAWMEDIA, string.Empty);
                DsaData = GetDsaData(printChSettings, digiCameDsaData, RAWMEDIA);
            }
            //IsFilmInput = デジカメ(RAW)以外のフィルムの場合
            else if(InputMediaType.IsFilmInput(pieceInfo))
            {
                // Film needs a scanning record because the film code of the first record selects
                // the media-info string. Without one, no lookup happens and DsaData stays as the
                // caller passed it.
                if (0 < pieceInfo.m_VScanning_Info.Count)
                {
                    //フィルムコードの解析
                    string mediaInfo = this.GetFileInfo(pieceInfo.m_VScanning_Info[0].m_FFilm_Code);
                    //Negaの場合
                    if (InputMediaType.eFilmType.FTYPE_NEGA == InputMediaType.GetFilmType(pieceInfo))
                    {
                        // Negative film uses the NEGA record for this film format; every other
                        // film type takes the POSI branch.
                        DSAData negaDsaData = SetMasterDsaInfo(masterDsa, NEGA, mediaInfo);
                        DsaData = GetDsaData(printChSettings, negaDsaData, NEGA);
                    }
                    //Posiの場合
                    else
                    {
                        DSAData posiDsaData = SetMasterDsaInfo(masterDsa, POSI, mediaInfo);
                        DsaData = GetDsaData(printChSettings, posiDsaData, POSI);
                    }
                }
                else
                {
                    // This is a level-1 log, and no DSA entries are produced for this frame.
                    m_OrderLog.LogToMemory(1,
                        "GetDsaInfo()  Scanning_Info 情報が取得できませんでした");
                }
            }
            //デジカメの場合
            else if(InputMediaType.IsDigiCameInput(frameInfo))
            {
                // Compact digital-camera input and the fallback both use the MEDIA category and
                // differ only in the media-info string, DIGICAME versus STANDARD. GetInitDsaDataC
                // and GetInitDsaDataP then handle both through their default branch.
                DSAData digiCameDsaData = SetMasterDsaInfo(masterDsa, MEDIA, DIGICAME);
                DsaData = GetDsaData(printChSettings, digiCameDsaData, MEDIA);
            }
            //それ以外の場合
            else
            {
                DSAData standardDsaData = SetMasterDsaInfo(masterDsa, MEDIA, STANDARD);
                DsaData = GetDsaData(printChSettings, standardDsaData, MEDIA);
            }
        }

        /// <summary>
        /// DSA情報のInputMediaTypeとMediaInfoの値をチェックしてDSA情報を作成
        /// </summary>
        /// <param name="masterDsa">DSA情報</param>
        /// <param name="inputMediaType">入力メディアタイプ</param>
        /// <param name="inputMediainfo">メディアの種類</param>
        /// <returns>DSA情報クラス</returns>
        public DSAData SetMasterDsaInfo(MasterDSA masterDsa, string inputMediaType, string inputMediainfo)
        {
            // When no record matches, the method returns this DSAData with its default values, and
            // only the level-1 log below shows the miss.
            DSAData dsa = new DSAData();

            bool match = false;
            // Records are scanned in configuration order, and the first match wins because of the
            // break below. match is never reset inside the loop, but once it is set the loop ends.
            for (int i = 0; i < masterDsa.m_VDSAInfo.Count; ++i)
            {
                if (0 < masterDsa.m_VDSAInfo[i].m_VInputMedia.Count &&
                    inputMediaType == masterDsa.m_VDSAInfo[i].m_VInputMedia[0])
                {
                    // A null or empty media-info string matches any record whose first input media
                    // equals the category, whatever that record's media info holds.
                    if (!String.IsNullOrEmpty(inputMediainfo))
                    {
                        // When media info is given, both the first input-media entry and the first
                        // media-info entry must equal the arguments. A record with an empty
                        // media-info list never matches here.
                        if (0 < masterDsa.m_VDSAInfo[i].m_VMediaInfo.Count &&
                            inputMediainfo == masterDsa.m_VDSAInfo[i].m_VMediaInfo[0])
                        {
                            match = true;
                        }
                    }
                    else
                    {
                        match = true;
                    }
                }

                if (match)
                {
                    //DSA情報を取得
                    dsa.AcHVal = masterDsa.m_VDSAInfo[i].m_FAutoContrast1.m_FAcHVal / PRICESHEET_TRY_COUNT;   // DSA AC情報(ハイライ卜)
                    // Every correction value except saturation is divided by PRICESHEET_TRY_COUNT
                    // before use.
                    dsa.AcSVal = masterDsa.m_VDSAInfo[i].m_FAutoContrast1.m_FAcSVal / PRICESHEET_TRY_COUNT;   // DSA AC情報(シャドウ)
                    dsa.AcVal = masterDsa.m_VDSAInfo[i].m_FAutoContrast1.m_FAcVal / PRICESHEET_TRY_COUNT;     // DSA AC情報  
                    dsa.AsVal = masterDsa.m_VDSAInfo[i].m_FAsVal / PRICESHEET_TRY_COUNT;                      // DSA AS情報
                    dsa.Dodge = masterDsa.m_VDSAInfo[i].m_FAutoContrast2.m_FDodVal / PRICESHEET_TRY_COUNT;   // DSA Dodge情報
                    dsa.Gain = masterDsa.m_VDSAInfo[i].m_FGrainVal / PRICESHEET_TRY_COUNT;                    // DSA 粒状性(コントラスト)

                    // Slope values are optional in the master record. When absent, the DSAData
                    // slope list stays empty, and the film size helpers then count the master
                    // slope as zero.
                    if (masterDsa.m_VDSAInfo[i].m_VSlopeRVal.Count > 0)
                    {
                        dsa.SlopeR.Add(masterDsa.m_VDSAInfo[i].m_VSlopeRVal[0] / PRICESHEET_TRY_COUNT);      // DSA SlopeR情報
                    }
                    if (masterDsa.m_VDSAInfo[i].m_VSlopeBVal.Count > 0)
                    {
                        dsa.SlopeB.Add(masterDsa.m_VDSAInfo[i].m_VSlopeBVal[0] / PRICESHEET_TRY_COUNT);      // DSA SlopeB情報
                    }
                    //彩度を-100～100から50～200に算出しなおす
                    int satval = 0;
                    satval = masterDsa.m_VDSAInfo[i].m_FSatVal;

                    // Saturation maps -100..100 onto 50..200 with two slopes. Non-negative values
                    // shift by 100, so 0 becomes 100 and 100 becomes 200. Negative values are
                    // halved, shifted and rounded by adding 0.5 before truncation, so -100 becomes
                    // 50, -60 gives 70.5 and then 70, and -1 gives 100.0 and then 100.
                    if (0 <= masterDsa.m_VDSAInfo[i].m_FSatVal)
                    {
                        satval = satval + 100;
                    }
                    else
                    {
                        satval = (int)(satval / 2.0 + 100 + 0.5);
                    }
                    dsa.Sat = satval;

                    break;
                }
            }

            if (!match)
            {
                m_OrderLog.LogToMemory(1,
                    "SetMasterDsaInfo()  DSA 情報が取得できませんでした");
            }

            return dsa;
        }

        /// <summary>
        /// フィルムコードの情報を取得
        /// </summary>
        /// <param name="FilmCode">フィルムコード</param>
        /// <returns></returns>
        private string GetFileInfo(uint FilmCode)
        {
            // FILM135 is returned for any film code not recognised as FilmeType.APS240, a 120 kind
            // per CheckFilmCode.Is120FilmKind, or FilmeType.APSC110.
            string fileInfo = FILM135;
            FilmeType eFilm = CheckFilmCode.FilmCodeAnalysis(FilmCode);

            if (eFilm == FilmeType.APS240)
            {
                fileInfo = FILM240;
            }
            else if (CheckFilmCode.Is120FilmKind(eFilm))
            {
                fileInfo = FILM120;
            }
            else if (eFilm == FilmeType.APSC110)
            {
                fileInfo = FILM110;
            }
            return fileInfo;
        }

        public List<DSAData> GetDsaData(PrintCH_Settings printCHSettings, DSAData DsaData, string inputMediaType)
        {
            // The list order is fixed: index 0 is C size, 1 is P size and 2 is H size.
            // InitCAUGuiInfo copies entries by index, so this order decides which GUI entry gets
            // which size.
            List<DSAData> dsaData = new List<DSAData>();

            dsaData.Add(GetInitDsaDataC(printCHSettings, DsaData, inputMediaType));
            dsaData.Add(GetInitDsaDataP(printCHSettings, DsaData, inputMediaType));
            dsaData.Add(GetInitDsaDataH(printCHSettings, DsaData, inputMediaType));

            return dsaData;
        }

        /// <summary>
        /// 初期化したDSAData(C)を取得
        /// </summary>
        /// <param name="printCHSettings">DSA設定ファイル</param>
        /// <param name="DsaData">DSA情報クラス</param>
        /// <param name="inputMediaType">MediaType</param>
        /// <returns></returns>
        public DSAData GetInitDsaDataC(PrintCH_Settings printCHSettings, DSAData DsaData, string inputMediaType)
        {
            DSAData dsaData = new DSAData();
            // Only the channel's C-size quality settings feed this entry.
            Quality_C_Size qualityCSize = printCHSettings.m_FImage_Quality_Setting.m_FQuality_C_Size;

            switch (inputMediaType)
            {
                case NEGA:

                    dsaData = GetNegaDsaDataCSize(qualityCSize, DsaData);

                    break;
                case POSI:

                    dsaData = GetPosiDsaDataCSize(qualityCSize, DsaData);

                    break;
                case NETORDER:
                    // Net orders take the master values unchanged, without adding any C-size
                    // setting or applying DsaValue limits.
                    dsaData = DsaData;

                    break;
                case FLATBEDSCANNER:

                    dsaData = GetFbDsaDataCSize(qualityCSize, DsaData);
                    break;
                case RAWMEDIA:

                    dsaData = GetRAWMediaDsaDataCSize(qualityCSize, DsaData);
                    break;
                // Besides MEDIA, any category string not listed above also lands here.
                default:
                    //Standardとデジカメ(Compact)は同じ設定を使用
                    dsaData = GetMediaDsaDataCSize(qualityCSize, DsaData);
                    break;
            }

            return dsaData;
        }

        /// <summary>
        /// Each field is the C-size negative setting plus the master value, passed to DsaValue with
        /// fixed limits. These are -10 and PRICESHEET_TRY_COUNT for contrast, dodge and gain, -99
        /// and 99 for AS, -100 and 100 for slopes, and 50 and 200 for saturation.
        /// </summary>
        public DSAData GetNegaDsaDataCSize(Quality_C_Size QualityCSize, DSAData DsaData)
        {
            DSAData dsaData = new DSAData();
            int calcVal = 0;

            calcVal = QualityCSize.m_FNega_AcHilight + DsaData.AcHVal;
            dsaData.AcHVal = DsaValue(calcVal, -10, PRICESHEET_TRY_COUNT);

            calcVal = QualityCSize.m_FNega_AcShadow + DsaData.AcSVal;
            dsaData.AcSVal = DsaValue(calcVal, -10, PRICESHEET_TRY_COUNT);

            calcVal = QualityCSize.m_FNega_AcAll + DsaData.AcVal;
            dsaData.AcVal = DsaValue(calcVal, -10, PRICESHEET_TRY_COUNT);

            calcVal = QualityCSize.m_FNega_As + DsaData.AsVal;
            dsaData.AsVal = DsaValue(calcVal, -99, 99);

            calcVal = QualityCSize.m_FNega_AutoDodge + DsaData.Dodge;
            dsaData.Dodge = DsaValue(calcVal, -10, PRICESHEET_TRY_COUNT);

            calcVal = QualityCSize.m_FNega_GraCtrl + DsaData.Gain;
            dsaData.Gain = DsaValue(calcVal, -10, PRICESHEET_TRY_COUNT);

            // calcVal is reset so that a missing setting or master slope counts as zero. The
            // result always gets exactly one slope entry; for example, setting 5 plus master 3
            // gives DsaValue(8, -100, 100).
            calcVal = 0;
            if (QualityCSize.m_VNega_SlopeR.Count > 0)
            {
                calcVal = QualityCSize.m_VNega_SlopeR[0];
            }
            if (DsaData.SlopeR.Count > 0)
            {
                calcVal += DsaData.SlopeR[0];
            }
            dsaData.SlopeR.Add(DsaValue(calcVal, -100, 100));

            calcVal = 0;
            if (QualityCSize.m_VNega_SlopeB.Count > 0)
            {
                calcVal = QualityCSize.m_VNega_SlopeB[0];
            }
            if (DsaData.SlopeB.Count > 0)
            {
                calcVal += DsaData.SlopeB[0];
            }
            dsaData.SlopeB.Add(DsaValue(calcVal, -100, 100));

            // Saturation is scaled, not added: the setting times the master saturation over 100,
            // truncated to int. For example, 120 × 140 / 100 gives 168 before DsaValue applies the
            // 50..200 limits.
            calcVal = (int)((QualityCSize.m_FNega_Sat * DsaData.Sat) / (double)100);
            dsaData.Sat = DsaValue(calcVal, 50, 200);

            return dsaData;
        }

        /// <summary>
        /// Same calculation, limits and slope handling as the negative version, using the
        /// positive-film C-size settings.
        /// </summary>
        public DSAData GetPosiDsaDataCSize(Quality_C_Size QualityCSize, DSAData DsaData)
        {
            DSAData dsaData = new DSAData();
            int calcVal = 0;

            calcVal = QualityCSize.m_FPosi_AcHilight + DsaData.AcHVal;
            dsaData.AcHVal = DsaValue(calcVal, -10, PRICESHEET_TRY_COUNT);

            calcVal = QualityCSize.m_FPosi_AcShadow + DsaData.AcSVal;
            dsaData.AcSVal = DsaValue(calcVal, -10, PRICESHEET_TRY_COUNT);

            calcVal = QualityCSize.m_FPosi_AcAll + DsaData.AcVal;
            dsaData.AcVal = DsaValue(calcVal, -10, PRICESHEET_TRY_COUNT);

            calcVal = QualityCSize.m_FPosi_As + DsaData.AsVal;
            dsaData.AsVal = DsaValue(calcVal, -99, 99);

            calcVal = QualityCSize.m_FPosi_AutoDodge + DsaData.Dodge;
            dsaData.Dodge = DsaValue(calcVal, -10, PRICESHEET_TRY_COUNT);

            calcVal = QualityCSize.m_FPosi_GraCtrl + DsaData.Gain;
            dsaData.Gain = DsaValue(calcVal, -10, PRICESHEET_TRY_COUNT);

            calcVal = 0;
            if (QualityCSize.m_VPosi_SlopeR.Count > 0)
            {
                calcVal = QualityCSize.m_VPosi_SlopeR[0];
            }
            if (DsaData.SlopeR.Count > 0)
            {
                calcVal += DsaData.SlopeR[0];
            }
            dsaData.SlopeR.Add(DsaValue(calcVal, -100, 100));

            calcVal = 0;
            if (QualityCSize.m_VPosi_SlopeB.Count > 0)
            {
                calcVal = QualityCSize.m_VPosi_SlopeB[0];
            }
            if (DsaData.SlopeB.Count > 0)
            {
                calcVal += DsaData.SlopeB[0];
            }
            dsaData.SlopeB.Add(DsaValue(calcVal, -100, 100));

            calcVal = (int)((QualityCSize.m_FPosi_Sat * DsaData.Sat) / (double)100);
            dsaData.Sat = DsaValue(calcVal, 50, 200);


            return dsaData;

        }
        
        /// <summary>
        /// Serves standard and compact digital-camera media. It differs from the film versions by
        /// giving gain the wider -50..50 limits and by producing no slope entries.
        /// </summary>
        public DSAData GetMediaDsaDataCSize(Quality_C_Size QualityCSize, DSAData DsaData)
        {
            DSAData dsaData = new DSAData();
            int calcVal = 0;

            calcVal = QualityCSize.m_FMedia_AcHilight + DsaData.AcHVal;
            dsaData.AcHVal = DsaValue(calcVal, -10, PRICESHEET_TRY_COUNT);

            calcVal = QualityCSize.m_FMedia_AcShadow + DsaData.AcSVal;
            dsaData.AcSVal = DsaValue(calcVal, -10, PRICESHEET_TRY_COUNT);

            calcVal = QualityCSize.m_FMedia_AcAll + DsaData.AcVal;
            dsaData.AcVal = DsaValue(calcVal, -10, PRICESHEET_TRY_COUNT);

            calcVal = QualityCSize.m_FMedia_As + DsaData.AsVal;
            dsaData.AsVal = DsaValue(calcVal, -99, 99);

            calcVal = QualityCSize.m_FMedia_AutoDodge + DsaData.Dodge;
            dsaData.Dodge = DsaValue(calcVal, -10, PRICESHEET_TRY_COUNT);

            calcVal = QualityCSize.m_FMedia_GraCtrl + DsaData.Gain;
            dsaData.Gain = DsaValue(calcVal, -50, 50);

            calcVal = (int)((QualityCSize.m_FMedia_Sat * DsaData.Sat) / (double)100);
            dsaData.Sat = DsaValue(calcVal, 50, 200);

            return dsaData;
        }

        /// <summary>
        /// Flatbed C-size values use the same limits as the media version: gain -50..50 and no
        /// slope entries.
        /// </summary>
        public DSAData GetFbDsaDataCSize(Quality_C_Size QualityCSize, DSAData DsaData)
        {
            DSAData dsaData = new DSAData();
            int calcVal = 0;

            calcVal = QualityCSize.m_FFb_AcHilight + DsaData.AcHVal;
            dsaData.AcHVal = DsaValue(calcVal, -10, PRICESHEET_TRY_COUNT);

            calcVal = QualityCSize.m_FFb_AcShadow + DsaData.AcSVal;
            dsaData.AcSVal = DsaValue(calcVal, -10, PRICESHEET_TRY_COUNT);

            calcVal = QualityCSize.m_FFb_AcAll + DsaData.AcVal;
            dsaData.AcVal = DsaValue(calcVal, -10, PRICESHEET_TRY_COUNT);

            calcVal = QualityCSize.m_FFb_As + DsaData.AsVal;
            dsaData.AsVal = DsaValue(calcVal, -99, 99);

            calcVal = QualityCSize.m_FFb_AutoDodge + DsaData.Dodge;
            dsaData.Dodge = DsaValue(calcVal, -10, PRICESHEET_TRY_COUNT);

            calcVal = QualityCSize.m_FFb_GraCtrl + DsaData.Gain;
            dsaData.Gain = DsaValue(calcVal, -50, 50);

            calcVal = (int)((QualityCSize.m_FFb_Sat * DsaData.Sat) / (double)100);
            dsaData.Sat = DsaValue(calcVal, 50, 200);

            return dsaData;

        }

        /// <summary>
        /// RAW settings are lists, and a field is computed only when its list has a value;
        /// otherwise that field keeps the DSAData default rather than the master value. calcVal is
        /// overwritten before each use, so a skipped field leaves nothing behind for the next one.
        /// </summary>
        public DSAData GetRAWMediaDsaDataCSize(Quality_C_Size QualityCSize, DSAData DsaData)
        {
            DSAData dsaData = new DSAData();
            int calcVal = 0;

            if (0 < QualityCSize.m_VRawMedia_AcHilight.Count)
            {
                calcVal = QualityCSize.m_VRawMedia_AcHilight[0] + DsaData.AcHVal;
                dsaData.AcHVal = DsaValue(calcVal, -10, PRICESHEET_TRY_COUNT);
            }

            if (0 < QualityCSize.m_VRawMedia_AcShadow.Count)
            {
                calcVal = QualityCSize.m_VRawMedia_AcShadow[0] + DsaData.AcSVal;
                dsaData.AcSVal = DsaValue(calcVal, -10, PRICESHEET_TRY_COUNT);
            }

            if (0 < QualityCSize.m_VRawMedia_AcAll.Count)
            {
                calcVal = QualityCSize.m_VRawMedia_AcAll[0] + DsaData.AcVal;
                dsaData.AcVal = DsaValue(calcVal, -10, PRICESHEET_TRY_COUNT);
            }

            if (0 < QualityCSize.m_VRawMedia_As.Count)
            {
                calcVal = QualityCSize.m_VRawMedia_As[0] + DsaData.AsVal;
                dsaData.AsVal = DsaValue(calcVal, -99, 99);
            }

            if (0 < QualityCSize.m_VRawMedia_AutoDodge.Count)
            {
                calcVal = QualityCSize.m_VRawMedia_AutoDodge[0] + DsaData.Dodge;
                dsaData.Dodge = DsaValue(calcVal, -10, PRICESHEET_TRY_COUNT);
            }

            if (0 < QualityCSize.m_VRawMedia_GraCtrl.Count)
            {
                calcVal = QualityCSize.m_VRawMedia_GraCtrl[0] + DsaData.Gain;
                dsaData.Gain = DsaValue(calcVal, -50, 50);
            }

            if (0 < QualityCSize.m_VRawMedia_Sat.Count)
            {
                // Saturation uses the same percentage scaling as the other media; for example, 90
                // × 120 / 100 gives 108.
                calcVal = (int)((QualityCSize.m_VRawMedia_Sat[0] * DsaData.Sat) / (double)100);
                dsaData.Sat = DsaValue(calcVal, 50, 200);
            }

            return dsaData;

        }
        
        /// <summary>
        /// 初期化したDSAData(P)を取得
        /// </summary>
        /// <param name="printCHSettings">DSA設定ファイル</param>
        /// <param name="DsaData">DSA情報クラス</param>
        /// <param name="inputMediaType">MediaType</param>
        /// <returns></returns>
        public DSAData GetInitDsaDataP(PrintCH_Settings printCHSettings, DSAData DsaData, string inputMediaType)
        {
            // dsaData starts as a new DSAData, so the NETORDER case returns default values for the
            // P entry. The C entry, by contrast, passes the master values through.
            DSAData dsaData = new DSAData();
            Quality_P_Size qualityPSize = printCHSettings.m_FImage_Quality_Setting.m_FQuality_P_Size;

            switch (inputMediaType)
            {
                // Net orders get no P-size calculation at all.
                case NETORDER:
                    break;

                case NEGA:

                    dsaData = GetNegaDsaDataPSize(qualityPSize, DsaData);

                    break;

                case POSI:

                    dsaData = GetPosiDsaDataPSize(qualityPSize, DsaData);

                    break;

                case FLATBEDSCANNER:

                    dsaData = GetFbDsaDataPSize(qualityPSize, DsaData);
                    break;

                case RAWMEDIA:

                    dsaData = GetRAWMediaDsaDataPSize(qualityPSize, DsaData);
                    break;
                // MEDIA and any other unlisted category go to the media P-size helper.
                default:
                    dsaData = GetMediaDsaDataPSize(qualityPSize, DsaData);
                    break;
            }

            return dsaData;
        }

        /// <summary>
        /// P-size counterpart of GetNegaDsaDataCSize, with the same fields, limits and slope
        /// handling but reading the P-size negative settings.
        /// </summary>
        public DSAData GetNegaDsaDataPSize(Quality_P_Size QualityPSize, DSAData DsaData)
        {
            DSAData dsaData = new DSAData();
            int calcVal = 0;

            calcVal = QualityPSize.m_FNega_AcHilight + DsaData.AcHVal;
            dsaData.AcHVal = DsaValue(calcVal, -10, PRICESHEET_TRY_COUNT);

            calcVal = QualityPSize.m_FNega_AcShadow + DsaData.AcSVal;
            dsaData.AcSVal = DsaValue(calcVal, -10, PRICESHEET_TRY_COUNT);

            calcVal = QualityPSize.m_FNega_AcAll + DsaData.AcVal;
            dsaData.AcVal = DsaValue(calcVal, -10, PRICESHEET_TRY_COUNT);

            calcVal = QualityPSize.m_FNega_As + DsaData.AsVal;
            dsaData.AsVal = DsaValue(calcVal, -99, 99);

            calcVal = QualityPSize.m_FNega_AutoDodge + DsaData.Dodge;
            dsaData.Dodge = DsaValue(calcVal, -10, PRICESHEET_TRY_COUNT);

            calcVal = QualityPSize.m_FNega_GraCtrl + DsaData.Gain;
            dsaData.Gain = DsaValue(calcVal, -10, PRICESHEET_TRY_COUNT);

            // A missing slope on either side again counts as zero, so exactly one entry is added.
            calcVal = 0;
            if (QualityPSize.m_VNega_SlopeR.Count > 0)
            {
                calcVal = QualityPSize.m_VNega_SlopeR[0];
            }
            if (DsaData.SlopeR.Count > 0)
            {
                calcVal += DsaData.SlopeR[0];
            }
            dsaData.SlopeR.Add(DsaValue(calcVal, -100, 100));

            calcVal = 0;
            if (QualityPSize.m_VNega_SlopeB.Count > 0)
            {
                calcVal = QualityPSize.m_VNega_SlopeB[0];
            }
            if (DsaData.SlopeB.Count > 0)
            {
                calcVal += DsaData.SlopeB[0];
            }
            dsaData.SlopeB.Add(DsaValue(calcVal, -100, 100));

            // Saturation is a percentage here as well; for example, 80 × 150 / 100 gives 120.
            calcVal = (int)((QualityPSize.m_FNega_Sat * DsaData.Sat) / (double)100);
            dsaData.Sat = DsaValue(calcVal, 50, 200);

            return dsaData;
        }

        /// <summary>
        /// P-size positive-film values, computed the same way as the negative version.
        /// </summary>
        public DSAData GetPosiDsaDataPSize(Quality_P_Size QualityPSize, DSAData DsaData)
        {
            DSAData dsaData = new DSAData();
            int calcVal = 0;

            calcVal = QualityPSize.m_FPosi_AcHilight + DsaData.AcHVal;
            dsaData.AcHVal = DsaValue(calcVal, -10, PRICESHEET_TRY_COUNT);

            calcVal = QualityPSize.m_FPosi_AcShadow + DsaData.AcSVal;
            dsaData.AcSVal = DsaValue(calcVal, -10, PRICESHEET_TRY_COUNT);

            calcVal = QualityPSize.m_FPosi_AcAll + DsaData.AcVal;
            dsaData.AcVal = DsaValue(calcVal, -10, PRICESHEET_TRY_COUNT);

            calcVal = QualityPSize.m_FPosi_As + DsaData.AsVal;
            dsaData.AsVal = DsaValue(calcVal, -99, 99);

            calcVal = QualityPSize.m_FPosi_AutoDodge + DsaData.Dodge;
            dsaData.Dodge = DsaValue(calcVal, -10, PRICESHEET_TRY_COUNT);

            calcVal = QualityPSize.m_FPosi_GraCtrl + DsaData.Gain;
            dsaData.Gain = DsaValue(calcVal, -10, PRICESHEET_TRY_COUNT);

            calcVal = 0;
            if (QualityPSize.m_VPosi_SlopeR.Count > 0)
            {
                calcVal = QualityPSize.m_VPosi_SlopeR[0];
            }
            if (DsaData.SlopeR.Count > 0)
            {
                calcVal += DsaData.SlopeR[0];
            }
            dsaData.SlopeR.Add(DsaValue(calcVal, -100, 100));

            calcVal = 0;
            if (QualityPSize.m_VPosi_SlopeB.Count > 0)
            {
                calcVal = QualityPSize.m_VPosi_SlopeB[0];
            }
            if (DsaData.SlopeB.Count > 0)
            {
                calcVal += DsaData.SlopeB[0];
            }
            dsaData.SlopeB.Add(DsaValue(calcVal, -100, 100));

            calcVal = (int)((QualityPSize.m_FPosi_Sat * DsaData.Sat) / (double)100);
            dsaData.Sat = DsaValue(calcVal, 50, 200);

            return dsaData;
        }

        /// <summary>
        /// P-size values for standard and compact digital-camera media, with gain limited to
        /// -50..50 and no slope entries.
        /// </summary>
        public DSAData GetMediaDsaDataPSize(Quality_P_Size QualityPSize, DSAData DsaData)
        {
            DSAData dsaData = new DSAData();
            int calcVal = 0;

            calcVal = QualityPSize.m_FMedia_AcHilight + DsaData.AcHVal;
            dsaData.AcHVal = DsaValue(calcVal, -10, PRICESHEET_TRY_COUNT);

            calcVal = QualityPSize.m_FMedia_AcShadow + DsaData.AcSVal;
            dsaData.AcSVal = DsaValue(calcVal, -10, PRICESHEET_TRY_COUNT);

            calcVal = QualityPSize.m_FMedia_AcAll + DsaData.AcVal;
            dsaData.AcVal = DsaValue(calcVal, -10, PRICESHEET_TRY_COUNT);

            calcVal = QualityPSize.m_FMedia_As + DsaData.AsVal;
            dsaData.AsVal = DsaValue(calcVal, -99, 99);

            calcVal = QualityPSize.m_FMedia_AutoDodge + DsaData.Dodge;
            dsaData.Dodge = DsaValue(calcVal, -10, PRICESHEET_TRY_COUNT);

            calcVal = QualityPSize.m_FMedia_GraCtrl + DsaData.Gain;
            dsaData.Gain = DsaValue(calcVal, -50, 50);

            calcVal = (int)((QualityPSize.m_FMedia_Sat * DsaData.Sat) / (double)100);
            dsaData.Sat = DsaValue(calcVal, 50, 200);

            return dsaData;
        }

        /// <summary>
        /// P-size flatbed values, using the same limits as the media P-size helper.
        /// </summary>
        public DSAData GetFbDsaDataPSize(Quality_P_Size QualityPSize, DSAData DsaData)
        {
            DSAData dsaData = new DSAData();
            int calcVal = 0;

            calcVal = QualityPSize.m_FFb_AcHilight + DsaData.AcHVal;
            dsaData.AcHVal = DsaValue(calcVal, -10, PRICESHEET_TRY_COUNT);

            calcVal = QualityPSize.m_FFb_AcShadow + DsaData.AcSVal;
            dsaData.AcSVal = DsaValue(calcVal, -10, PRICESHEET_TRY_COUNT);

            calcVal = QualityPSize.m_FFb_AcAll + DsaData.AcVal;
            dsaData.AcVal = DsaValue(calcVal, -10, PRICESHEET_TRY_COUNT);

            calcVal = QualityPSize.m_FFb_As + DsaData.AsVal;
            dsaData.AsVal = DsaValue(calcVal, -99, 99);

            calcVal = QualityPSize.m_FFb_AutoDodge + DsaData.Dodge;
            dsaData.Dodge = DsaValue(calcVal, -10, PRICESHEET_TRY_COUNT);


            // Gain uses the -50..50 limits here as in the media helpers, wider than the -10 lower
            // limit used for film.
            calcVal = QualityPSize.m_FFb_GraCtrl + DsaData.Gain;
            dsaData.Gain = DsaValue(calcVal, -50, 50);

            calcVal = (int)((QualityPSize.m_FFb_Sat * DsaData.Sat) / (double)100);
            dsaData.Sat = DsaValue(calcVal, 50, 200);

            return dsaData;
        }
    }
}
