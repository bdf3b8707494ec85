/*
 * Builds the short text printed for one special print-code word on the current frame, such as
 * order numbers, channel numbers, image-correction values and scan settings. It reads the order's
 * print, channel, configuration, piece and CVP data to do so. JudgementWord first chooses the
 * frame record to read and the index of the correction record inside it. It then compares the word
 * with each known code in turn, and the matching branch sets PrintContents and returns at once. A
 * true result with null PrintContents means the code was recognised but nothing should be printed;
 * false with an empty string marks an unknown word or a branch whose catch treats the error as a
 * failure. Helpers from the same partial class, such as GetStringSpWord4F_FL, SetYMCDData,
 * GetDsaInfo, SetKomaNo and SetFileName, format parts of the result, and m_OrderLog records
 * missing data and exceptions.
 */
using System;

using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.COMMON.LOG;
using T_SP_ADJUEST = ZENROTIX.OutImageCreate.Collect.T_SP_ADJUEST;

namespace ZENROTIX.Controller.ManageOrder
{
    public partial class OrderStateMachine
    {
        /// <summary>
        /// Returns true when the word was handled, with PrintContents holding the text, or null
        /// when nothing is to be printed. Returns false with an empty string for a word that
        /// matches no code, and also when the DPOF, PC, YMCD, IPSP, AC, ACS or ACH branch catches
        /// an unexpected exception. Because PrintContents is an out parameter, every branch must
        /// assign it before it returns. Order_No_Disp and strCVPOtherData supply order identifiers,
        /// and printChSettings supplies the channel's edit mode, print type and image process type.
        /// </summary>
        public bool JudgementWord(string specialWord,
                                 out string PrintContents,
                                 string Order_No_Disp,
                                 Print_Info printInfo,
                                 PrintCH_Settings printChSettings,
                                 CONFIGXML configXml,
                                 Piece_Info pieceXml,
                                 CVPOtherData strCVPOtherData)
        {
            

            // The new Frame_Info is only a placeholder and is replaced on both paths below. The
            // frame is always taken from index 0 of m_VCreated_Image, so that list and the frame
            // lists under it must not be empty, or indexing throws before any word is tested.
            Frame_Info pFrameInfo = new Frame_Info();
            // When the first created image carries template info, the frame sits one level deeper,
            // in the first nested created image. Otherwise it is the first image's own first frame
            // entry.
            if (printInfo.m_VCreated_Image[0].m_VTemplete_Info.Count != 0)
            {
                pFrameInfo = printInfo.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0];
            }
            else
            {
                pFrameInfo = printInfo.m_VCreated_Image[0].m_VFrame_Info[0];
            }
            
            // iPrintSize selects which m_VDsa_Info record the correction codes (IPSP, AC, AS, SA,
            // GR, MSU, LAC, DG, CSR and others) read. It stays 0 when the frame has no GUI info or
            // no print size entry.
            int iPrintSize = 0;
            if ((pFrameInfo.m_VGui_Info.Count != 0) && (pFrameInfo.m_VGui_Info[0].m_Vprintsize.Count != 0))
            {
                // Only sizes 0, 1 and 2 are used as indexes. For example, a print size of 2 makes
                // every DSA-based code read m_VDsa_Info[2], while a size of 3 or more logs a
                // warning and falls back to record 0.
                if (pFrameInfo.m_VGui_Info[0].m_Vprintsize[0] < 3)
                {
                    iPrintSize = (int)(pFrameInfo.m_VGui_Info[0].m_Vprintsize[0]);
                }
                else
                {
                    m_OrderLog.LogToMemory(TalmevexLogCommon2.WARN, "m_Vprintsizeが\"3\"以上なので \"0\" として扱う ");
                }
            }
            
