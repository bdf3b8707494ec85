/*
 * Connects a manageOrderData instance to its database through manageDB and turns a frame's order
 * data into image-correction settings. getMediaInf reads the piece info and derives three
 * integers: a media kind, a film or media type and a print kind. Callers pass these to SetCorInf
 * and MakeTrzCorrFile. SetCorInf appends correction priorities and thresholds from the
 * configuration XML into the first frame parameter of an ICCS structure. MakeTrzCorrFile fills a
 * trimming-correction structure and writes it to a file. getIpAddress resolves the host's address
 * once and caches it in a static field shared by all callers under a lock.
 */
using System;
using System.IO;
using Npgsql;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using XMLACC = ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.DB;
using ZENROTIX.COMMON.LOG; // KN17-0318 add

namespace ZENROTIX.DB.manageOrder
{
    public partial class manageOrderData
    {
#region 変数
        /// <summary>
        /// Each instance owns its own manageDB; the constructor connects and opens it, and closeDB
        /// closes it, so the connection stays open for the instance's lifetime until closeDB is
        /// called.
        /// </summary>
        private manageDB m_DB = new manageDB();
#endregion

#region コンストラクタ
        /// <summary>
        /// Connects and then opens with fixed connection settings; the result codes of both steps
        /// are only written to the memory log, so construction completes whatever Connect and Open
        /// return.
        /// </summary>
        public manageOrderData()
        {
	        // KN17-0318 mod ↓
	        manageDB.eTalmevexDbRes eRes = m_DB.Connect(
	                "localhost",
	                "5432",
	                "db_talmevexCtrl", 
	                "UNICODE", 
	                "postgres", 
	                "<db-password>"
			);
	        // KN17-0318 mod ↑

            manageDB.eTalmevexDbRes opRes = m_DB.Open();
	        // The log line carries the current thread's name, the Connect result and the Open
	        // result, so failures can be matched to the thread that created the instance; an
	        // unnamed thread's null name formats as an empty string.
	        CCommonLog.dbLog.LogToMemory((int)PCB_LOG_LEVEL.INF, string.Format("manageOrderData({0}) コンストラクタ : Connect Result={1} : Open Reslt={2}", System.Threading.Thread.CurrentThread.Name, eRes, opRes));		//--KN17-0318 add
        }

#endregion

#region メソッド
        /// <summary>
        /// Releases the connection opened in the constructor; the instance's m_DB is not reopened
        /// afterwards by any code here.
        /// </summary>
        public void closeDB()
        {
            m_DB.Close();
        }
#endregion

#region 内部メソッド

        // KN-1203 add
	    static void SetCorInf(XMLACC.ICCS icsStruct, XMLACC.CONFIGXML configXml, XMLACC.PrintCH_Settings pchData, int MedKind, int MedType)
        {
            //===========================================================
            icsStruct.m_VFramPara[0].m_VCorInf.Add(new XMLACC.CorInf());


            // Index 0 refers to the CorInf appended just above, so m_VFramPara must already hold
            // at least one entry; every value below is appended to a list of that single CorInf.
            icsStruct.m_VFramPara[0].m_VCorInf[0].m_VScnColSw.Add(configXml.m_FImgProcParam_Settings.m_FImgProcParamConfig.m_FFunctionParam.m_FNegaParam.m_FScnColSw);  // スキャナ色かぶり補正優先度
            // The scanner-density priority is picked by position: MedType equal to MEDIATYPE.APS
            // takes m_VScnDns[0], any other value takes m_VScnDns[1], so the configuration must
            // supply at least two entries for the else path.
            if (MedType == (int)manageOrder.MEDIATYPE.APS)
            {
                icsStruct.m_VFramPara[0].m_VCorInf[0].m_VScnDnsSw.Add(configXml.m_FImgProcParam_Settings.m_FImgProcParamConfig.m_FFunctionParam.m_FNegaParam.m_VScnDns[0].m_FScnDnsSw); // スキャナ濃度補正優先度
            }
            else
            {
                icsStruct.m_VFramPara[0].m_VCorInf[0].m_VScnDnsSw.Add(configXml.m_FImgProcParam_Settings.m_FImgProcParamConfig.m_FFunctionParam.m_FNegaParam.m_VScnDns[1].m_FScnDnsSw); // スキャナ濃度補正優先度
            }
            // Standard-operation priorities for density and colour are copied unchanged from the
            // negative-film parameters, one value each.
            icsStruct.m_VFramPara[0].m_VCorInf[0].m_VStdDnsSw.Add(configXml.m_FImgProcParam_Settings.m_FImgProcParamConfig.m_FFunctionParam.m_FNegaParam.m_FStdDnsSw);      // 基準オペレーション補正優先度（濃度）
            icsStruct.m_VFramPara[0].m_VCorInf[0].m_VStdColSw.Add(configXml.m_FImgProcParam_Settings.m_FImgProcParamConfig.m_FFunctionParam.m_FNegaParam.m_FStdColSw);      // 基準オペレーション補正優先度（色）

            // The four lower-limit values (magenta and printer-standard, position and ratio) are
            // copied one each, whatever the media kind.
            icsStruct.m_VFramPara[0].m_VCorInf[0].m_VMLimPos.Add(configXml.m_FImgProcParam_Settings.m_FImgProcParamConfig.m_FFunctionParam.m_FNegaParam.m_FMLimPos);          // マゼン値下限調整位置
            icsStruct.m_VFramPara[0].m_VCorInf[0].m_VMLimRto.Add(configXml.m_FImgProcParam_Settings.m_FImgProcParamConfig.m_FFunctionParam.m_FNegaParam.m_FMLimRto);          // マゼン値下限調整割合
            icsStruct.m_VFramPara[0].m_VCorInf[0].m_VPLimPos.Add(configXml.m_FImgProcParam_Settings.m_FImgProcParamConfig.m_FFunctionParam.m_FNegaParam.m_FPLimPos);          // プリンタ基準下限調整位置
            icsStruct.m_VFramPara[0].m_VCorInf[0].m_VPLimRto.Add(configXml.m_FImgProcParam_Settings.m_FImgProcParamConfig.m_FFunctionParam.m_FNegaParam.m_FPLimRto);          // プリンタ基準下限調整割合

            // Only the two digital media kinds get a red-eye entry, taken from the controller's
            // debug configuration; film kinds leave m_VAtRedEyeBK empty.
            if (MedKind == (int)manageOrder.MEDIATYPE.DIGITAL || MedKind == (int)manageOrder.MEDIATYPE.DIGITALRAW)
            {
                icsStruct.m_VFramPara[0].m_VCorInf[0].m_VAtRedEyeBK.Add(CCommonCtrlConfig.contConfig.Debug.AtRedEyeMedia);  // デジタル写真用赤目軽減            

            }

            //-------------------------------------赤目軽減設定
            // 画像解析補正差し込み
            
            switch (MedKind)
            {
                // Only film media kinds run the size-filtered threshold loops below; digital kinds
                // fall through to the common settings after the switch with no m_VMRto or m_VPRto
                // entries.
                case (int)manageOrder.MEDIATYPE.COLOR:
                case (int)manageOrder.MEDIATYPE.MONO:
                case (int)manageOrder.MEDIATYPE.APS:
                    if (configXml.m_FImgProcParam_Settings.m_FImgProcParamConfig.m_FFunctionParam.m_FNegaParam.m_VMRto.Count > 0)
                    {
                        // Each configured magenta threshold whose first film-size string starts
                        // with the prefix for MedType is appended, in configuration order; several
                        // matches append several values and no match appends none. Example:
                        // MedType TYPE240 with entries sized "135" and "240" appends only the
                        // second entry's m_FMRtoVal.
                        for (int Idx = 0; Idx < configXml.m_FImgProcParam_Settings.m_FImgProcParamConfig.m_FFunctionParam.m_FNegaParam.m_VMRto.Count; Idx++)
                        {
                            switch (MedType)
                            {
                                case (int)manageOrder.FILMTYPE.TYPE135:
                                    if (configXml.m_FImgProcParam_Settings.m_FImgProcParamConfig.m_FFunctionParam.m_FNegaParam.m_VMRto[Idx].m_VFilmSize[0].StartsWith("135"))  // 135
                                    {
                                        icsStruct.m_VFramPara[0].m_VCorInf[0].m_VMRto.Add(configXml.m_FImgProcParam_Settings.m_FImgProcParamConfig.m_FFunctionParam.m_FNegaParam.m_VMRto[Idx].m_FMRtoVal);          // マゼン判定閾値
                                    }
                                    break;
                                case (int)manageOrder.FILMTYPE.TYPE240:
                                    if (configXml.m_FImgProcParam_Settings.m_FImgProcParamConfig.m_FFunctionParam.m_FNegaParam.m_VMRto[Idx].m_VFilmSize[0].StartsWith("240"))  // 240
                                    {
                                        icsStruct.m_VFramPara[0].m_VCorInf[0].m_VMRto.Add(configXml.m_FImgProcParam_Settings.m_FImgProcParamConfig.m_FFunctionParam.m_FNegaParam.m_VMRto[Idx].m_FMRtoVal);          // マゼン判定閾値
                                    }
                                    break;
                                case (int)manageOrder.FILMTYPE.TYPE120:
                                    if (configXml.m_FImgProcParam_Settings.m_FImgProcParamConfig.m_FFunctionParam.m_FNegaParam.m_VMRto[Idx].m_VFilmSize[0].StartsWith("120"))  // 120
                                    {
                                        icsStruct.m_VFramPara[0].m_VCorInf[0].m_VMRto.Add(configXml.m_FImgProcParam_Settings.m_FImgProcParamConfig.m_FFunctionParam.m_FNegaParam.m_VMRto[Idx].m_FMRtoVal);          // マゼン判定閾値
                                    }
                                    break;

                                case (int)manageOrder.FILMTYPE.APS:
                                    // The APS film type is matched against film sizes beginning
                                    // with "110".
                                    if (configXml.m_FImgProcParam_Settings.m_FImgProcParamConfig.m_FFunctionParam.m_FNegaParam.m_VMRto[Idx].m_VFilmSize[0].StartsWith("110"))  // APS
                                    {
                                        icsStruct.m_VFramPara[0].m_VCorInf[0].m_VMRto.Add(configXml.m_FImgProcParam_Settings.m_FImgProcParamConfig.m_FFunctionParam.m_FNegaParam.m_VMRto[Idx].m_FMRtoVal);          // マゼン判定閾値
                                    }
                                    break;
                                // Film types not listed above add no magenta threshold for this
                                // entry.
                                default:
                                    break;
                            }
                        }
                    }

                    if (configXml.m_FImgProcParam_Settings.m_FImgProcParamConfig.m_FFunctionParam.m_FNegaParam.m_VPRto.Count > 0)
                    {
                        // Same filter as the magenta loop, applied to the printer-standard
                        // thresholds: each entry whose first film size starts with the MedType
                        // prefix contributes its m_FPRtoVal.
                        for (int Idx = 0; Idx < configXml.m_FImgProcParam_Settings.m_FImgProcParamConfig.m_FFunctionParam.m_FNegaParam.m_VPRto.Count; Idx++)
                        {
                            switch (MedType)
                            {
                                case (int)manageOrder.FILMTYPE.TYPE135:
                                    if (configXml.m_FImgProcParam_Settings.m_FImgProcParamConfig.m_FFunctionParam.m_FNegaParam.m_VPRto[Idx].m_VFilmSize[0].StartsWith("135"))  // 135
                                    {
                                        icsStruct.m_VFramPara[0].m_VCorInf[0].m_VPRto.Add(configXml.m_FImgProcParam_Settings.m_FImgProcParamConfig.m_FFunctionParam.m_FNegaParam.m_VPRto[Idx].m_FPRtoVal);          // プリンタ基準判定閾値
                                    }
                                    break;
                                case (int)manageOrder.FILMTYPE.TYPE240:
                                    if (configXml.m_FImgProcParam_Settings.m_FImgProcParamConfig.m_FFunctionParam.m_FNegaParam.m_VPRto[Idx].m_VFilmSize[0].StartsWith("240"))  // 240
                                    {
                                        icsStruct.m_VFramPara[0].m_VCorInf[0].m_VPRto.Add(configXml.m_FImgProcParam_Settings.m_FImgProcParamConfig.m_FFunctionParam.m_FNegaParam.m_VPRto[Idx].m_FPRtoVal);          // プリンタ基準判定閾値
                                    }
                                    break;
                                case (int)manageOrder.FILMTYPE.TYPE120:
                                    if (configXml.m_FImgProcParam_Settings.m_FImgProcParamConfig.m_FFunctionParam.m_FNegaParam.m_VPRto[Idx].m_VFilmSize[0].StartsWith("120"))  // 120
                                    {
                                        icsStruct.m_VFramPara[0].m_VCorInf[0].m_VPRto.Add(configXml.m_FImgProcParam_Settings.m_FImgProcParamConfig.m_FFunctionParam.m_FNegaParam.m_VPRto[Idx].m_FPRtoVal);          // プリンタ基準判定閾値
                                    }
                                    break;

                                case (int)manageOrder.FILMTYPE.APS:
                                    if (configXml.m_FImgProcParam_Settings.m_FImgProcParamConfig.m_FFunctionParam.m_FNegaParam.m_VPRto[Idx].m_VFilmSize[0].StartsWith("110"))  // APS
                                    {
                                        icsStruct.m_VFramPara[0].m_VCorInf[0].m_VPRto.Add(configXml.m_FImgProcParam_Settings.m_FImgProcParamConfig.m_FFunctionParam.m_FNegaParam.m_VPRto[Idx].m_FPRtoVal);          // プリンタ基準判定閾値
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    break;
                default:
                    break;
            }

            // The fixed-colour switch is the only value taken from the print-channel settings; it
            // is cast to Int32 before being stored.
            icsStruct.m_VFramPara[0].m_VCorInf[0].m_VFixColSw.Add((Int32)pchData.m_FImage_Quality_Setting.m_FFixColorSw);
            // 赤目
            icsStruct.m_VFramPara[0].m_VCorInf[0].m_VREyeRto.Add(configXml.m_FImgProcParam_Settings.m_FImgProcParamConfig.m_FFunctionParam.m_FNegaParam.m_FREyeRto);              // 赤目判定割合  
            icsStruct.m_VFramPara[0].m_VCorInf[0].m_VTngLev.Add(configXml.m_FImgProcParam_Settings.m_FImgProcParamConfig.m_FFunctionParam.m_FNegaParam.m_FTngLev);               // Ｘ線フィルム黒雲判定しきい値
            // m_VCF is appended last and, like the values before it, once per call.
            icsStruct.m_VFramPara[0].m_VCorInf[0].m_VCF.Add(configXml.m_FImgProcParam_Settings.m_FImgProcParamConfig.m_FFunctionParam.m_FNegaParam.m_FCF);
        }

        // KN-1203 add
        static void MakeTrzCorrFile(string toOrgImgFilePath, string FrameNostr, XMLACC.NHF_Plus_Piece_Info nhfPieceInfo, string trzCorrInfoFilePath, string toOrgThmFilePath, int MedKind, string toOrgFullFilePath)
        {
			//トリミング補正ファイルの作成する
            XMLACC.TrzCorFile trzCorrInfo = new XMLACC.TrzCorFile();
            // The media kind selects which list is filled. Digital kinds fill a DigCorInf, film
            // kinds fill a ScnCorInf, and any other kind leaves both empty. In every case the
            // structure is still written to trzCorrInfoFilePath at the end.
            switch (MedKind)
            {
                case (int)manageOrder.MEDIATYPE.DIGITAL:
                    trzCorrInfo.m_VDigCorInf.Add(new XMLACC.DigCorInf());
                    // The correction parameter file sits next to the original image and is named
                    // after the frame number. Example: original "/img/0001.jpg" with FrameNostr
                    // "0001" gives "/img/0001.prm".
                    trzCorrInfo.m_VDigCorInf[0].m_VCFName.Add(Path.GetDirectoryName(toOrgImgFilePath) + Path.DirectorySeparatorChar + FrameNostr + ".prm");    // 原寸画像ファイルのパス
                    trzCorrInfo.m_VDigCorInf[0].m_VOrgImg.Add(toOrgImgFilePath);                                                                               // 原寸画像ファイルのパス
                    trzCorrInfo.m_VDigCorInf[0].m_VThmImg.Add(toOrgThmFilePath);                                                                               // サムネイル画像のパス

                    break;
                case (int)manageOrder.MEDIATYPE.DIGITALRAW:
                    trzCorrInfo.m_VDigCorInf.Add(new XMLACC.DigCorInf());
                    trzCorrInfo.m_VDigCorInf[0].m_VCFName.Add(Path.GetDirectoryName(toOrgImgFilePath) + Path.DirectorySeparatorChar + FrameNostr + ".prm");    // 原寸画像ファイルのパス
                    // For RAW media the full-size file path is recorded as the original image,
                    // while the .prm name is still built from the directory of toOrgImgFilePath.
                    trzCorrInfo.m_VDigCorInf[0].m_VOrgImg.Add(toOrgFullFilePath);
                    trzCorrInfo.m_VDigCorInf[0].m_VThmImg.Add(toOrgThmFilePath);                      // サムネイル画像のパス
                    break;
                case (int)manageOrder.MEDIATYPE.COLOR:
                case (int)manageOrder.MEDIATYPE.MONO:
                case (int)manageOrder.MEDIATYPE.APS:
                    trzCorrInfo.m_VScnCorInf.Add(new XMLACC.ScnCorInf());
                    trzCorrInfo.m_VScnCorInf[0].m_VCFName.Add(Path.GetDirectoryName(toOrgImgFilePath) + Path.DirectorySeparatorChar + FrameNostr + ".prm");    // 原寸画像ファイルのパス
                    trzCorrInfo.m_VScnCorInf[0].m_VThmImg.Add(toOrgThmFilePath);
                    // The horizontal and vertical sizes stored here are read from the thumbnail
                    // size fields of the first frame's original-image source, each taking the
                    // first value of its list.
                    trzCorrInfo.m_VScnCorInf[0].m_VImgSizH.Add((Int32)nhfPieceInfo.m_VFrame_Info[0].m_FOriginal_Image_Source.m_VThumbnail_Image_Size_W[0]);								// 原寸画像の横サイズ
                    trzCorrInfo.m_VScnCorInf[0].m_VImgSizV.Add((Int32)nhfPieceInfo.m_VFrame_Info[0].m_FOriginal_Image_Source.m_VThumbnail_Image_Size_H[0]);								// 原寸画像の縦サイズ

                    if (nhfPieceInfo.m_VFrame_Info.Count > 0)
                    {
                        // Only the first scanner-charge value is kept, and only when the list is
                        // non-empty.
                        if (nhfPieceInfo.m_VFrame_Info[0].m_VScannerChargeMax.Count > 0)
                        {
                            trzCorrInfo.m_VScnCorInf[0].m_VScnCrg.Add((Int32)nhfPieceInfo.m_VFrame_Info[0].m_VScannerChargeMax[0]);                                     // スキャナーチャージ検出時のスキャン画像内位置
                        }
                        // The inspection area needs at least four values; they are copied in order
                        // 0 to 3, and with fewer than four no area is written.
                        if (nhfPieceInfo.m_VFrame_Info[0].m_VAutoCorCalcArea.Count >= 4)
                        {
                            trzCorrInfo.m_VScnCorInf[0].m_VUsImRct.Add((Int32)nhfPieceInfo.m_VFrame_Info[0].m_VAutoCorCalcArea[0]);                                   // 自動補正に使用する画像内検査領域
                            trzCorrInfo.m_VScnCorInf[0].m_VUsImRct.Add((Int32)nhfPieceInfo.m_VFrame_Info[0].m_VAutoCorCalcArea[1]);                                   // 自動補正に使用する画像内検査領域
                            trzCorrInfo.m_VScnCorInf[0].m_VUsImRct.Add((Int32)nhfPieceInfo.m_VFrame_Info[0].m_VAutoCorCalcArea[2]);                                   // 自動補正に使用する画像内検査領域
                            trzCorrInfo.m_VScnCorInf[0].m_VUsImRct.Add((Int32)nhfPieceInfo.m_VFrame_Info[0].m_VAutoCorCalcArea[3]);                                   // 自動補正に使用する画像内検査領域
                        }
                    }

                    // The three scanner-specific values are copied only when scanning info exists
                    // and carries at least three entries; extra entries are ignored.
                    if ((nhfPieceInfo.m_VScanning_Info.Count > 0) && (nhfPieceInfo.m_VScanning_Info[0].m_VSunuke_Info.Count >= 3))
                    {
                        trzCorrInfo.m_VScnCorInf[0].m_VSOInf.Add(nhfPieceInfo.m_VScanning_Info[0].m_VSunuke_Info[0]);               // スキャナー特異データ
                        trzCorrInfo.m_VScnCorInf[0].m_VSOInf.Add(nhfPieceInfo.m_VScanning_Info[0].m_VSunuke_Info[1]);               // スキャナー特異データ
                        trzCorrInfo.m_VScnCorInf[0].m_VSOInf.Add(nhfPieceInfo.m_VScanning_Info[0].m_VSunuke_Info[2]);               // スキャナー特異データ
                    }


                    // The user correction rectangle is always written as four zeros for film
                    // media, none of it coming from the piece info.
                    trzCorrInfo.m_VScnCorInf[0].m_VCoImRct.Add(0);                                                        // ユーザ補正指定範囲、横開始座標
                    trzCorrInfo.m_VScnCorInf[0].m_VCoImRct.Add(0);                                                        // ユーザ補正指定範囲、縦開始座標
                    trzCorrInfo.m_VScnCorInf[0].m_VCoImRct.Add(0);                                                        // ユーザ補正指定範囲、横終了座標
                    trzCorrInfo.m_VScnCorInf[0].m_VCoImRct.Add(0);                                                        // ユーザ補正指定範囲、縦終了座標

                    //--------------フィルム専用等倍機オプションの設定
                    if (nhfPieceInfo.m_VFrame_Info[0].m_VAPSFilm_Frame_Mag_Info.Count > 0)
                    {
                        // A DxMagDat block is created only when the first frame carries
                        // magnification info, and each field below is taken from the first element
                        // of that info.
                        trzCorrInfo.m_VScnCorInf[0].m_VDxMagDat.Add(new XMLACC.DxMagDat());
                        // The scan distance index is optional and is added only when both the
                        // piece-level magnification info and its index list are present.
                        if ((nhfPieceInfo.m_VAPSFilm_Mag_Info.Count > 0) && (nhfPieceInfo.m_VAPSFilm_Mag_Info[0].m_VFilmScnDatIX.Count > 0))
                        {
                            trzCorrInfo.m_VScnCorInf[0].m_VDxMagDat[0].m_VScnDatIX.Add((Int32)nhfPieceInfo.m_VAPSFilm_Mag_Info[0].m_VFilmScnDatIX[0]);              // フィルム走行距離			//--1229
                        }
                        trzCorrInfo.m_VScnCorInf[0].m_VDxMagDat[0].m_VFrmErr2.Add((Int32)nhfPieceInfo.m_VFrame_Info[0].m_VAPSFilm_Frame_Mag_Info[0].m_FFrmErr2);                  // 千切れ検出用フレーム誤差量 		//--1229
                        trzCorrInfo.m_VScnCorInf[0].m_VDxMagDat[0].m_VFrmErr3.Add((Int32)nhfPieceInfo.m_VFrame_Info[0].m_VAPSFilm_Frame_Mag_Info[0].m_FFrmErr3);                  // スキャンフレーム切替前後の誤差量
                        trzCorrInfo.m_VScnCorInf[0].m_VDxMagDat[0].m_VCamFrmDB1.Add((Int32)nhfPieceInfo.m_VFrame_Info[0].m_VAPSFilm_Frame_Mag_Info[0].m_FCamFrmDB1);               // 「等倍・フィルム専用機」カメラ版フレーム番号
                        trzCorrInfo.m_VScnCorInf[0].m_VDxMagDat[0].m_VChol.Add((Int32)nhfPieceInfo.m_VFrame_Info[0].m_VAPSFilm_Frame_Mag_Info[0].m_FChol);                          // かぶり表示
                        trzCorrInfo.m_VScnCorInf[0].m_VDxMagDat[0].m_VFlsFir.Add((Int32)nhfPieceInfo.m_VFrame_Info[0].m_VAPSFilm_Frame_Mag_Info[0].m_FFlsFir);                  // ホコリスクラッチの発生
                        trzCorrInfo.m_VScnCorInf[0].m_VDxMagDat[0].m_VSneBri.Add((Int32)nhfPieceInfo.m_VFrame_Info[0].m_VAPSFilm_Frame_Mag_Info[0].m_FSneBri);                 // 輝度ムラ発生
                        trzCorrInfo.m_VScnCorInf[0].m_VDxMagDat[0].m_VArtIll.Add((Int32)nhfPieceInfo.m_VFrame_Info[0].m_VAPSFilm_Frame_Mag_Info[0].m_FArtIll);                  // 光源ムラ発生
                        trzCorrInfo.m_VScnCorInf[0].m_VDxMagDat[0].m_VFlsRet.Add((Int32)nhfPieceInfo.m_VFrame_Info[0].m_VAPSFilm_Frame_Mag_Info[0].m_FFlsRet);                  // 一次元マスク表示（白）
                        trzCorrInfo.m_VScnCorInf[0].m_VDxMagDat[0].m_VCamOri.Add((Int32)nhfPieceInfo.m_VFrame_Info[0].m_VAPSFilm_Frame_Mag_Info[0].m_FCamOri);                  // 「等倍・フィルム専用機」カメラ直接フレーム方向
                        trzCorrInfo.m_VScnCorInf[0].m_VDxMagDat[0].m_VReaLit.Add((Int32)nhfPieceInfo.m_VFrame_Info[0].m_VAPSFilm_Frame_Mag_Info[0].m_FReaLit);                  // 後方配置光源の表示調整
                        trzCorrInfo.m_VScnCorInf[0].m_VDxMagDat[0].m_VSriSne.Add((Int32)nhfPieceInfo.m_VFrame_Info[0].m_VAPSFilm_Frame_Mag_Info[0].m_FSriSne);                  // フィルムサイズの等倍性補正
                        trzCorrInfo.m_VScnCorInf[0].m_VDxMagDat[0].m_VIllDayL.Add((Int32)nhfPieceInfo.m_VFrame_Info[0].m_VAPSFilm_Frame_Mag_Info[0].m_FIllDayL);                // 定形設定と光源位置の選択
                        trzCorrInfo.m_VScnCorInf[0].m_VDxMagDat[0].m_VSubDist.Add((Int32)nhfPieceInfo.m_VFrame_Info[0].m_VAPSFilm_Frame_Mag_Info[0].m_FSubDist);                  // 画像網点選択安定指数
                        trzCorrInfo.m_VScnCorInf[0].m_VDxMagDat[0].m_VSubLoca.Add((Int32)nhfPieceInfo.m_VFrame_Info[0].m_VAPSFilm_Frame_Mag_Info[0].m_FSubLoca);                  // 画像網点選択強度
                        // The DX code is added only when scanning info exists; the other
                        // magnification fields do not depend on it.
                        if (nhfPieceInfo.m_VScanning_Info.Count > 0)
                        {
                            trzCorrInfo.m_VScnCorInf[0].m_VDxMagDat[0].m_VDXCode.Add((Int32)nhfPieceInfo.m_VScanning_Info[0].m_FDX_Code);              // DXスキャナー用DXコード
                        }
                    }
                    break;
                default:
                    break;
            }
            // Serialises the structure to the given path for every media kind, including ones that
            // added no correction entry.
            XMLACC.XmlAccess.XMLStruct2File(trzCorrInfo, trzCorrInfoFilePath);
        }

        /// <summary>
        /// Starts from digital, 135 and virtual printer defaults. A film attribute on the first
        /// input media switches to the film path; without one the frame is treated as digital. Any
        /// value left unmapped keeps its default.
        /// </summary>
        void getMediaInf(commandFrameXmlData frameXmlData, XMLACC.NHF_Plus_Piece_Info nhfPieceInfo, out int MedKind, out int MedType, out int PrnKind)
        {
	        MedKind = (int)manageOrder.MEDIATYPE.DIGITAL;
	        MedType = (int)manageOrder.FILMTYPE.TYPE135;
	        PrnKind = (int)manageOrder.PRINTTYPE.VIRTUALPRINTER;
            if (nhfPieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count > 0)
            {
                // Maps the film attribute to a media kind; attribute values not listed leave
                // MedKind at DIGITAL even though the film path is taken.
                switch (nhfPieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute[0])
                {
                    case (UInt32)commandFrameXmlData.eMediaType.OriginalType:
                    case (UInt32)commandFrameXmlData.eMediaType.APSNegativeFilm:
                    case (UInt32)commandFrameXmlData.eMediaType.DPNegativeFilm:
                        MedKind = (int)manageOrder.MEDIATYPE.COLOR;
                        break;
                    case (UInt32)commandFrameXmlData.eMediaType.BWNegativeFilm:
                    case (UInt32)commandFrameXmlData.eMediaType.BWDPNegativeFilm:
                        MedKind = (int)manageOrder.MEDIATYPE.MONO;
                        break;
                    case (UInt32)commandFrameXmlData.eMediaType.PositiveFilm:
                        MedKind = (int)manageOrder.MEDIATYPE.APS;
                        break;
                }

                // On the film path the film type comes from the frame XML data, not from the piece
                // info.
                MedType = (int)(frameXmlData.Film134240);
                // A second switch on the same attribute picks the print kind. Example:
                // BWDPNegativeFilm gives MONO in the first switch and QSS3211 here; unlisted
                // values keep VIRTUALPRINTER.
                switch (nhfPieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute[0])
                {
                    case (UInt32)commandFrameXmlData.eMediaType.OriginalType:
                    case (UInt32)commandFrameXmlData.eMediaType.APSNegativeFilm:
                    case (UInt32)commandFrameXmlData.eMediaType.BWNegativeFilm:
                        PrnKind = (int)manageOrder.PRINTTYPE.CP21;
                        break;
                    case (UInt32)commandFrameXmlData.eMediaType.DPNegativeFilm:
                        PrnKind = (int)manageOrder.PRINTTYPE.PRN1000;
                        break;
                    case (UInt32)commandFrameXmlData.eMediaType.PositiveFilm:
                    case (UInt32)commandFrameXmlData.eMediaType.BWDPNegativeFilm:
                        PrnKind = (int)manageOrder.PRINTTYPE.QSS3211;
                        break;
                }
            }
            else
            {
                if (nhfPieceInfo.m_VFrame_Info[0].m_VDigicameRawFile.Count > 0)
                {
                    // A RAW flag on the first frame selects the RAW digital kind; any other flag
                    // value, or no flag at all, gives plain DIGITAL.
                    if (nhfPieceInfo.m_VFrame_Info[0].m_VDigicameRawFile[0] == (UInt32)commandFrameXmlData.ImageRawData.RAW)
                    {
                        // Raw形式のとき
                        MedKind = (int)manageOrder.MEDIATYPE.DIGITALRAW;
                    }
                    else
                    {
                        MedKind = (int)manageOrder.MEDIATYPE.DIGITAL;
                    }
                }
                else
                {
                    MedKind = (int)manageOrder.MEDIATYPE.DIGITAL;
                }

                // The media type comes from the first frame's camera media file value when
                // present, otherwise it stays at the TYPE135 default.
                if (nhfPieceInfo.m_VFrame_Info[0].m_VDigiCameMediaFile.Count > 0)
                {
                    MedType = (int)nhfPieceInfo.m_VFrame_Info[0].m_VDigiCameMediaFile[0];
                }
                
                // Digital input always uses the virtual printer.
                PrnKind = (int)manageOrder.PRINTTYPE.VIRTUALPRINTER;
            }
        }


        /// <summary>
        /// IPアドレスを取得する
        /// </summary>                              
        /// <returns></returns>
        public static string getIpAddress()
        {
            // The lock lets only one thread resolve the address, and later calls just read the
            // cached value.
            lock (m_IpAdressLockObject)
            {
                try
                {
                    // An empty string means no address has been cached yet, so the DNS lookup runs
                    // only until one succeeds.
                    if (m_IpAdress == string.Empty)
                    {
                        System.Net.IPHostEntry ip = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName());
                        for (int i = 0; i < ip.AddressList.Length; i++)
                        {
                            // The first IPv4 address in the host's list wins.
                            if (ip.AddressList[i].AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                            {
                                m_IpAdress = ip.AddressList[i].ToString();
                                break;
                            }
                        }
                        // ここに来るのはありえない
                        if (m_IpAdress == string.Empty)
                        {
                            // With no IPv4 address the last address of any family is used. An
                            // empty list throws here and is handled by the catch below, leaving
                            // the cache empty.
                            m_IpAdress = ip.AddressList[ip.AddressList.Length - 1].ToString();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // ログ記録 メモリーのみ
                    CCommonLog.dbLog.LogToMemory(0, string.Format("Exception : {0} : {1}", ex.Message, ex.GetType()));
                    // Exceptions are logged to memory with their stack trace and not rethrown, so
                    // the method returns the cached value, possibly still empty, and the next call
                    // tries the lookup again.
                    CCommonLog.putLogStackTrace(CCommonLog.dbLog, ex.StackTrace);
                }
            }
            // Returns the cached value; once set it never changes, so every later caller gets the
            // same address.
            return m_IpAdress;
        }


#endregion
    }
}