            // *** 特殊文字：F ***
            if (specialWord == "F")
            {
                // F and FL share one helper that receives the piece, print info and chosen frame.
                // The last argument is false for F and true for FL, and both codes report success
                // whatever text the helper returns.
                PrintContents = GetStringSpWord4F_FL(pieceXml, printInfo, pFrameInfo, false);
                return true;
            }
            // *** 特殊文字：FL ***
            if (specialWord == "FL")
            {
                PrintContents = GetStringSpWord4F_FL(pieceXml, printInfo, pFrameInfo, true);
                return true;
            }
            // *** 特殊文字：C ***
            if (specialWord == "C")
            {
                // 扱いとしてはTXT文字の置換と同じである
                if (RunningMode.IsEZLabMode())
                {
                    // C yields fixed literal text instead of data from the order. In EZLab running
                    // mode it is written as an XML-style numeric character reference. Otherwise it
                    // is a backslash-hex sequence, which the verbatim string keeps as plain
                    // characters rather than an escape.
                    PrintContents = "&#xc1;";
                }
                else
                {
                    PrintContents = @"\xc1";
                }
                return true;
            }
            // *** 特殊文字：DPOF ***
            if (specialWord == "DPOF")
            {
                // DPOF prints the word itself only when the input media judge setting is 0 or 2
                // and the frame's first DPOF record is marked valid with SCN_DPOF_INF. Any other
                // judge setting, or a frame without that state, gives null.
                try
                {
                    // メディア判別がOFFでない
                    if ((configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FInput_Operation.m_FInput_Media_Judge == 0) || (configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FInput_Operation.m_FInput_Media_Judge == 2))
                    {
                        // The && short-circuit keeps m_VDPOF_Valid from being read when the frame
                        // has no DPOF records. Indexing an empty m_VDPOF_Valid list still throws,
                        // and the catch below then fails the whole call.
                        bool existDpofInfo4Print = (pFrameInfo.m_FOriginal_Image_Source.m_VFrame_DPOF_Info.Count != 0)
                                                && (pFrameInfo.m_FOriginal_Image_Source.m_VFrame_DPOF_Info[0].m_VDPOF_Valid[0] == (uint)NScnDpofSt.SCN_DPOF_INF);
                        PrintContents = (existDpofInfo4Print) ? specialWord : null;
                    }
                    else
                    {
                        PrintContents = null;
                    }
                }
                catch (Exception ex)
                {
                    // An exception here is logged with its message and type, and PrintContents
                    // becomes an empty string with false as the result. This differs from the
                    // branches that only report null.
                    m_OrderLog.LogToMemory(TalmevexLogCommon2.NONE, "[DPOF]  " + ex.Message + " : " + ex.GetType());
                    PrintContents = string.Empty;
                    return false;
                }
                return true;
            }
            // *** 特殊文字：IM ***
            if (specialWord == "IM")
            {
                try
                {
                    // IM prints the piece's first CVP input-media name. It gives null when either
                    // the media type list or its CVP name list is empty.
                    bool existCvpInputMedia = (pieceXml.m_VInput_Media_Type.Count != 0)
                                           && (pieceXml.m_VInput_Media_Type[0].m_VInput_Media_Name_CVP.Count != 0);
                    PrintContents = (existCvpInputMedia) ? pieceXml.m_VInput_Media_Type[0].m_VInput_Media_Name_CVP[0] : null;
                }
                catch (ArgumentOutOfRangeException)
                {
                    // An out-of-range index is treated as missing CVP source data. A warning is
                    // logged and the call still counts as handled, with nothing printed.
                    PrintContents = null;
                    m_OrderLog.LogToMemory(TalmevexLogCommon2.WARN, "CVP  情報源に必要な情報が無い(入力メディア種類)");
                }
                catch (Exception ex)
                {
                    // Any other exception is logged at NONE level and also yields null with true,
                    // so the IM code never makes the call fail.
                    PrintContents = null;
                    m_OrderLog.LogToMemory(TalmevexLogCommon2.NONE, "[IM]  " + ex.Message + " : " + ex.GetType());
                }
                return true;
            }
            if (specialWord == "T")
            {
                // T prints only when the first created image has template info whose first
                // template kind is 1 or 3. Each Count test guards the index that follows it, so a
                // missing level gives null instead of an exception.
                bool is15pAnd16p = (printInfo.m_VCreated_Image[0].m_VTemplete_Info.Count != 0)
                                && (printInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Kind.Count != 0)
                                && (printInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Kind[0] == 1 || printInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Kind[0] == 3);
                PrintContents = (is15pAnd16p) ? "T" : null;
                return true;
            }
            if (specialWord == "IS")
            {
                // IS prints the name SetFileName derives from the first edit-image load file. It
                // gives null when the GUI info or that file list is empty.
                bool existEditImgLoadFile = (pFrameInfo.m_VGui_Info.Count != 0)
                                        && (pFrameInfo.m_VGui_Info[0].m_VEditImgLoadFile.Count != 0);
                PrintContents = (existEditImgLoadFile) ? SetFileName(pFrameInfo.m_VGui_Info[0].m_VEditImgLoadFile[0]) : null;
                return true;
            }
            if (specialWord == "TL")
            {
                // TL needs the channel to be in Tiling edit mode and a tiling record on the
                // frame's first GUI info. Either one missing gives null.
                bool isTiling = (printChSettings.m_FEditModeNo == (uint)NEditMode.Tiling)
                             && (pFrameInfo.m_VGui_Info.Count != 0)
                             && (pFrameInfo.m_VGui_Info[0].m_VTilingPrintInfo.Count != 0);
                // The row (Y) comes before the column (X), each zero-padded to at least two
                // digits. For example, Y=1 and X=12 give [01,12].
                PrintContents = (isTiling) ? String.Concat(
                                                            "[",
                                                            pFrameInfo.m_VGui_Info[0].m_VTilingPrintInfo[0].m_FTiling_Y_No.ToString("d2"),
                                                            ",",
                                                            pFrameInfo.m_VGui_Info[0].m_VTilingPrintInfo[0].m_FTiling_X_No.ToString("d2"),
                                                            "]"
                                                          )
                                           : null;
                return true;
            }
            // *** 特殊文字：PC ***
            if (specialWord == "PC")
            {
                try
                {
                    // PC prints the first source host name from the CVP data, and null when that
                    // list is empty.
                    if (strCVPOtherData.SrcHostName.Count != 0)
                    {
                        PrintContents = strCVPOtherData.SrcHostName[0];
                        // Remove(16) drops everything from index 16 onward, so a 20-character host
                        // name keeps its first 16 characters. Names of 16 characters or fewer pass
                        // through unchanged.
                        if (PrintContents.Length > 16)
                        {
                            PrintContents = PrintContents.Remove(16);
                        }
                    }
                    else
                    {
                        PrintContents = null;
                    }
                }
                catch (Exception ex)
                {
                    // The message is logged both with and without the [PC] tag, followed by the
                    // stack trace. FileOut is then called on the order log before the call fails
                    // with an empty string.
                    m_OrderLog.LogToMemory(TalmevexLogCommon2.NONE, "[PC]  " + ex.Message + " : " + ex.GetType());
                    m_OrderLog.LogToMemory(TalmevexLogCommon2.NONE, ex.Message + " : " + ex.GetType());
                    CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                    m_OrderLog.FileOut();
                    PrintContents = string.Empty;
                    return false;
                }
                return true;
            }
            // *** 特殊文字：O (O4ともいう) ***
            if (specialWord == "O")
            {
                // O has two sources. For orders of type ANOTHERPROCESS_USED_PRINTORDER, the last
                // three characters of the CVP reference number are removed, so ABCDE12345 becomes
                // ABCDE12. This path needs a non-null reference number at least three characters
                // long, because Remove is not guarded here.
                if (strCVPOtherData.OrderType == (uint)E_OrderType.ANOTHERPROCESS_USED_PRINTORDER)
                {
                    string referenceNo = strCVPOtherData.referenceNo;
                    int strLen = referenceNo.Length;
                    int itemN = strLen - 3;
                    PrintContents = referenceNo.Remove(itemN, 3);
                }
                else
                {
                    // For every other order type, the displayed order number is cut to its last
                    // eight characters. For example, 1234567890 becomes 34567890, and numbers of
                    // eight or fewer characters are kept whole.
                    string orderNoDisp = Order_No_Disp;
                    if (orderNoDisp.Length > 8)
                    {
                        PrintContents = orderNoDisp.Remove(0, orderNoDisp.Length - 8);
                    }
                    else
                    {
                        PrintContents = orderNoDisp;
                    }
                }
                return true;
            }
            // *** 特殊文字：O5 ***
            if (specialWord == "O5")
            {
                // O5 builds exactly the same intermediate text as O, then shortens it further
                // below.
                if (strCVPOtherData.OrderType == (uint)E_OrderType.ANOTHERPROCESS_USED_PRINTORDER)
                {
                    string referenceNo = strCVPOtherData.referenceNo;
                    int strLen = referenceNo.Length;
                    int itemN = strLen - 3;
                    PrintContents = referenceNo.Remove(itemN, 3);
                }
                else
                {
                    string orderNoDisp = Order_No_Disp;
                    if (orderNoDisp.Length > 8)
                    {
                        PrintContents = orderNoDisp.Remove(0, orderNoDisp.Length - 8);
                    }
                    else
                    {
                        PrintContents = orderNoDisp;
                    }
                }
                // Only the last five characters are kept. Continuing the examples, 34567890
                // becomes 67890 and ABCDE12 becomes CDE12, while text of five characters or fewer
                // is left as is.
                if (PrintContents.Length > 5)
                {
                    PrintContents = PrintContents.Remove(0, PrintContents.Length - 5);
                }
                return true;
            }
            // *** 特殊文字：R ***
            if (specialWord == "R")
            {
                // R is a constant marker that reads no order data.
                PrintContents = "[R]";
                return true;
            }
            // *** 特殊文字：PCH ***
            if (specialWord == "PCH")
            {
                // Pieces whose input source ID is GMCSRC_BRIDGE never print a channel number.
                if (pieceXml.m_FInput_Src_ID == (uint)SRC.GMCSRC_BRIDGE)
                {
                    PrintContents = null;
                    return true;
                }
                // The first CVP print-menu number takes precedence. The channel's m_FPrintChNo is
                // used only when that list is empty.
                if (strCVPOtherData.PrintMenuNo.Count == 0)
                {
                    string bufferS = printChSettings.m_FPrintChNo.ToString();
                    if (bufferS.Length <= 3)
                    {
                        // Numbers shorter than three digits are zero-padded, so 7 becomes 007 and
                        // 45 becomes 045. A value such as 1234 is printed unchanged.
                        PrintContents = bufferS.PadLeft(3, '0');
                    }
                    else
                    {
                        PrintContents = bufferS;
                    }
                }
                else
                {
                    string bufferS = strCVPOtherData.PrintMenuNo[0].ToString();
                    if (bufferS.Length <= 3)
                    {
                        PrintContents = bufferS.PadLeft(3, '0');
                    }
                    else
                    {
                        PrintContents = bufferS;
                    }
                }
                return true;
            }
            // *** 特殊文字：CIF ***
            if (specialWord == "CIF")
            {
                // CIF and CMN apply only when the channel's edit mode is SimpleCrop or
                // FrameCorrect. In any other mode both codes print nothing.
                bool isSimpleCropOrFrameCorrect = (printChSettings.m_FEditModeNo == (uint)NEditMode.SimpleCrop)
                                               || (printChSettings.m_FEditModeNo == (uint)NEditMode.FrameCorrect);
                bool existEditUserFile = (pFrameInfo.m_VGui_Info.Count != 0) && (pFrameInfo.m_VGui_Info[0].m_VEditUserFile.Count != 0);
                // CIF prints the name SetFileName derives from the first edit-user file. It gives
                // null when the mode check fails or the file list is missing.
                PrintContents = (isSimpleCropOrFrameCorrect && existEditUserFile) ? SetFileName(pFrameInfo.m_VGui_Info[0].m_VEditUserFile[0]) : null;
                return true;
            }
            // *** 特殊文字：CMN ***
            if (specialWord == "CMN")
            {
                bool isSimpleCropOrFrameCorrect = (printChSettings.m_FEditModeNo == (uint)NEditMode.SimpleCrop)
                                               || (printChSettings.m_FEditModeNo == (uint)NEditMode.FrameCorrect);
                bool existEditUserNo = (pFrameInfo.m_VGui_Info.Count != 0) && (pFrameInfo.m_VGui_Info[0].m_VEditUserNo.Count != 0);
                if (isSimpleCropOrFrameCorrect && existEditUserNo)
                {
                    // An edit-user number of 65535 gives null. Any other number is padded to four
                    // digits, so 12 prints as 0012, while 12345 stays 12345.
                    string bufferS = (pFrameInfo.m_VGui_Info[0].m_VEditUserNo[0] != 65535) ? pFrameInfo.m_VGui_Info[0].m_VEditUserNo[0].ToString() : null;
                    PrintContents = (bufferS != null)
                                  ? ((bufferS.Length <= 4) ? bufferS.PadLeft(4, '0') : bufferS)
                                  : null;
                }
                else
                {
                    PrintContents = null;
                }
                return true;
            }
            // *** 特殊文字：SD ***
            if (specialWord == "SD")
            {
                // APS-C限定コマ補正判断
                bool existScnDatIx = (pFrameInfo.m_VAPSFilm_Frame_Mag_Info.Count != 0)
                                  && (((pFrameInfo.m_VAPSFilm_Frame_Mag_Info[0].m_FScnDatIX & (uint)NScnDat.SCN_DAT_BIT_IX_APSC_RIGHT) == (uint)NScnDat.SCN_DAT_BIT_IX_APSC_RIGHT)
                                      || ((pFrameInfo.m_VAPSFilm_Frame_Mag_Info[0].m_FScnDatIX & (uint)NScnDat.SCN_DAT_BIT_IX_APSC_LEFT) == (uint)NScnDat.SCN_DAT_BIT_IX_APSC_LEFT));
                // A frame whose APS-C scan data has the right or left APS-C bit set prints --- at
                // once, and no film or scan checks follow. Each test compares the masked value
                // with the whole mask, so every bit of that mask must be set.
                if (existScnDatIx)
                {
                    PrintContents = "---";
                    return true;
                }

                // When the piece has a film attribute, the result depends on the film kind and the
                // m_VConCor table of the image-processing configuration.
                bool existInputMediaFilmAttribute = (pieceXml.m_VInput_Media_Type.Count != 0)
                                                 && (pieceXml.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count != 0);
                if (existInputMediaFilmAttribute)
                {
                    PosiParam bufferPosiParam = configXml.m_FImgProcParam_Settings.m_FImgProcParamConfig.m_FFunctionParam.m_FPosiParam;
                    // 115 Film
                    if ((pieceXml.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute[0] == (uint)GMediaFilmAttribute.GMEDIA_FILM_P)
                     || (pieceXml.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute[0] == (uint)GMediaFilmAttribute.GMEDIA_FILM_T))
                    {
                        // The first scanning record's film code is analysed. A code of the 120
                        // kind selects table entries labelled 120, and any other code selects
                        // entries labelled Other. m_VScanning_Info must not be empty here, since
                        // this branch has no try.
                        bool isBalsam = CheckFilmCode.Is120FilmKind(CheckFilmCode.FilmCodeAnalysis(pieceXml.m_VScanning_Info[0].m_FFilm_Code));
                        if (isBalsam)
                        {
                            // The first entry with the chosen size label and a nonzero
                            // m_FConCorInt prints NN. If no entry matches, control falls through
                            // to print ---.
                            for (int index = 0; index < bufferPosiParam.m_VConCor.Count; ++index)
                            {
                                if ((bufferPosiParam.m_VConCor[index].m_VFilmSize.Count > 0) && (bufferPosiParam.m_VConCor[index].m_VFilmSize[0] == "120") && (bufferPosiParam.m_VConCor[index].m_FConCorInt != 0))
                                {
                                    PrintContents = "NN";
                                    return true;
                                }
                            }
                        }
                        else
                        {
                            for (int index = 0; index < bufferPosiParam.m_VConCor.Count; ++index)
                            {
                                if ((bufferPosiParam.m_VConCor[index].m_VFilmSize.Count > 0) && (bufferPosiParam.m_VConCor[index].m_VFilmSize[0] == "Other") && (bufferPosiParam.m_VConCor[index].m_FConCorInt != 0))
                                {
                                    PrintContents = "NN";
                                    return true;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Film attributes other than P and T print nothing for SD, even when the
                        // table has entries.
                        PrintContents = null;
                        return true;
                    }
                    // Reached for P or T film when no entry of the chosen size has a nonzero
                    // m_FConCorInt.
                    PrintContents = "---";
                    return true;
                }
                // 湾曲補正を行った情報が存在するか
                if ((pieceXml.m_VInput_Media_Type.Count != 0) && (pFrameInfo.m_VGui_Info.Count != 0) && (pFrameInfo.m_VGui_Info[0].m_VScnAdjKind.Count > 0))
                {
                    // Without a film attribute, a recorded scan adjustment kind decides the
                    // result: SCN_KIND_CURVE prints NN and any other kind prints ---. The piece
                    // must still have input media type data for this test to apply.
                    if (pFrameInfo.m_VGui_Info[0].m_VScnAdjKind[0] == (uint)NScnKind.SCN_KIND_CURVE)
                    {
                        PrintContents = "NN";
                        return true;
                    }
                    PrintContents = "---";
                    return true;
                }
                // 20120229 Add Start SCN湾曲OnOffと現像機SCN湾曲に関する対応
                PrintContents = null;
                // 20120229 Add End SCN湾曲OnOffと現像機SCN湾曲に関する対応
                return true;
            }
            // *** 特殊文字：YMCD ***
            if (specialWord == "YMCD")
            {
                try
                {
                    // YMCD joins the text SetYMCDData makes for the Y, M, C and D keys of the
                    // first GUI info, in that order, skipping any key whose list is empty.
                    string bufferYmcd = null;   //YMCD結果格納
                    // CVPプリントで証明モードの場合、フレームの特殊YMCDよるプリントを行わない
                    if (printInfo.m_FPrint_Kind == (uint)PRINT_KIND.PRINT_CVP_PASSPORT)
                    {
                        // 証明写真YMCDプリントありの場合
                        if ((pFrameInfo.m_VGui_Info[0].m_VEditCVPSw.Count != 0) && (pFrameInfo.m_VGui_Info[0].m_VEditCVPSw[0] == 1))
                        {
                            // For CVP passport prints, the keys are printed only when the CVP edit
                            // switch is 1. Otherwise the result is null.
                            if (pFrameInfo.m_VGui_Info[0].m_VY_Key.Count != 0)
                            {
                                bufferYmcd = SetYMCDData(pFrameInfo.m_VGui_Info[0].m_VY_Key[0]);
                            }
                            if (pFrameInfo.m_VGui_Info[0].m_VM_Key.Count != 0)
                            {
                                // Appending with += onto a null string treats it as empty. So when
                                // only the M and D keys exist, the result is just those two parts,
                                // and bufferYmcd stays null when no key list has an entry.
                                bufferYmcd += SetYMCDData(pFrameInfo.m_VGui_Info[0].m_VM_Key[0]);
                            }
                            if (pFrameInfo.m_VGui_Info[0].m_VC_Key.Count != 0)
                            {
                                bufferYmcd += SetYMCDData(pFrameInfo.m_VGui_Info[0].m_VC_Key[0]);
                            }
                            if (pFrameInfo.m_VGui_Info[0].m_VD_Key.Count != 0)
                            {
                                bufferYmcd += SetYMCDData(pFrameInfo.m_VGui_Info[0].m_VD_Key[0]);
                            }
                            PrintContents = (bufferYmcd != null) ? bufferYmcd : null;
                        }
                        else
                        {
                            PrintContents = null;
                        }
                    }
                    else
                    {
                        // Other print kinds take the same four keys with no switch check. Neither
                        // path tests m_VGui_Info.Count first, so an empty GUI list surfaces as an
                        // exception that is handled below.
                        if (pFrameInfo.m_VGui_Info[0].m_VY_Key.Count != 0)
                        {
                            bufferYmcd = SetYMCDData(pFrameInfo.m_VGui_Info[0].m_VY_Key[0]);
                        }
                        if (pFrameInfo.m_VGui_Info[0].m_VM_Key.Count != 0)
                        {
                            bufferYmcd += SetYMCDData(pFrameInfo.m_VGui_Info[0].m_VM_Key[0]);
                        }
                        if (pFrameInfo.m_VGui_Info[0].m_VC_Key.Count != 0)
                        {
                            bufferYmcd += SetYMCDData(pFrameInfo.m_VGui_Info[0].m_VC_Key[0]);
                        }
                        if (pFrameInfo.m_VGui_Info[0].m_VD_Key.Count != 0)
                        {
                            bufferYmcd += SetYMCDData(pFrameInfo.m_VGui_Info[0].m_VD_Key[0]);
                        }
                        PrintContents = (bufferYmcd != null) ? bufferYmcd : null;
                    }
                }
                catch (ArgumentOutOfRangeException)
                {
                    // Missing list entries are reported as absent CVP data, and the call still
                    // succeeds with nothing printed.
                    PrintContents = null;
                    m_OrderLog.LogToMemory(TalmevexLogCommon2.WARN, "CVP  情報源に必要な情報が無い(YMCD補正)");
                }
                catch (Exception ex)
                {
                    // Any other exception fails the call. The message, type and stack trace are
                    // logged and an empty string is returned with false.
                    m_OrderLog.LogToMemory(TalmevexLogCommon2.NONE, "[YMCD]  " + ex.Message + " : " + ex.GetType());
                    CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                    PrintContents = string.Empty;
                    return false;
                }
                return true;
            }

            // *** 特殊文字：IPIF ***
            if (specialWord == "IPIF")
            {
                // IPIF needs input media type data on the piece and a CVP edit switch of 1 on the
                // first GUI info. Without both, it prints nothing.
                bool existInputMediaType = (pieceXml.m_VInput_Media_Type.Count != 0);
                bool shouldPrint = existInputMediaType
                                && (pFrameInfo.m_VGui_Info.Count != 0)
                                && (pFrameInfo.m_VGui_Info[0].m_VEditCVPSw.Count != 0)
                                && (pFrameInfo.m_VGui_Info[0].m_VEditCVPSw[0] == 1);
                if (shouldPrint)
                {
                    // Pieces with a film attribute and frames with a frame code both print the
                    // text from SetKomaNo, with its last argument false. Other frames fall back to
                    // the original image file name, and to null when none is recorded.
                    if (pieceXml.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count != 0)
                    {
                        PrintContents = SetKomaNo(pFrameInfo, pieceXml, false);
                    }
                    else if (pFrameInfo.m_FOriginal_Image_Source.m_VFrame_Code.Count > 0)
                    {
                        PrintContents = SetKomaNo(pFrameInfo, pieceXml, false);
                    }
                    else if (pFrameInfo.m_FOriginal_Image_Source.m_FFile_Name != null)
                    {
                        PrintContents = SetFileName(pFrameInfo.m_FOriginal_Image_Source.m_FFile_Name);
                    }
                    else
                    {
                        PrintContents = null;
                    }
                    return true;
                }
                PrintContents = null;
                return true;
            }

            // *** 特殊文字：IPYMCD ***
            if (specialWord == "IPYMCD")
            {
                string bufferYmcd = null;   //YMCD結果格納
                // IPYMCD works like YMCD but reads the four keys from the first edit-adjust
                // record, and only when the CVP edit switch is 1. Every list is checked before it
                // is indexed, so this branch needs no try.
                bool existEditAdjInfo = (pFrameInfo.m_VGui_Info.Count != 0)
                                     && (pFrameInfo.m_VGui_Info[0].m_VEditCVPSw.Count != 0)
                                     && (pFrameInfo.m_VGui_Info[0].m_VEditCVPSw[0] == 1)
                                     && (pFrameInfo.m_VGui_Info[0].m_VEditAdjInfo.Count != 0);
                if (existEditAdjInfo)
                {
                    if (pFrameInfo.m_VGui_Info[0].m_VEditAdjInfo[0].m_VEditY_Key.Count != 0)
                    {
                        bufferYmcd = SetYMCDData(pFrameInfo.m_VGui_Info[0].m_VEditAdjInfo[0].m_VEditY_Key[0]);
                    }
                    if (pFrameInfo.m_VGui_Info[0].m_VEditAdjInfo[0].m_VEditM_Key.Count != 0)
                    {
                        bufferYmcd += SetYMCDData(pFrameInfo.m_VGui_Info[0].m_VEditAdjInfo[0].m_VEditM_Key[0]);
                    }
                    if (pFrameInfo.m_VGui_Info[0].m_VEditAdjInfo[0].m_VEditC_Key.Count != 0)
                    {
                        bufferYmcd += SetYMCDData(pFrameInfo.m_VGui_Info[0].m_VEditAdjInfo[0].m_VEditC_Key[0]);
                    }
                    if (pFrameInfo.m_VGui_Info[0].m_VEditAdjInfo[0].m_VEditD_Key.Count != 0)
                    {
                        bufferYmcd += SetYMCDData(pFrameInfo.m_VGui_Info[0].m_VEditAdjInfo[0].m_VEditD_Key[0]);
                    }
                    PrintContents = (bufferYmcd != null) ? bufferYmcd : null;
                    return true;
                }
                PrintContents = null;
                return true;
            }

            // IPSP joins up to three parts from the selected m_VDsa_Info record: contrast
            // (m_Fac_val), saturation (m_Fas_val) and m_Fsat. The GUI info must hold both DSA and
            // edit-adjust entries.
            if (specialWord == "IPSP")
            {
                // b1:Fac->Contrast
                string bufferIpsp4Fac = null;
                // b0:Fas->Saturation
                string bufferIpsp4Fas = null;
                // b8:Fsat->Saturation
                string bufferIpsp4Fsat = null;
                
                try
                {
                    // ガンマ補正とＳＡチェック
                    if ((pFrameInfo.m_VGui_Info.Count != 0) && (pFrameInfo.m_VGui_Info[0].m_VDsa_Info.Count != 0) && (pFrameInfo.m_VGui_Info[0].m_VEditAdjInfo.Count != 0))
                    {
                        // コントラスト印字
                        if ((pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fac_val >= -10) && (pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fac_val <= 10) && (pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fac_val != 0))
                        {
                            // 負の値の場合
                            if (pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fac_val.ToString().StartsWith("-"))
                            {
                                // The sign is found by checking whether the value's default text
                                // starts with a minus sign. Only nonzero contrast values between
                                // -10 and 10 are considered.
                                bufferIpsp4Fac = "AC-" + pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fac_val.ToString("d2");
                            }
                            else
                            {
                                // A positive contrast such as 5 becomes AC+05.
                                bufferIpsp4Fac = "AC+" + pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fac_val.ToString("d2");
                            }
                        }
                        // 彩度横印字
                        if ((pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fas_val >= -99) && (pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fas_val <= 99) && (pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fas_val != 0))
                        {
                            // 負の値の場合
                            if (pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fas_val.ToString().StartsWith("-"))
                            {
                                // A negative saturation keeps the minus that ToString("d2")
                                // writes, so -12 becomes " AS-12", while a positive 30 becomes "
                                // AS+30". The leading space separates this part from the contrast
                                // part.
                                bufferIpsp4Fas = " AS" + pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fas_val.ToString("d2");
                            }
                            else
                            {
                                bufferIpsp4Fas = " AS+" + pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fas_val.ToString("d2");
                            }
                        }
                        // 彩度調整縦印字
                        if ((pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fsat > 50) && (pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fsat <= 200) && (pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fsat != 100))
                        {
                            // An m_Fsat above 50, up to 200 and not 100 is written with three
                            // digits, such as 120 giving " SA120". A null part concatenates as
                            // empty, so contrast 5, saturation 0 and m_Fsat 120 give "AC+05
                            // SA120".
                            bufferIpsp4Fsat = " SA" + pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fsat.ToString("d3");
                            PrintContents = bufferIpsp4Fac + bufferIpsp4Fas + bufferIpsp4Fsat;
                            return true;
                        }
                    }
                    // Any path that does not reach the m_Fsat return ends here with null.
                    PrintContents = null;
                }
                catch (ArgumentOutOfRangeException)
                {
                    // An out-of-range DSA index, such as iPrintSize 2 with only two DSA records,
                    // gives null with a warning and still returns true.
                    PrintContents = null;
                    m_OrderLog.LogToMemory(TalmevexLogCommon2.WARN, "CVP  情報源に必要な情報が無い ( 証明写真特殊補正 ) ");
                }
                catch (Exception ex)
                {
                    m_OrderLog.LogToMemory(TalmevexLogCommon2.NONE, "[IPSP]  " + ex.Message + " : " + ex.GetType());
                    CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                    PrintContents = string.Empty;
                    return false;
                }
                return true;
            }
            // *** 特殊文字：AC ***
            if (specialWord == "AC")
            {
                try
                {
                    // AC prints the selected record's contrast through GetDsaInfo, tagged with the
                    // word AC, when the value is nonzero and between -10 and 10. An empty GUI or
                    // DSA list gives null.
                    if ((pFrameInfo.m_VGui_Info.Count != 0) && (pFrameInfo.m_VGui_Info[0].m_VDsa_Info.Count != 0))
                    {
                        // CVPプリントで証明モードの場合、フレームの特殊YMCDよるプリントを行わない
                        if (printInfo.m_FPrint_Kind == (uint)PRINT_KIND.PRINT_CVP_PASSPORT)
                        {
                            // 証明写真YMCDプリントありの場合
                            if ((pFrameInfo.m_VGui_Info[0].m_VEditCVPSw.Count != 0) && (pFrameInfo.m_VGui_Info[0].m_VEditCVPSw[0] == 1)
                             && (pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fac_val >= -10) && (pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fac_val <= 10) && (pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fac_val != 0))
                            {
                                // Passport prints also need the CVP edit switch at 1. A value in
                                // range but with the switch off prints nothing.
                                PrintContents = GetDsaInfo(pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fac_val, specialWord);
                            }
                            else
                            {
                                PrintContents = null;
                            }
                        }
                        else
                        {
                            // Other print kinds apply the same -10..10 range with no switch check.
                            if ((pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fac_val >= -10) && (pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fac_val <= 10) && (pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fac_val != 0))
                            {
                                PrintContents = GetDsaInfo(pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fac_val, specialWord);
                            }
                            else
                            {
                                PrintContents = null;
                            }
                        }
                    }
                    else
                    {
                        PrintContents = null;
                    }
                }
                catch (Exception ex)
                {
                    // AC, ACS and ACH fail the whole call on any exception, returning an empty
                    // string and false after logging the stack trace.
                    m_OrderLog.LogToMemory(TalmevexLogCommon2.NONE, "[AC]  " + ex.Message + " : " + ex.GetType());
                    CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                    PrintContents = string.Empty;
                    return false;
                }
                return true;
            }
            // *** 特殊文字：ACS ***
            if (specialWord == "ACS")
            {
                try
                {
                    if ((pFrameInfo.m_VGui_Info.Count != 0) && (pFrameInfo.m_VGui_Info[0].m_VDsa_Info.Count != 0))
                    {
                        // CVPプリントで証明モードの場合、フレームの特殊YMCDよるプリントを行わない
                        if (printInfo.m_FPrint_Kind == (uint)PRINT_KIND.PRINT_CVP_PASSPORT)
                        {
                            // 証明写真YMCDプリントありの場合
                            if ((pFrameInfo.m_VGui_Info[0].m_VEditCVPSw.Count != 0) && (pFrameInfo.m_VGui_Info[0].m_VEditCVPSw[0] == 1)
                                && (pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fac_s_val >= -10) && (pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fac_s_val <= 10) && (pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fac_s_val != 0))
                            {
                                // ACS reads m_Fac_s_val instead of m_Fac_val and passes the
                                // mixed-case tag Acs to GetDsaInfo. Its range and passport rules
                                // match AC.
                                PrintContents = GetDsaInfo(pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fac_s_val, "Acs");
                            }
                            else
                            {
                                PrintContents = null;
                            }
                        }
                        else
                        {
                            if ((pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fac_s_val >= -10) && (pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fac_s_val <= 10) && (pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fac_s_val != 0))
                            {
                                PrintContents = GetDsaInfo(pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fac_s_val, "Acs");
                            }
                            else
                            {
                                PrintContents = null;
                            }
                        }
                    }
                    else
                    {
                        PrintContents = null;
                    }
                }
                catch (Exception ex)
                {
                    m_OrderLog.LogToMemory(TalmevexLogCommon2.NONE, "[ACS]  " + ex.Message + " : " + ex.GetType());
                    CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                    PrintContents = string.Empty;
                    return false;
                }
                return true;
            }
            // *** 特殊文字：ACH ***
            if (specialWord == "ACH")
            {
                try
                {
                    if ((pFrameInfo.m_VGui_Info.Count != 0) && (pFrameInfo.m_VGui_Info[0].m_VDsa_Info.Count != 0))
                    {
                        // CVPプリントで証明モードの場合、フレームの特殊YMCDよるプリントを行わない
                        if (printInfo.m_FPrint_Kind == (uint)PRINT_KIND.PRINT_CVP_PASSPORT)
                        {
                            // 証明写真YMCDプリントありの場合
                            if ((pFrameInfo.m_VGui_Info[0].m_VEditCVPSw.Count != 0) && (pFrameInfo.m_VGui_Info[0].m_VEditCVPSw[0] == 1)
                                && (pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fac_h_val >= -10) && (pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fac_h_val <= 10) && (pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fac_h_val != 0))
                            {
                                // ACH reads m_Fac_h_val and passes the tag Ach. Its range and
                                // passport rules match AC.
                                PrintContents = GetDsaInfo(pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fac_h_val, "Ach");
                            }
                            else
                            {
                                PrintContents = null;
                            }
                        }
                        else
                        {
                            if ((pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fac_h_val >= -10) && (pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fac_h_val <= 10) && (pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fac_h_val != 0))
                            {
                                PrintContents = GetDsaInfo(pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fac_h_val, "Ach");
                            }
                            else
                            {
                                PrintContents = null;
                            }
                        }
                    }
                    else
                    {
                        PrintContents = null;
                    }
                }
                catch (Exception ex)
                {
                    m_OrderLog.LogToMemory(TalmevexLogCommon2.NONE, "[ACH]  " + ex.Message + " : " + ex.GetType());
                    CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                    PrintContents = string.Empty;
                    return false;
                }
                return true;
            }
            // *** 特殊文字：AS ***
            if (specialWord == "AS")
            {
                try
                {
                    // AS uses the wider range -99..99, excluding 0, on m_Fas_val, and passes the
                    // word AS to GetDsaInfo.
                    if ((pFrameInfo.m_VGui_Info.Count != 0) && (pFrameInfo.m_VGui_Info[0].m_VDsa_Info.Count != 0))
                    {
                        // CVPプリントで証明モードの場合、フレームの特殊YMCDよるプリントを行わない
                        if (printInfo.m_FPrint_Kind == (uint)PRINT_KIND.PRINT_CVP_PASSPORT)
                        {
                            // 証明写真YMCDプリントありの場合
                            if ((pFrameInfo.m_VGui_Info[0].m_VEditCVPSw.Count != 0) && (pFrameInfo.m_VGui_Info[0].m_VEditCVPSw[0] == 1)
                                && (pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fas_val >= -99) && (pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fas_val <= 99) && (pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fas_val != 0))
                            {
                                PrintContents = GetDsaInfo(pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fas_val, specialWord);
                            }
                            else
                            {
                                PrintContents = null;
                            }
                        }
                        else
                        {
                            if ((pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fas_val >= -99) && (pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fas_val <= 99) && (pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fas_val != 0))
                            {
                                PrintContents = GetDsaInfo(pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fas_val, specialWord);
                            }
                            else
                            {
                                PrintContents = null;
                            }
                        }
                    }
                    else
                    {
                        PrintContents = null;
                    }
                }
                catch (Exception ex)
                {
                    // AS treats any exception as nothing to print and still returns true. SA, GR,
                    // MSU, RE and LAC handle exceptions the same way.
                    PrintContents = null;
                    m_OrderLog.LogToMemory(TalmevexLogCommon2.NONE, "[AS]  " + ex.Message + " : " + ex.GetType());
                    CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                }
                return true;
            }

            // *** 特殊文字：SA ***
            if (specialWord == "SA")
            {
                try
                {
                    if ((pFrameInfo.m_VGui_Info.Count != 0) && (pFrameInfo.m_VGui_Info[0].m_VDsa_Info.Count != 0))
                    {
                        // CVPプリントで証明モードの場合、フレームの特殊YMCDよるプリントを行わない
                        if (printInfo.m_FPrint_Kind == (uint)PRINT_KIND.PRINT_CVP_PASSPORT)
                        {
                            // 証明写真YMCDプリントありの場合
                            if ((pFrameInfo.m_VGui_Info[0].m_VEditCVPSw.Count != 0) && (pFrameInfo.m_VGui_Info[0].m_VEditCVPSw[0] == 1)
                                && (pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fsat >= 50) && (pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fsat <= 200) && (pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fsat != 100))
                            {
                                // SA appends m_Fsat as three digits, so 85 becomes SA085 and 150
                                // becomes SA150. A value of 100, or one outside 50..200, prints
                                // nothing.
                                PrintContents = specialWord + pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fsat.ToString("d3");
                            }
                            else
                            {
                                PrintContents = null;
                            }
                        }
                        else
                        {
                            if ((pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fsat >= 50) && (pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fsat <= 200) && (pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fsat != 100))
                            {
                                PrintContents = specialWord + pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fsat.ToString("d3");
                            }
                            else
                            {
                                PrintContents = null;
                            }
                        }
                    }
                    else
                    {
                        PrintContents = null;
                    }
                }
                catch (Exception ex)
                {
                    PrintContents = null;
                    m_OrderLog.LogToMemory(TalmevexLogCommon2.NONE, "[SA]  " + ex.Message + " : " + ex.GetType());
                    CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                }
                return true;
            }
            // *** 特殊文字：GR ***
            if (specialWord == "GR")
            {
                try
                {
                    string bufferGr = null;
                    // GR prints the selected record's m_Fgrain when it is between 1 and 50, as GR
                    // plus two digits. For example, 7 gives GR07.
                    if ((pFrameInfo.m_VGui_Info.Count != 0) && (pFrameInfo.m_VGui_Info[0].m_VDsa_Info.Count != 0))
                    {
                        // Film pieces print any value in range, while non-film pieces print only
                        // when the channel's image process type is 3 or 1. The piece's first input
                        // media type is indexed without a Count check, so an empty list is caught
                        // below and nothing is printed.
                        if (pieceXml.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count != 0)
                        {
                            if ((pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fgrain > 0) && (pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fgrain <= 50))
                            {
                                if (pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fgrain == 0)
                                {
                                    PrintContents = null;
                                }
                                else
                                {
                                    bufferGr = pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fgrain.ToString("d2");
                                    PrintContents = specialWord + bufferGr;
                                }
                                return true;
                            }
                        }
                        else
                        {
                            if (printChSettings.m_FImageProcessType == 3)
                            {
                                if ((pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fgrain > 0) && (pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fgrain <= 50))
                                {
                                    if (pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fgrain == 0)
                                    {
                                        PrintContents = null;
                                    }
                                    else
                                    {
                                        bufferGr = pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fgrain.ToString("d2");
                                        PrintContents = specialWord + bufferGr;
                                    }
                                    return true;
                                }
                            }
                            else if (printChSettings.m_FImageProcessType == 1)
                            {
                                if ((pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fgrain > 0) && (pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fgrain <= 50))
                                {
                                    if (pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fgrain == 0)
                                    {
                                        PrintContents = null;
                                    }
                                    else
                                    {
                                        bufferGr = pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fgrain.ToString("d2");
                                        PrintContents = specialWord + bufferGr;
                                    }
                                    return true;
                                }
                            }
                        }
                    }
                    // A grain value out of range, another process type, or missing GUI or DSA data
                    // all end here with null.
                    PrintContents = null;
                }
                catch (Exception ex)
                {
                    PrintContents = null;
                    m_OrderLog.LogToMemory(TalmevexLogCommon2.NONE, "[GR]  " + ex.Message + " : " + ex.GetType());
                    CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                }
                return true;
            }
            // *** 特殊文字：MSU ***
            if (specialWord == "MSU")
            {
                try
                {
                    if (pFrameInfo.m_VGui_Info.Count != 0)
                    {
                        // MSU prints the selected record's m_Fmoire when it is between 1 and 10,
                        // so 3 gives MSU03. Any other value, or an empty DSA list, gives null.
                        if ((pFrameInfo.m_VGui_Info[0].m_VDsa_Info.Count != 0) && (pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fmoire > 0) && (pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fmoire <= 10))
                        {
                            string bufferMsu = null;
                            if (pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fmoire == 0)
                            {
                                PrintContents = null;
                            }
                            else
                            {
                                bufferMsu = pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_Fmoire.ToString("d2");
                                PrintContents = specialWord + bufferMsu;
                            }
                            return true;
                        }
                    }
                    PrintContents = null;
                }
                catch (Exception ex)
                {
                    PrintContents = null;
                    m_OrderLog.LogToMemory(TalmevexLogCommon2.NONE, "[MSU]  " + ex.Message + " : " + ex.GetType());
                    CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                }
                return true;
            }
            // *** 特殊文字：RE ***
            if (specialWord == "RE")
            {
                try
                {
                    // RE requires the whole chain from ICCS through frame parameters and media
                    // info to a first print kind of 0. It also needs a special-adjust file name on
                    // the first GUI info.
                    bool existColorConversion = (pFrameInfo.m_VGui_Info.Count != 0)
                                             && (pFrameInfo.m_VGui_Info[0].m_VICCS.Count != 0)
                                             && (pFrameInfo.m_VGui_Info[0].m_VICCS[0].m_VFramPara.Count != 0)
                                             && (pFrameInfo.m_VGui_Info[0].m_VICCS[0].m_VFramPara[0].m_VMediaInf.Count != 0)
                                             && (pFrameInfo.m_VGui_Info[0].m_VICCS[0].m_VFramPara[0].m_VMediaInf[0].m_VPriKind.Count != 0)
                                             && (pFrameInfo.m_VGui_Info[0].m_VICCS[0].m_VFramPara[0].m_VMediaInf[0].m_VPriKind[0] == 0)
                                             && (pFrameInfo.m_VGui_Info[0].m_VSpecialAdjFileName.Count != 0);
                    if (existColorConversion)
                    {
                        // The special-adjust file is read through OutImageCreate.Collect. A
                        // nonzero RedEyeCnt prints RE, and a zero count prints nothing.
                        T_SP_ADJUEST t_SpAdj = OutImageCreate.Collect.ReadSpecialAdjParam(pFrameInfo.m_VGui_Info[0].m_VSpecialAdjFileName[0]);
                        if (t_SpAdj.RedEyeCnt != 0)
                        {
                            PrintContents = specialWord;
                            return true;
                        }
                    }
                    PrintContents = null;
                }
                catch (Exception ex)
                {
                    PrintContents = null;
                    m_OrderLog.LogToMemory(TalmevexLogCommon2.NONE, "[RE]  " + ex.Message + " : " + ex.GetType());
                    CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                }
                return true;
            }
            // *** 特殊文字：CLR ***
            if (specialWord == "CLR")
            {
                // 拡張色変換 1:Kodak 2:Agfa
                if ((pFrameInfo.m_VGui_Info.Count != 0) && (pFrameInfo.m_VGui_Info[0].m_VColorConversion.Count != 0))
                {
                    // CLR maps a first color-conversion value of 1 to Mof and 2 to SeF. Any other
                    // value, or a missing list, prints nothing.
                    if (pFrameInfo.m_VGui_Info[0].m_VColorConversion[0] == 1)
                    {
                        PrintContents = "Mof";
                    }
                    else if (pFrameInfo.m_VGui_Info[0].m_VColorConversion[0] == 2)
                    {
                        PrintContents = "SeF";
                    }
                    else
                    {
                        PrintContents = null;
                    }
                    return true;
                }
                PrintContents = null;
                return true;
            }
            // *** 特殊文字：XF ***
            if (specialWord == "XF")
            {
                try
                {
                    // XF indexes the first entry at every level without Count checks. A level that
                    // raises ArgumentOutOfRangeException is treated as absent data and gives null,
                    // while a nonempty m_VCrsInfN prints XF.
                    bool existCrsInfn = pFrameInfo.m_VGui_Info[0].m_VICCS[0].m_VFramPara[0].m_VCrsRev[0].m_VCrsInfN.Count != 0;
                    PrintContents = existCrsInfn ? specialWord : null;
                    return true;
                }
                catch (ArgumentOutOfRangeException)
                {
                    PrintContents = null;
                    return true;
                }
            }
            
            // *** 特殊文字：LAC ***
            if (specialWord == "LAC")
            {
                try
                {
                    // LAC prints the selected record's m_FSsuType when it is between 1 and 30, as
                    // LAC plus two digits. For example, 5 gives LAC05.
                    if ((pFrameInfo.m_VGui_Info.Count != 0) && (pFrameInfo.m_VGui_Info[0].m_VDsa_Info.Count != 0))
                    {
                        if (pFrameInfo.m_VGui_Info[0].m_VSpecialAdjFileName.Count != 0)
                        {
                            T_SP_ADJUEST t_SpAdj = OutImageCreate.Collect.ReadSpecialAdjParam(pFrameInfo.m_VGui_Info[0].m_VSpecialAdjFileName[0]);
                            // When a special-adjust file exists and any of its SsuAbr, SsuDst,
                            // SsuMrg or SsuTpz flags is set, LAC prints nothing. Those are the
                            // flags that CA, DF, BE and TR report.
                            if (t_SpAdj.SsuAbr || t_SpAdj.SsuDst || t_SpAdj.SsuMrg || t_SpAdj.SsuTpz)
                            {
                                PrintContents = null;
                            }
                            else
                            {
                                int iSsuType = pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_FSsuType;
                                if ((iSsuType > 0) && (iSsuType <= 30))
                                {
                                    PrintContents = specialWord + iSsuType.ToString("d2");
                                    return true;
                                }
                                PrintContents = null;
                            }
                        }
                        else
                        {
                            // 特殊補正ファイルが生成されていない時もプリントすること
                            int iSsuType = pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_FSsuType;
                            // Without a special-adjust file, the type is printed by the same 1..30
                            // rule.
                            if ((iSsuType > 0) && (iSsuType <= 30))
                            {
                                PrintContents = specialWord + iSsuType.ToString("d2");
                            }
                            else
                            {
                                PrintContents = null;
                            }
                        }
                    }
                    else
                    {
                        PrintContents = null;
                    }
                }
                catch (Exception ex)
                {
                    PrintContents = null;
                    m_OrderLog.LogToMemory(TalmevexLogCommon2.NONE, "[LAC]  " + ex.Message + " : " + ex.GetType());
                    CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                }
                return true;
            }
            // *** 特殊文字：ARE ***
            if (specialWord == "ARE")
            {
                // ARE needs the same color-conversion chain as RE, down to a first print kind of
                // 0. Unlike RE, it does not require a special-adjust file name.
                bool existColorConversion = (pFrameInfo.m_VGui_Info.Count != 0)
                                         && (pFrameInfo.m_VGui_Info[0].m_VICCS.Count != 0)
                                         && (pFrameInfo.m_VGui_Info[0].m_VICCS[0].m_VFramPara.Count != 0)
                                         && (pFrameInfo.m_VGui_Info[0].m_VICCS[0].m_VFramPara[0].m_VMediaInf.Count != 0)
                                         && (pFrameInfo.m_VGui_Info[0].m_VICCS[0].m_VFramPara[0].m_VMediaInf[0].m_VPriKind.Count != 0)
                                         && (pFrameInfo.m_VGui_Info[0].m_VICCS[0].m_VFramPara[0].m_VMediaInf[0].m_VPriKind[0] == 0);
                if (existColorConversion)
                {
                    // 特殊補正ファイルが存在するかチェック
                    if (0 != pFrameInfo.m_VGui_Info[0].m_VSpecialAdjFileName.Count)
                    {
                        // 特殊補正ファイルあり
                        T_SP_ADJUEST t_SpAdj = OutImageCreate.Collect.ReadSpecialAdjParam(pFrameInfo.m_VGui_Info[0].m_VSpecialAdjFileName[0]);
                        // When a special-adjust file exists, a nonzero AutoRedEyeCnt prints ARE.
                        if (t_SpAdj.AutoRedEyeCnt != 0)
                        {
                            PrintContents = specialWord;
                            return true;
                        }
                    }
                    else
                    {
                        // 特殊補正ファイルなし
                        // 特殊補正情報があるか
                        if ((pFrameInfo.m_VGui_Info[0].m_VICCS[0].m_VFramPara[0].m_VREyeRev.Count != 0)
                            && (pFrameInfo.m_VGui_Info[0].m_VICCS[0].m_VFramPara[0].m_VREyeRev[0].m_VREyeInf.Count > 0))
                        {
                            // Without a file, ARE prints when the first frame parameters hold a
                            // red-eye correction record with at least one info entry.
                            PrintContents = specialWord;
                            return true;
                        }
                    }
                }
                PrintContents = null;
                return true;
            }
            // *** 特殊文字：TC ***
            if (specialWord == "TC")
            {
                // TC requires the frame-info chain to reach a nonempty m_VPntMode list.
                bool existFrameInf = (pFrameInfo.m_VGui_Info.Count != 0)
                                  && (pFrameInfo.m_VGui_Info[0].m_VICCS.Count != 0)
                                  && (pFrameInfo.m_VGui_Info[0].m_VICCS[0].m_VFramPara.Count != 0)
                                  && (pFrameInfo.m_VGui_Info[0].m_VICCS[0].m_VFramPara[0].m_VFrameInf.Count != 0)
                                  && (pFrameInfo.m_VGui_Info[0].m_VICCS[0].m_VFramPara[0].m_VFrameInf[0].m_VPntMode.Count != 0);
                if (existFrameInf)
                {
                    // The stored value is negated before the range check. PntMode 2 gives -2 and
                    // prints TC-2, and PntMode -3 gives 3 and prints TC+3, while results outside
                    // -6..3, or 0, are not printed here.
                    int internalTcValue = pFrameInfo.m_VGui_Info[0].m_VICCS[0].m_VFramPara[0].m_VFrameInf[0].m_VPntMode[0] * -1;
                    if ((internalTcValue >= -6) && (internalTcValue <= 3) && (internalTcValue != 0))
                    {
                        string bufferTc = internalTcValue.ToString();
                        PrintContents = (bufferTc.StartsWith("-"))
                                      ? (specialWord + bufferTc.ToString())
                                      : (specialWord + "+" + bufferTc.ToString());
                        return true;
                    }
                    if (pFrameInfo.m_VGui_Info[0].m_VICCS[0].m_VFramPara[0].m_VFrameInf[0].m_VJpgHLV[0] == 0)
                    {
                        PrintContents = null;
                        return true;
                    }
                }
                PrintContents = null;
                return true;
            }
            // *** PrintSPCode：JN ***
            if (specialWord == "JN")
            {
                try
                {
                    // From JN onward the codes form a single else-if chain. JN prints its word
                    // followed by the first m_VJpgHLV value when that value is between 1 and 3, so
                    // 2 gives JN2, and prints nothing when the value is 0.
                    bool existFrameInf = (pFrameInfo.m_VGui_Info.Count != 0)
                                      && (pFrameInfo.m_VGui_Info[0].m_VICCS.Count != 0)
                                      && (pFrameInfo.m_VGui_Info[0].m_VICCS[0].m_VFramPara.Count != 0)
                                      && (pFrameInfo.m_VGui_Info[0].m_VICCS[0].m_VFramPara[0].m_VFrameInf.Count != 0)
                                      && (pFrameInfo.m_VGui_Info[0].m_VICCS[0].m_VFramPara[0].m_VFrameInf[0].m_VJpgHLV.Count != 0);
                    if (existFrameInf)
                    {
                        if ((pFrameInfo.m_VGui_Info[0].m_VICCS[0].m_VFramPara[0].m_VFrameInf[0].m_VJpgHLV[0] > 0)
                         && (pFrameInfo.m_VGui_Info[0].m_VICCS[0].m_VFramPara[0].m_VFrameInf[0].m_VJpgHLV[0] <= 3))
                        {
                            PrintContents = specialWord + pFrameInfo.m_VGui_Info[0].m_VICCS[0].m_VFramPara[0].m_VFrameInf[0].m_VJpgHLV[0].ToString();
                            return true;
                        }
                        if (pFrameInfo.m_VGui_Info[0].m_VICCS[0].m_VFramPara[0].m_VFrameInf[0].m_VJpgHLV[0] == 0)
                        {
                            PrintContents = null;
                            return true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // An exception here is logged with its stack trace and gives null with true.
                    PrintContents = null;
                    m_OrderLog.LogToMemory(TalmevexLogCommon2.NONE, "[JN]  " + ex.Message + " : " + ex.GetType());
                    CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                    return true;
                }
            }
            else if (specialWord == "CT")
            {
                // CT prints C followed by the first scanner charge value when it is between 2 and
                // 8, so 5 gives C5. The values 0 and 1, larger values and an empty list all print
                // nothing.
                if (pFrameInfo.m_VScannerCharge.Count != 0)
                {
                    if ((pFrameInfo.m_VScannerCharge[0] > 1) && (pFrameInfo.m_VScannerCharge[0] <= 8))
                    {
                        PrintContents = "C" + pFrameInfo.m_VScannerCharge[0].ToString();
                        return true;
                    }
                    if (pFrameInfo.m_VScannerCharge[0] == 0)
                    {
                        PrintContents = null;
                        return true;
                    }
                }
                PrintContents = null;
                return true;
            }
            // *** PrintSPCode：HiD ***
            else if (specialWord == "HiD")
            {
                // HiD prints itself only when the channel's image process type is DIGITAL or
                // DIGITAL_NOR.
                if ((printChSettings.m_FImageProcessType == (uint)E_ImageProcessParam.DIGITAL) || (printChSettings.m_FImageProcessType == (uint)E_ImageProcessParam.DIGITAL_NOR))
                {
                    PrintContents = specialWord;
                }
                else
                {
                    PrintContents = null;
                }
                return true;
            }
            // *** PrintSPCode：BE ***
            else if (specialWord == "BE")
            {
                try
                {
                    // BE, CA, DF and TR each read the special-adjust file named in the first GUI
                    // info and print their own word when one flag is set. BE reports SsuMrg, CA
                    // SsuAbr, DF SsuDst and TR SsuTpz.
                    if ((pFrameInfo.m_VGui_Info.Count != 0) && (pFrameInfo.m_VGui_Info[0].m_VSpecialAdjFileName.Count != 0))
                    {
                        T_SP_ADJUEST t_SpAdj = OutImageCreate.Collect.ReadSpecialAdjParam(pFrameInfo.m_VGui_Info[0].m_VSpecialAdjFileName[0]);
                        // 周辺光量補正
                        if (t_SpAdj.SsuMrg)
                        {
                            PrintContents = specialWord;
                            return true;
                        }
                    }
                    PrintContents = null;
                }
                catch (ArgumentOutOfRangeException)
                {
                    PrintContents = null;
                    m_OrderLog.LogToMemory(TalmevexLogCommon2.WARN, "CVP  情報源に必要な情報が無い(周辺光量補正)");
                }
                return true;
            }
            // *** PrintSPCode：CA ***
            else if (specialWord == "CA")
            {
                try
                {
                    if ((pFrameInfo.m_VGui_Info.Count != 0) && (pFrameInfo.m_VGui_Info[0].m_VSpecialAdjFileName.Count != 0))
                    {
                        T_SP_ADJUEST t_SpAdj = OutImageCreate.Collect.ReadSpecialAdjParam(pFrameInfo.m_VGui_Info[0].m_VSpecialAdjFileName[0]);
                        // 色収差補正
                        if (t_SpAdj.SsuAbr)
                        {
                            PrintContents = specialWord;
                            return true;
                        }
                    }
                    PrintContents = null;
                }
                catch (ArgumentOutOfRangeException)
                {
                    PrintContents = null;
                    // CA logs missing data at NONE level, while BE logs it as a warning. Both
                    // still return true with nothing printed.
                    m_OrderLog.LogToMemory(TalmevexLogCommon2.NONE, "CVP  情報源に必要な情報が無い(色収差補正)");
                }
                return true;
            }
            // *** PrintSPCode：DF ***
            else if (specialWord == "DF")
            {
                try
                {
                    // DF prints nothing when the GUI info exists but has no special-adjust file
                    // name, or when SsuDst is not set.
                    if (pFrameInfo.m_VGui_Info.Count != 0)
                    {
                        if (pFrameInfo.m_VGui_Info[0].m_VSpecialAdjFileName.Count != 0)
                        {
                            T_SP_ADJUEST t_SpAdj = OutImageCreate.Collect.ReadSpecialAdjParam(pFrameInfo.m_VGui_Info[0].m_VSpecialAdjFileName[0]);
                            // 歪み補正
                            if (t_SpAdj.SsuDst)
                            {
                                PrintContents = specialWord;
                                return true;
                            }
                        }
                        PrintContents = null;
                        return true;
                    }
                }
                catch (ArgumentOutOfRangeException)
                {
                    PrintContents = null;
                    m_OrderLog.LogToMemory(TalmevexLogCommon2.NONE, "CVP  情報源に必要な情報が無い(歪み補正)");
                    return true;
                }
            }
            // *** PrintSPCode：TR ***
            else if (specialWord == "TR")
            {
                try
                {
                    if ((pFrameInfo.m_VGui_Info.Count != 0) && (pFrameInfo.m_VGui_Info[0].m_VSpecialAdjFileName.Count != 0))
                    {
                        T_SP_ADJUEST t_SpAdj = OutImageCreate.Collect.ReadSpecialAdjParam(pFrameInfo.m_VGui_Info[0].m_VSpecialAdjFileName[0]);
                        // 台形補正
                        if (t_SpAdj.SsuTpz)
                        {
                            PrintContents = specialWord;
                            return true;
                        }
                    }
                    PrintContents = null;
                }
                catch (ArgumentOutOfRangeException)
                {
                    // TR treats an out-of-range index as nothing to print and writes no log entry.
                    PrintContents = null;
                }
                return true;
            }
            // *** PrintSPCode：FF ***
            else if (specialWord == "FF")
            {
                try
                {
                    // FF checks whether the first soft-correction filter type is FOGY. A strength
                    // between 2 and 10 prints FF plus two digits, so 5 gives FF05, while a
                    // strength of 1 prints nothing.
                    bool isFogy = pFrameInfo.m_VGui_Info[0].m_VICCS[0].m_VFramPara[0].m_VSoftRev[0].m_VFilType[0] == (uint)HMSOFRV_COD.GMSOFRV_FILTYPE_FOGY;
                    if (isFogy)
                    {
                        if ((pFrameInfo.m_VGui_Info[0].m_VICCS[0].m_VFramPara[0].m_VSoftRev[0].m_VInt[0] > 1)
                            && (pFrameInfo.m_VGui_Info[0].m_VICCS[0].m_VFramPara[0].m_VSoftRev[0].m_VInt[0] <= 10))
                        {
                            PrintContents = specialWord + pFrameInfo.m_VGui_Info[0].m_VICCS[0].m_VFramPara[0].m_VSoftRev[0].m_VInt[0].ToString("d2");
                            return true;

                        }
                        if (pFrameInfo.m_VGui_Info[0].m_VICCS[0].m_VFramPara[0].m_VSoftRev[0].m_VInt[0] == 1)
                        {
                            PrintContents = null;
                            return true;
                        }
                    }
                }
                catch (ArgumentOutOfRangeException)
                {
                    PrintContents = null;
                    m_OrderLog.LogToMemory(TalmevexLogCommon2.WARN, "CVP  情報源に必要な情報が無い(フォギー)");
                    return true;
                }
                // Other filter types, and strengths outside 1..10, end here with null.
                PrintContents = null;
                return true;
            }
            // *** PrintSPCode：DUF ***
            else if (specialWord == "DUF")
            {
                try
                {
                    // DUF tests for the DUFY filter type with the same 2..10 rule but prints the
                    // prefix DF. For example, strength 7 gives DF07.
                    bool isFogy = pFrameInfo.m_VGui_Info[0].m_VICCS[0].m_VFramPara[0].m_VSoftRev[0].m_VFilType[0] == (uint)HMSOFRV_COD.GMSOFRV_FILTYPE_DUFY;
                    if (isFogy)
                    {
                        if ((pFrameInfo.m_VGui_Info[0].m_VICCS[0].m_VFramPara[0].m_VSoftRev[0].m_VInt[0] > 1)
                            && (pFrameInfo.m_VGui_Info[0].m_VICCS[0].m_VFramPara[0].m_VSoftRev[0].m_VInt[0] <= 10))
                        {
                            PrintContents = "DF" + pFrameInfo.m_VGui_Info[0].m_VICCS[0].m_VFramPara[0].m_VSoftRev[0].m_VInt[0].ToString("d2");
                            return true;

                        }
                        if (pFrameInfo.m_VGui_Info[0].m_VICCS[0].m_VFramPara[0].m_VSoftRev[0].m_VInt[0] == 1)
                        {
                            PrintContents = null;
                            return true;
                        }
                    }
                }
                catch (ArgumentOutOfRangeException)
                {
                    PrintContents = null;
                    m_OrderLog.LogToMemory(TalmevexLogCommon2.WARN, "CVP  情報源に必要な情報が無い(デュート)");
                    return true;
                }
                PrintContents = null;
                return true;
            }
            // *** PrintSPCode：SC ***
            else if (specialWord == "SC")
            {
                try
                {
                    // SC prints its word when the first frame parameters contain any
                    // spot-correction record. A missing level above them is caught and logged as
                    // absent CVP data.
                    if (pFrameInfo.m_VGui_Info[0].m_VICCS[0].m_VFramPara[0].m_VSpotRev.Count > 0)
                    {
                        PrintContents = specialWord;
                        return true;
                    }
                    PrintContents = null;
                }
                catch (ArgumentOutOfRangeException)
                {
                    PrintContents = null;
                    m_OrderLog.LogToMemory(TalmevexLogCommon2.WARN, "CVP  情報源に必要な情報が無い(スポット補正)");
                }
                return true;
            }
            // *** PrintSPCode：TCUS ***
            else if (specialWord == "TCUS")
            {
                try
                {
                    // TCUS looks at the first nonempty tone-curve gamma list in the order R, G, B,
                    // D and decides on that list alone. A nonzero first value prints TCUS, and
                    // zero prints nothing, whatever the later lists hold.
                    if (pFrameInfo.m_VGui_Info[0].m_VICCS[0].m_VFramPara[0].m_VToneCrv[0].m_VGamNumR.Count != 0)
                    {
                        if (pFrameInfo.m_VGui_Info[0].m_VICCS[0].m_VFramPara[0].m_VToneCrv[0].m_VGamNumR[0] == 0)
                            PrintContents = null;
                        else
                            PrintContents = specialWord;
                    }
                    else if (pFrameInfo.m_VGui_Info[0].m_VICCS[0].m_VFramPara[0].m_VToneCrv[0].m_VGamNumG.Count != 0)
                    {
                        if (pFrameInfo.m_VGui_Info[0].m_VICCS[0].m_VFramPara[0].m_VToneCrv[0].m_VGamNumG[0] == 0)
                            PrintContents = null;
                        else
                            PrintContents = specialWord;
                    }
                    else if (pFrameInfo.m_VGui_Info[0].m_VICCS[0].m_VFramPara[0].m_VToneCrv[0].m_VGamNumB.Count != 0)
                    {
                        if (pFrameInfo.m_VGui_Info[0].m_VICCS[0].m_VFramPara[0].m_VToneCrv[0].m_VGamNumB[0] == 0)
                            PrintContents = null;
                        else
                            PrintContents = specialWord;
                    }
                    else if (pFrameInfo.m_VGui_Info[0].m_VICCS[0].m_VFramPara[0].m_VToneCrv[0].m_VGamNumD.Count != 0)
                    {
                        if (pFrameInfo.m_VGui_Info[0].m_VICCS[0].m_VFramPara[0].m_VToneCrv[0].m_VGamNumD[0] == 0)
                            PrintContents = null;
                        else
                            PrintContents = specialWord;
                    }
                    else
                    {
                        PrintContents = null;
                    }
                    return true;
                }
                catch (ArgumentOutOfRangeException)
                {
                    PrintContents = null;
                    m_OrderLog.LogToMemory(TalmevexLogCommon2.WARN, "CVP  情報源に必要な情報が無い(トーンカーブ補正)");
                    return true;
                }
            }
            // *** PrintSPCode：SN ***
            else if (specialWord == "SN")
            {
                try
                {
                    // SN maps the first scan adjustment kind to the codes SN1 to SN9. NONE and
                    // unlisted kinds print nothing, and an empty kind list or GUI list gives null
                    // through the catch.
                    switch (pFrameInfo.m_VGui_Info[0].m_VScnAdjKind[0])
                    {
                        case (uint)NScnKind.SCN_KIND_NONE:
                            // No S.N.
                            PrintContents = null;
                            break;
                        case (uint)NScnKind.SCN_KIND_RIGHT:
                            // 右カット
                            PrintContents = "SN1";
                            break;
                        case (uint)NScnKind.SCN_KIND_LEFT:
                            // 左カット
                            PrintContents = "SN2";
                            break;
                        case (uint)NScnKind.SCN_KIND_APSC_RIGHT:
                            // APS-C右カット
                            PrintContents = "SN3";
                            break;
                        case (uint)NScnKind.SCN_KIND_APSC_LEFT:
                            // APS-C左カット
                            PrintContents = "SN4";
                            break;
                        case (uint)NScnKind.SCN_KIND_AF:
                            // AF
                            PrintContents = "SN5";
                            break;
                        case (uint)NScnKind.SCN_KIND_COLIMA:
                            // コリメーション
                            PrintContents = "SN6";
                            break;
                        case (uint)NScnKind.SCN_KIND_170:
                            // 170
                            PrintContents = "SN7";
                            break;
                        case (uint)NScnKind.SCN_KIND_OVER:
                            // 湾曲
                            PrintContents = "SN8";
                            break;
                        case (uint)NScnKind.SCN_KIND_IX_POS:
                            // IX位置
                            PrintContents = "SN9";
                            break;
                        default:
                            PrintContents = null;
                            break;
                    }
                    return true;
                }
                catch (ArgumentOutOfRangeException)
                {
                    PrintContents = null;
                    return true;
                }
            }
            // *** PrintSPCode：DG ***
            else if (specialWord == "DG")
            {
                try
                {
                    // For passport prints, DG needs the CVP edit switch at 1 and a dodge value
                    // between 1 and 10, so 3 gives DG03. Otherwise it prints nothing.
                    if (printInfo.m_FPrint_Kind == (uint)PRINT_KIND.PRINT_CVP_PASSPORT)
                    {
                        if ((pFrameInfo.m_VGui_Info[0].m_VEditCVPSw.Count != 0) && (pFrameInfo.m_VGui_Info[0].m_VEditCVPSw[0] == 1)
                         && ((pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_FDodge > 0) && (pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_FDodge <= 10)))
                        {
                            PrintContents = specialWord + pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_FDodge.ToString("d2");
                        }
                        else
                        {
                            PrintContents = null;
                        }
                        return true;
                    }
                    else
                    {
                        // Other print kinds use the same 1..10 range without the switch check, and
                        // 0 prints nothing.
                        if ((pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_FDodge > 0) && (pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_FDodge <= 10))
                        {
                            PrintContents = specialWord + pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_FDodge.ToString("d2");
                            return true;
                        }
                        if (pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_FDodge == 0)
                        {
                            PrintContents = null;
                            return true;
                        }
                    }
                }
                catch (ArgumentOutOfRangeException)
                {
                    PrintContents = null;
                    return true;
                }
                PrintContents = null;
                return true;
            }
            // *** PrintSPCode：ROT ***
            else if (specialWord == "ROT")
            {
                try
                {
                    // WPSが無い場合「-」でプリント
                    if (pFrameInfo.m_VGui_Info.Count != 0)
                    {
                        // ROT reads the rotation from the special-adjust file, where it is stored
                        // in tenths of a degree.
                        if (pFrameInfo.m_VGui_Info[0].m_VSpecialAdjFileName.Count != 0)
                        {
                            T_SP_ADJUEST t_SpAdj = OutImageCreate.Collect.ReadSpecialAdjParam(pFrameInfo.m_VGui_Info[0].m_VSpecialAdjFileName[0]);
                            // Dividing after the float cast keeps the tenths, so 453 becomes 45.3
                            // and prints R045.3.
                            var degree = (float)t_SpAdj.Degree / 10;
                            if ((degree > 0) && (degree < 360))
                            {
                                PrintContents = "R" + degree.ToString("000.0");
                            }
                            else if (degree < 0)
                            {
                                // Negative angles are shifted by 360, so -900 becomes -90.0, then
                                // 270.0, and prints R270.0. Exactly 0, or 360 and above, prints
                                // nothing.
                                degree = degree + 360;
                                PrintContents = "R" + degree.ToString("000.0");
                            }
                            else
                            {
                                PrintContents = null;
                            }
                        }
                        else
                        {
                            PrintContents = null;
                        }
                        return true;
                    }
                    // ROT prints nothing when the frame has no GUI info.
                    PrintContents = null;
                }
                catch (ArgumentOutOfRangeException)
                {
                    PrintContents = null;
                    m_OrderLog.LogToMemory(TalmevexLogCommon2.WARN, "CVP  情報源に必要な情報が無い(画像回転)");
                }
                catch (Exception ex)
                {
                    PrintContents = null;
                    m_OrderLog.LogToMemory(TalmevexLogCommon2.NONE, "[ROT]  " + ex.Message + " : " + ex.GetType());
                    CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                }
                return true;
            }
            // *** PrintSPCode：Z ***
            else if (specialWord == "Z")
            {
                try
                {
                    if (pFrameInfo.m_VGui_Info.Count != 0)
                    {
                        string zoomSizeS;
                        if (pFrameInfo.m_VGui_Info[0].m_VSpecialAdjFileName.Count != 0)
                        {
                            T_SP_ADJUEST t_SpAdj = OutImageCreate.Collect.ReadSpecialAdjParam(pFrameInfo.m_VGui_Info[0].m_VSpecialAdjFileName[0]);
                            // The zoom size and the m_VKakudairitu value are both stored in
                            // tenths. Each is printed with three whole digits and one decimal.
                            var zoomSizeF = (float)t_SpAdj.ZoomSize / 10;
                            zoomSizeS = zoomSizeF.ToString("000.0");
                            if (pFrameInfo.m_VGui_Info[0].m_VKakudairitu.Count != 0)
                            {
                                float kakudairitu = (float)pFrameInfo.m_VGui_Info[0].m_VKakudairitu[0] / 10;
                                // For example, an m_VKakudairitu of 1000 and a zoom size of 1250
                                // give Z100.0/125.0.
                                PrintContents = specialWord + kakudairitu.ToString("000.0") + "/" + zoomSizeS;
                            }
                            else
                            {
                                // With a special-adjust file but no m_VKakudairitu entry, nothing
                                // is printed.
                                PrintContents = null;
                            }
                        }
                        else if (pFrameInfo.m_VGui_Info[0].m_VKakudairitu.Count != 0)
                        {
                            float kakudairitu = (float)pFrameInfo.m_VGui_Info[0].m_VKakudairitu[0] / 10;
                            // Without a special-adjust file, the zoom part is fixed at 100.0, so
                            // an m_VKakudairitu of 755 gives Z075.5/100.0.
                            PrintContents = specialWord + kakudairitu.ToString("000.0") + "/100.0";
                        }
                        else
                        {
                            PrintContents = null;
                        }
                        return true;
                    }
                    PrintContents = null;
                }
                catch (Exception ex)
                {
                    PrintContents = null;
                    m_OrderLog.LogToMemory(TalmevexLogCommon2.NONE, "[Z]  " + ex.Message + " : " + ex.GetType());
                    CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                }
                return true;
            }
            // *** PrintSPCode：HiG ***
            else if (specialWord == "HiG")
            {
                // 画像データの量子化数で判断する
                PrintContents = null;
                // HiG prints when the first created image's first m_VCreated_Image_Bpc value is
                // above 8, for example 16. A value of 8 or less, or no entry, leaves the null set
                // just above.
                if ( printInfo.m_VCreated_Image[0].m_VCreated_Image_Bpc.Count > 0 
                    && printInfo.m_VCreated_Image[0].m_VCreated_Image_Bpc[0] > 8 )
                {
                    PrintContents = "HiG";
                }
                return true;
            }
            // *** PrintSPCode: CSR ***
            else if(specialWord == "CSR")
            {
                // CSR starts from null, so every early return below means nothing is printed.
                PrintContents = null;
                // メディアタイプ - (非フィルムタイプ) 印刷無し
                if(   (0 < pieceXml.m_VInput_Media_Type.Count)
                   && (0 < pieceXml.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count)
                   && (pieceXml.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute[0] != (uint)GMediaFilmAttribute.GMEDIA_FILM_N)
                   && (pieceXml.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute[0] != (uint)GMediaFilmAttribute.GMEDIA_FILM_P)
                   )
                {
                    // Pieces whose first film attribute is something other than N or P stop here.
                    // Pieces with no media type or attribute data continue.
                    return true;
                }
                //★C方式の場合は 3：ランダムファイル作成モード以外はプリントしない
                if (printChSettings.m_FPrinttype == (uint)NPrinttype.TCompleteC) {
                    // With the TCompleteC print type, only FileEdit mode continues, and then only
                    // when the CVP switch list is empty or its first value is 1. This branch has
                    // no try, so an exception from indexing the GUI info or the DSA record reaches
                    // the caller.
                    if (printChSettings.m_FEditModeNo != (uint)NEditMode.FileEdit) {
                        return true;
                    }
                    //証明写真プリントの場合は CVP有りの場合のみプリントする
                    if (pFrameInfo.m_VGui_Info[0].m_VEditCVPSw.Count > 0 && pFrameInfo.m_VGui_Info[0].m_VEditCVPSw[0] != 1)
                    {
                        return true;
                    }
                }
                // Gradation ｺﾝﾄﾗｽﾄ補正 プリント  Real 方式未対応
                if (  0 < pFrameInfo.m_VGui_Info.Count
                   && 0 < pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_VSlopeR.Count)
                {
                    // The selected record's first m_VSlopeR value is printed with a sign: 3 gives
                    // CSR+3, and -2 gives CSR-2, with the minus coming from ToString. A value of 0
                    // prints nothing.
                    if ( pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_VSlopeR[0] > 0 )
                    {
                        PrintContents = "CSR+"+pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_VSlopeR[0].ToString();
                    }
                    else if ( pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_VSlopeR[0] < 0 )
                    {
                        PrintContents = "CSR"+pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_VSlopeR[0].ToString();
                    }
                    // == 0 のときは印刷無し
                }
                return true;
            }
            else if(specialWord == "CSB")
            {
                // CSB follows CSR step by step but reads m_VSlopeB, so -4 gives CSB-4 and 5 gives
                // CSB+5.
                PrintContents = null;
                // メディアタイプ - (非フィルムタイプ) 印刷無し
                if(   (0 < pieceXml.m_VInput_Media_Type.Count)
                   && (0 < pieceXml.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count)
                   && (pieceXml.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute[0] != (uint)GMediaFilmAttribute.GMEDIA_FILM_N)
                   && (pieceXml.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute[0] != (uint)GMediaFilmAttribute.GMEDIA_FILM_P)
                   )
                {
                    return true;
                }
                //★C方式の場合は 3：ランダムファイル作成モード以外はプリントしない
                if (printChSettings.m_FPrinttype == (uint)NPrinttype.TCompleteC) {
                    if (printChSettings.m_FEditModeNo != (uint)NEditMode.FileEdit) {
                        return true;
                    }
                    //証明写真プリントの場合は CVP有りの場合のみプリントする
                    if (pFrameInfo.m_VGui_Info[0].m_VEditCVPSw.Count > 0 && pFrameInfo.m_VGui_Info[0].m_VEditCVPSw[0] != 1)
                    {
                        return true;
                    }
                }
                // Gradation ｺﾝﾄﾗｽﾄ補正 プリント  Real 方式未対応
                if (  0 < pFrameInfo.m_VGui_Info.Count
                   && 0 < pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_VSlopeB.Count)
                {
                    if ( pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_VSlopeB[0] > 0 )
                    {
                        PrintContents = "CSB+"+pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_VSlopeB[0].ToString();
                    }
                    else if ( pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_VSlopeB[0] < 0 )
                    {
                        PrintContents = "CSB"+pFrameInfo.m_VGui_Info[0].m_VDsa_Info[iPrintSize].m_VSlopeB[0].ToString();
                    }
                    // == 0 のときは印刷無し
                }
                return true;
            }
            // A word that matches no code reaches this point and fails with an empty string.
            PrintContents = string.Empty;
            return false;
        }
    }
}
