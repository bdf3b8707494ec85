/*
 * Builds the final output image for one print request. The two constructors take in the print,
 * paper, printer, profile and channel settings, and resolve a CMS data file path. The index-print
 * constructor also works out a DPI ratio and spill-over margins for the matching paper type.
 * ExecCompositeImage then dispatches by print kind and template kind to ring, frame, album,
 * package or index composition. It deletes the CMS data file once a dispatched composition
 * returns. For frame prints, CompositeFrame first prepares the template through
 * CreateTemplateForPrint, which may rebuild it in temp files and apply CMS, then corrects the main
 * image and composites it. Methods share state through fields such as template, numImage,
 * CmsFilePath and strSpilOver, and they change printInfo in place (paper height, template paths).
 */
namespace ZENROTIX.OutImageCreate
{
    using ZENROTIX.Controller.Common;
    using ZENROTIX.Controller.Common.TalmevexException;
    using ZENROTIX.Controller.Common.XMLACC;
    using ZENROTIX.WIN32API;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    public partial class CompositeImage
    {
        /// <summary>
        /// Native routine in EditFrame.dll that takes a string file name, a pointer to bitmap data,
        /// and output and input X/Y sizes; its int result comes straight from the native code.
        /// </summary>
        [DllImport("EditFrame.dll")]
        private static extern int AddStringData(string stStringFileName, nint pBitmapData, int nOutXSize, int nOutYSize, int nInXSize, int nInYSize);
        private ArrayList arrayStrInfo = new ArrayList();
        private const int m_ciROOL = 0;
        private string CmsFilePath = string.Empty;
        /// <summary>
        /// Margins in pixels. GetSpilOverStruct writes them when it finds an allocation band, and
        /// the label-index branch of the index constructor clears them when no band matches.
        /// </summary>
        private SpilOver strSpilOver = new SpilOver();
        private string LogoFilePath = string.Empty;
        private string TmpLogoFilePath = string.Empty;
        public PrintNum prnNum;
        private bool PrintNumFlg = true;
        public TitleStr titleStr;
        public IndexDate indexDate;
        public Print_Info printInfo;
        public SaveImage_Info SaveImgInfo;
        public M_CREATEIMAGE_INFO mCreateImg;
        /// <summary>
        /// First template info of the first created image. It stays null when the frame constructor
        /// finds no created image or no template info, and ExecCompositeImage then throws.
        /// </summary>
        private Templete_Info template;
        /// <summary>
        /// Number of images nested under the first created image entry. When it is zero,
        /// ExecCompositeImage throws before any composition starts.
        /// </summary>
        public int numImage;
        public T_CPIndexPieceInfo CPIdxPieceInfo;
        /// <summary>
        /// Ratio of paper DPI to the DPI read from the index settings file, set only by the
        /// index-print constructor; for example 300 / 150 = 2.0.
        /// </summary>
        private float fDpiComp;
        protected int OrgID;
        private CONFIGXML configInf;
        private Piece_Info pieceInf;
        private Index_Settings indexSetting;
        private Index_Settings_240 indexSetting240;
        private List<Created_Image> imageInfo;
        private FrontPrintCreate FPCreate;
        protected LabelIndexFileInfo strLblIdxFileInfo;
        private Printers_Info PrinterInfo;
        public Paper_Info PaperInf;
        public string Order_ID;
        /// <summary>
        /// Records the temporary template copies that CreateTemplateForPrint makes, so the caller
        /// knows which files are scratch copies.
        /// </summary>
        private List<string> m_TmpFile4Del = new List<string>();
        private T_CompOutInfo m_CompOutInf = new T_CompOutInfo();
        /// <summary>
        /// Image-processing mode from EZSM order data. The frame constructor sets it to 0 outside
        /// EZSM mode or when the lookup fails; CreateTemplateForPrint passes it on when it
        /// re-resolves the CMS path.
        /// </summary>
        private uint EzsmImgProcMode;
        private CmsData cms;
        public PRINTERPROFILEINFOXML PrinterProfInfo;
        private PrintCH_Settings printCH;
        private APSFilm_Mag_Info apsMagInfo;
        public string SaveCompositeImage;
        private List<string> TmpBarImgPathList;
        private TakePictureDate strPictureDate;

        /// <summary>
        /// Set only by the index-print constructor, together with IndexPrintNum and
        /// TotalCreateImage.
        /// </summary>
        private int TotalPrintNum;

        private int IndexPrintNum;

        private List<Created_Image> TotalCreateImage;

        /// <summary>
        /// Read from CmsData after the CMS path has been resolved, so it reflects the profile in
        /// use.
        /// </summary>
        private bool IsIcmAlgo;
        //==========================================================================
        public CompositeImage(Print_Info prnInf, Paper_Info paperInf, CONFIGXML strConfig,
                                Piece_Info pcInf, Printers_Info printerInf, PRINTERPROFILEINFOXML PProfile,
                                PrintCH_Settings pchSetting, string order_ID, string pSaveCompositeImage)
        {
            // Frame-print constructor. It stores the inputs, takes template and image info from
            // the first created image when one exists, resolves the CMS path and finds the EZSM
            // processing mode.
            this.printInfo = prnInf;
            this.PaperInf = paperInf;
            this.pieceInf = pcInf;
            this.PrinterInfo = printerInf;
            this.configInf = strConfig;
            this.strLblIdxFileInfo = new LabelIndexFileInfo();
            this.strLblIdxFileInfo.bIsLblIndex = false;

            // Guards both lists. With no created images, template and imageInfo stay unset and
            // numImage stays 0, which ExecCompositeImage later rejects.
            if (0 < this.printInfo.m_VCreated_Image.Count)
            {
                if (0 < this.printInfo.m_VCreated_Image[0].m_VTemplete_Info.Count)
                {
                    this.template = this.printInfo.m_VCreated_Image[0].m_VTemplete_Info[0];  //テンプレートが一種類に対応
                }
                this.numImage = this.printInfo.m_VCreated_Image[0].m_VCreated_Image.Count;
                if (0 != this.numImage)
                {
                    this.imageInfo = this.printInfo.m_VCreated_Image[0].m_VCreated_Image;     // フレームプリント　テンプレートが一種類に対応
                }
            }

            // Frame info of this print, passed to the CMS path lookup together with the channel
            // settings.
            ZENROTIX.Controller.Common.XMLACC.Frame_Info frame_Info = Collect.GetFrameInfo(printInfo);

            this.FPCreate = new FrontPrintCreate(printInfo, paperInf, pieceInf, strConfig, this.PrinterInfo);
            this.PrinterProfInfo = PProfile;
            this.cms = new CmsData(PProfile);
            this.CmsFilePath = this.cms.GetPrintCmsDataPath(this.PrinterInfo, paperInf, 1, pchSetting, frame_Info);
            IsIcmAlgo = this.cms.IsIcmAlgo();


            this.printCH = pchSetting;
            this.Order_ID = order_ID;
            // ImgProcMode stays 0 unless EZSM mode is active and the order data lookup succeeds. A
            // failed lookup resets it to 0 so a partly written value is never kept.
            uint ImgProcMode = 0;
            if (ZENROTIX.Controller.Common.RunningMode.IsEZSMMode() == true)
            {
                ePrintStyle print_Style = 0;
                // Print kind 1 is the same kind ExecCompositeImage sends to RingPrint. Here it
                // maps to the TESTPRINT style; every other kind keeps the zero style value.
                if (prnInf.m_FPrint_Kind == 1)
                {
                    print_Style = ZENROTIX.Controller.Common.ePrintStyle.TESTPRINT;
                }
                ZENROTIX.Controller.Common.XMLACC.Frame_Info cf = Collect.GetFrameInfo(prnInf);
                bool f = ZENROTIX.Controller.Common.COrderEZSMDataAcc.GetDoImgProcOnEZSM_OnOrderEZSMData(ref ImgProcMode, this.Order_ID, print_Style, pieceInf.m_FPiece_ID, cf.m_FFrame_No);
                if (f == false)
                {
                    ImgProcMode = 0;
                }
            }
            this.EzsmImgProcMode = ImgProcMode;

            // Compared later with the exact string "true" to decide whether a copy of the
            // composite template is saved.
            this.SaveCompositeImage = pSaveCompositeImage;
        }
        //==========================================================================
        public CompositeImage(Print_Info prnInf, Paper_Info paperInf, CONFIGXML strConfig, Piece_Info pcInf,
            PrintNum prntNum, TitleStr str, IndexDate date, LabelIndexFileInfo lblFileInfo, Printers_Info printerInf,
            PRINTERPROFILEINFOXML PProfile, PrintCH_Settings printCHxml, string stLogoFilePath,
            APSFilm_Mag_Info apsInfo, int totalPrnNum, int printNum, List<Created_Image> totalCreateImage,
            T_CPIndexPieceInfo CPIndexPieceInfo, string OrderID)
            
        {
            // Index-print constructor. It stores the inputs, finds the index settings section and
            // file, computes fDpiComp, resolves CMS (with the EZSM override), then searches the
            // channel paper types to fill the spill-over margins.
            this.printInfo = prnInf;
            this.PaperInf = paperInf;
            this.pieceInf = pcInf;
            this.PrinterInfo = printerInf;
            this.printCH = printCHxml;
            this.apsMagInfo = apsInfo;

            this.TotalPrintNum = totalPrnNum;
            this.IndexPrintNum = printNum;
            this.TotalCreateImage = totalCreateImage;

            this.prnNum = prntNum;
            this.prnNum = new PrintNum();
            this.strPictureDate = new TakePictureDate();
            this.titleStr = str;
            this.indexDate = date;

            this.configInf = strConfig;
            // Both the standard and the 240 index settings are read from the operator selections
            // of the system data settings.
            this.indexSetting = this.configInf.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_FIndex_Settings;
            this.indexSetting240 = this.configInf.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_FIndex_Settings_240;

            // This constructor reads m_VCreated_Image[0] without the count check the frame
            // constructor makes, so it needs at least one created image.
            if (0 < this.printInfo.m_VCreated_Image[0].m_VTemplete_Info.Count)
            {
                this.template = this.printInfo.m_VCreated_Image[0].m_VTemplete_Info[0];  //テンプレートが一種類に対応
            }

            this.strLblIdxFileInfo = new LabelIndexFileInfo();
            this.strLblIdxFileInfo.bIsLblIndex = false;

            // A non-label index takes its ID from the first template ID, so template must have
            // been set just above. Contact indexes also get their CP piece info filled in by
            // reference through SetCPIndexInfo.
            if (false == lblFileInfo.bIsLblIndex)
            {
                this.OrgID = this.template.m_VTempleteID[0];
                if (ZENROTIX.OutImageCreate.IndexPrint.IsContactIndex(this.OrgID))
                {
                    this.CPIdxPieceInfo = CPIndexPieceInfo;
                    ZENROTIX.OutImageCreate.IndexPrint.SetCPIndexInfo(this.OrgID, ref this.CPIdxPieceInfo);
                }
            }
            else
            {
                // A label index keeps the caller's label file info, whose file path and section
                // name pick the settings source below.
                this.strLblIdxFileInfo = lblFileInfo;
            }


            // The logo path stays an empty string when the caller passes null.
            if (null != stLogoFilePath)
            {
                this.LogoFilePath = string.Copy(stLogoFilePath);
            }


            if (0 < this.printInfo.m_VCreated_Image.Count)
            {
                this.numImage = this.printInfo.m_VCreated_Image[0].m_VCreated_Image.Count;
            }
            if (0 != this.numImage)
            {
                this.imageInfo = this.printInfo.m_VCreated_Image[0].m_VCreated_Image;     // フレームプリント　テンプレートが一種類に対応
            }


            // The DPI item name is fixed. The section and file depend on the index type: the ID
            // prefix plus OrgID in the custom or fixed index file, or the label file's own
            // section.
            String sec = null;
            String key = null;
            String ITEM = CCommonCtrlConfig.contConfig.idxKey.IDX_DPI;
            String file = null;

            if (false == this.strLblIdxFileInfo.bIsLblIndex)
            {
                sec = String.Copy(CCommonCtrlConfig.contConfig.idxKey.IDX_SECTION_PREFIX);
                // For example, OrgID 12 gives the configured prefix followed by "12".
                key = sec + this.OrgID.ToString();
                if (ZENROTIX.OutImageCreate.IndexPrint.IsCustom(this.OrgID))
                {
                    file = CCommonCtrlConfig.contConfig.PathReference.CustomIDX;
                }
                else
                {
                    file = CCommonCtrlConfig.contConfig.PathReference.FixIDX;
                }
            }
            else
            {
                file = this.strLblIdxFileInfo.stLblFilePath;
                key = this.strLblIdxFileInfo.stLblSecName;
            }

            // Resolves a relative path against the process's current directory before the file is
            // read and logged.
            file = Path.GetFullPath(file);

            CCommonLog.outimageCreateLog.LogToMemory(3, String.Format("セクション名 : {0}", key));
            CCommonLog.outimageCreateLog.LogToMemory(3, String.Format("ファイル名 : {0}", file));
            // The paper's first set resolution is divided by 10; for example a value of 3000 gives
            // 300.0 DPI. The same value is used later as the output DPI for margin conversion.
            float PAPERDPI = paperInf.m_VSetResolusion[0] / 10.0f;
            // 0 is the default argument passed to the profile read for this section and item.
            float MENTEDPI = CTalmevexWin32API.PreGetPrivateProfileInt(key, ITEM, 0, file);
            this.fDpiComp = (PAPERDPI / MENTEDPI);

            this.PrinterProfInfo = PProfile;
            this.cms = new CmsData(PProfile);
            // Unlike the frame constructor, this passes null for the channel settings and the
            // frame info when it resolves the CMS path.
            this.CmsFilePath = this.cms.GetPrintCmsDataPath(this.PrinterInfo, paperInf, 1, null, null);


            // In EZSM mode the style is LABELINDEX_PRINT or INDEX_PRINT. A successful lookup lets
            // GetCmsPathForEZKidsMode replace CmsFilePath, where an empty result means no CMS is
            // applied; a failed lookup keeps the earlier path and only logs.
            if (ZENROTIX.Controller.Common.RunningMode.IsEZSMMode() == true)
            {
                ZENROTIX.Controller.Common.ePrintStyle print_Style;
                if (strLblIdxFileInfo.bIsLblIndex == true)
                {
                    print_Style = ZENROTIX.Controller.Common.ePrintStyle.LABELINDEX_PRINT;
                }
                else
                {
                    print_Style = ZENROTIX.Controller.Common.ePrintStyle.INDEX_PRINT;
                }
                uint ImgProcMode = 0;
                ZENROTIX.Controller.Common.XMLACC.Frame_Info cf = Collect.GetFrameInfo(prnInf);
                bool f = ZENROTIX.Controller.Common.COrderEZSMDataAcc.GetDoImgProcOnEZSM_OnOrderEZSMData(ref ImgProcMode, OrderID, print_Style, pieceInf.m_FPiece_ID, cf.m_FFrame_No);
                if (f == true)
                {
                    this.cms.GetCmsPathForEZKidsMode(ImgProcMode, this.PrinterInfo, this.PaperInf, ref CmsFilePath);
                    if (string.Empty == this.CmsFilePath)
                    {
                        CCommonLog.outimageCreateLog.LogToMemory(2, string.Format("[EZC KIDS]  ExecCorrectIndex CMS は適用しない"));
                    }
                    else
                    {
                        CCommonLog.outimageCreateLog.LogToMemory(2, string.Format("[EZC KIDS]  ExecCorrectIndex CMS を適用する FrameNo : {0}, CmaPath : {1}", cf.m_FFrame_No, this.CmsFilePath));
                    }
                }
                else
                {
                    CCommonLog.outimageCreateLog.LogToMemory(3, "EZSMでの画像処理動作パターン取得失敗");
                }
            }
            // Read after any EZSM override so that it matches the final CMS path.
            this.IsIcmAlgo = this.cms.IsIcmAlgo();

            // Looks for a paper type whose number equals the configured index paper: 240 film,
            // other film (135), media, or label output. The constructor returns on the first match
            // whose margins resolve. A match whose lookup fails lets the loop go on to later paper
            // types.
            for (int i = 0; i < this.printCH.m_FPaper_Setting.m_VPaper_Type.Count; i++)
            {
                if (false == lblFileInfo.bIsLblIndex)
                {
                    // A film piece with no scanning info finds no match for any paper type, so the
                    // margins stay as initialised.
                    if (IsFilm(pieceInf))
                    {
                        if (0 < this.pieceInf.m_VScanning_Info.Count)
                        {
                            // Only the 240 cartridge code picks the 240 index paper. Every other
                            // film code, full panorama included, falls to the 135 branch.
                            FilmeType type = CheckFilmCode.FilmCodeAnalysis(pieceInf.m_VScanning_Info[0].m_FFilm_Code);
                            switch (type)
                            {
                                case FilmeType.IS_240CARTRIDGE:
                                    //240インデックスPixel計算
                                    if (this.printCH.m_FIndex_Print_Setting.m_FIndex_240.m_FPaper_Type_No == this.printCH.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No)
                                    {
                                        if (true == GetSpilOverStruct(this.printCH.m_FPaper_Setting.m_VPaper_Type[i], PAPERDPI))
                                        {
                                            CCommonLog.outimageCreateLog.LogToMemory(3, String.Format("240インデックス"));
                                            return;
                                        }
                                    }
                                    break;
                                default:
                                    //135インデックス計算

                                    if (this.printCH.m_FIndex_Print_Setting.m_FIndex_135.m_FPaper_Type_No == this.printCH.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No)
                                    {
                                        if (true == GetSpilOverStruct(this.printCH.m_FPaper_Setting.m_VPaper_Type[i], PAPERDPI))
                                        {
                                            CCommonLog.outimageCreateLog.LogToMemory(3, String.Format("135インデックス"));
                                            return;
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                    else
                    {
                        //室内プリント
                        if (this.printCH.m_FIndex_Print_Setting.m_FIndex_Media.m_FPaper_Type_No == this.printCH.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No)
                        {
                            if (true == GetSpilOverStruct(this.printCH.m_FPaper_Setting.m_VPaper_Type[i], PAPERDPI))
                            {
                                CCommonLog.outimageCreateLog.LogToMemory(3, String.Format("メディアインデックス"));
                                return;
                            }
                        }
                    }
                }
                else
                {
                    // The label-index branch first recomputes the paper height from the label
                    // file, because GetSpilOverStruct picks its allocation band by that height. It
                    // returns on the first matching paper type in both cases, with margins cleared
                    // when no band fits.
                    if (this.printCH.m_FOutput_Media_Setting.m_FPaper_Type_No == this.printCH.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No)
                    {
                        //ラベルインデックスプリント
                        printInfo.m_FPaper_Size_H = (uint)ZENROTIX.OutImageCreate.IndexPrint.GetIndexPrintLength(this.strLblIdxFileInfo.stLblSecName.ToUpper(), this.strLblIdxFileInfo.stLblFilePath, (int)printerInf.m_VPaper_Info[0].m_VResol_Info[0].m_FLengthMin, (int)printInfo.m_FPaper_Size_W);

                        if (true == GetSpilOverStruct(this.printCH.m_FPaper_Setting.m_VPaper_Type[i], PAPERDPI))
                        {
                            CCommonLog.outimageCreateLog.LogToMemory(3, String.Format("ラベルインデックス"));
                            return;
                        }
                        this.strSpilOver.spilTop = 0;
                        this.strSpilOver.spilBottom = 0;
                        this.strSpilOver.spilRight = 0;
                        this.strSpilOver.spilLeft = 0;
                        return;
                    }
                }
            } // end for( int i=0; i<this.printCH.m_FPaper_Setting.m_VPaper_Type.Count; i++ )
        }
        //==========================================================================
        public bool IsFilm(Piece_Info pieceInfo)
        {
            // Only the first input media type is checked. Film means it has at least one film
            // attribute, and an empty media list counts as not film.
            if (0 == pieceInfo.m_VInput_Media_Type.Count ||
                0 == pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        //==========================================================================
        public bool GetSpilOverStruct(Paper_Type paperType, float outputDPI)
        {
            // Finds the printer paper for this paper type and its resolution entry, then picks the
            // allocation band for the paper height. It returns true when a band matched. On false,
            // strSpilOver is left unchanged.
            int spilLeft = 0;
            int spilTop = 0;
            int spilRight = 0;
            int spilBottom = 0;
            Paper_Info paperInfo = this.GetPaperInfo(paperType);
            if (null != paperInfo)
            {
                // Needs the paper to have a resolution entry equal to its first set resolution,
                // because the result is used without a null check.
                Resol_Info resolInfo = this.GetResolInfo(paperInfo);
                // Changes printInfo: a height below the minimum length is raised to it. For
                // example, height 80 with minimum 89 becomes 89 before the bands are tested.
                if (printInfo.m_FPaper_Size_H < resolInfo.m_FLengthMin)
                {
                    printInfo.m_FPaper_Size_H = (uint)resolInfo.m_FLengthMin;
                }
                // Bands are tested in list order with inclusive bounds, and the first one wins.
                // With bands [89,127] and [128,254], a height of 128 selects the second.
                for (int i = 0; i < resolInfo.m_VAllocation_Info.Count; i++)
                {
                    if (resolInfo.m_VAllocation_Info[i].m_FLengthMin <= printInfo.m_FPaper_Size_H &&
                        printInfo.m_FPaper_Size_H <= resolInfo.m_VAllocation_Info[i].m_FLengthMax)
                    {
                        spilLeft = resolInfo.m_VAllocation_Info[i].m_FLeft;
                        spilTop = resolInfo.m_VAllocation_Info[i].m_FTop;
                        spilRight = resolInfo.m_VAllocation_Info[i].m_FRight;
                        spilBottom = resolInfo.m_VAllocation_Info[i].m_FBottom;
                        // Margins are all or nothing: if any side is zero or negative, all four
                        // become 0. For example, 2,2,2,0 gives 0,0,0,0. Otherwise each side is
                        // converted with ConverPixfromMm at outputDPI.
                        if (0 < spilTop && 0 < spilBottom && 0 < spilRight && 0 < spilLeft)
                        {
                            strSpilOver.spilLeft = Collect.ConverPixfromMm(spilLeft, outputDPI);
                            strSpilOver.spilTop = Collect.ConverPixfromMm(spilTop, outputDPI);
                            strSpilOver.spilRight = Collect.ConverPixfromMm(spilRight, outputDPI);
                            strSpilOver.spilBottom = Collect.ConverPixfromMm(spilBottom, outputDPI);
                        }
                        else
                        {
                            strSpilOver.spilLeft = 0;
                            strSpilOver.spilTop = 0;
                            strSpilOver.spilRight = 0;
                            strSpilOver.spilBottom = 0;
                        }
                        return true;
                    }
                }
            }
            return false;
        }
        //==========================================================================
        public Paper_Info GetPaperInfo(Paper_Type paperType)
        {
            // Matches on the paper type's first name, then width, then the first surface value
            // compared with m_FMensitu cast to int. A surface mismatch moves on to the next paper.
            for (int i = 0; i < this.PrinterInfo.m_VPaper_Info.Count; i++)
            {
                if (this.PrinterInfo.m_VPaper_Info[i].m_FPaperName == paperType.m_VPaperName[0])
                {
                    if (this.PrinterInfo.m_VPaper_Info[i].m_FWide == paperType.m_FHaba)
                    {
                        if (0 < this.PrinterInfo.m_VPaper_Info[i].m_VSurface.Count)
                        {
                            if (this.PrinterInfo.m_VPaper_Info[i].m_VSurface[0] == (int)paperType.m_FMensitu)
                            {
                                return this.PrinterInfo.m_VPaper_Info[i];
                            }
                        }
                        else
                        {
                            // A printer paper with no surface entries matches on name and width
                            // alone, and the log records this.
                            CCommonLog.outimageCreateLog.LogToMemory(3, String.Format("Surface.Count == 0"));
                            return this.PrinterInfo.m_VPaper_Info[i];
                        }
                    }
                }
            }
            // Null makes GetSpilOverStruct return false without touching the margins.
            return null;
        }
        //==========================================================================
        public Resol_Info GetResolInfo(Paper_Info paperInfo)
        {
            // Returns the first resolution entry equal to the paper's first set resolution, or
            // null; m_VSetResolusion must not be empty.
            for (int i = 0; i < paperInfo.m_VResol_Info.Count; i++)
            {
                if (paperInfo.m_VSetResolusion[0] == paperInfo.m_VResol_Info[i].m_FResolusion)
                {
                    return paperInfo.m_VResol_Info[i];
                }
            }
            return null;
        }
        //==========================================================================
        public bool IsFullPanorama(Piece_Info pieceInfo)
        {
            // Film status is tested on the argument, but the film code is read from the stored
            // pieceInf. True only for the two full-panorama film types.
            if (IsFilm(pieceInfo))
            {
                if (0 < this.pieceInf.m_VScanning_Info.Count)
                {
                    FilmeType type = CheckFilmCode.FilmCodeAnalysis(pieceInf.m_VScanning_Info[0].m_FFilm_Code);
                    switch (type)
                    {
                        case FilmeType.IS_FULLPANORAMA_COM:
                        case FilmeType.IS_FULLPANORAMA_REJ:
                            return true;
                        default:
                            break;
                    }
                }
            }
            return false;
        }
        /**
        * @brief    ContAssmInfoの情報から、プリント画像を作成する
        * @param    ContAssmClass.ContAssmInfo asinf    ContAssembleクラス.ContAssmInfo
        * @return   true：正常　false：不正常　asinf.strOutFile:出力画像名（フルパス）
        **/
        public bool ExecCompositeImage(string strOrderID)
        {
            // Print kind 1 goes to RingPrint ahead of the template checks. All other kinds need a
            // template, at least one image and a template kind. A check failure throws a tagged
            // exception before the CMS file is deleted.
            bool bRet = false;

            //==================================================
            // Ring Printの場合
            //==================================================
            if (printInfo.m_FPrint_Kind == 1)
            {
                bRet = this.RingPrint();

                // Del CMS File.
                CmsData.DelCmsDataFile(this.PrinterInfo, CmsFilePath);

                return bRet;
            }

            //==================================================
            // コンテクストが無い、または読み込み失敗の場合
            // 登録されていない場合(テンプレートの項目 m_VTemplete_Kind)
            //==================================================
            if (null == this.template)
            {
                // Also reached when the frame constructor found no template info for the first
                // created image.
                throw new talmevexCreateImageException("ExecCompositeImage()_1");
            }

            if (0 == this.numImage)
            {
                throw new talmevexCreateImageException("ExecCompositeImage()_2");
            }

            if (0 == template.m_VTemplete_Kind.Count)
            {
                throw new talmevexCreateImageException("ExecCompositeImage()_3");
            }

            // OUT画像作成
            File.Delete(this.printInfo.m_VCreated_Image[0].m_FCreated_Image_Path);
            // b_Pn_Found records whether the template kind was one of the four handled values.
            // Only after the CMS file has been deleted does an unknown kind throw the _4
            // exception.
            bool b = false;
            bool b_Pn_Found = false;

            switch (this.template.m_VTemplete_Kind[0])
            {
                // Kind 1 frame composition uses the stored Order_ID. Kinds 2 to 4 get the order ID
                // passed to this method.
                case 1:
                    b = CompositeFrame();

                    b_Pn_Found = true;
                    break;
                case 2:
                    b = this.AlbumPrint(strOrderID);

                    b_Pn_Found = true;
                    break;
                case 3:
                    b = this.PackagePrint(strOrderID);

                    b_Pn_Found = true;
                    break;
                case 4:
                    b = this.IndexPrint(strOrderID);

                    b_Pn_Found = true;
                    break;
            }

            CmsData.DelCmsDataFile(this.PrinterInfo, CmsFilePath);

            if (b_Pn_Found == true)
                return b;
            else
                throw new talmevexCreateImageException("ExecCompositeImage()_4");
        }
        //==========================================================================
        // 画像処理(CmsData.DoCmsIf用)後のテンプレートの存在確認
        //==========================================================================
        private bool CreateTemplateForPrint(ref E_COMPERR ErrReason)
        {
            // Preset so that every early false return reports a frame-creation failure. Only text
            // composition overrides it with ERR_STR_COMP, and only the final success path sets
            // ERR_SUCCESS.
            ErrReason = E_COMPERR.ERR_FRAME_CREATE;
            // Foldernameが設定されていない、
            // または、CreatedImagePathが設定されていない場合は、作り直し.
            bool CreateTemp = false;

            // The template is rebuilt when it is not marked as created or has no created path.
            // Otherwise the existing bitmap's size decides.
            if (0 == template.m_VTemplete_IsCreated.Count ||
                0 == template.m_VTemplete_IsCreated[0])
            {
                CreateTemp = true;
            }
            else if (0 == template.m_VTemplete_Created_Path.Count ||
                null == template.m_VTemplete_Created_Path[0])
            {
                CreateTemp = true;
            }
            else
            {
                // 雛型画像が存在する場合でも、
                // 雛型情報のExtractionから取得した「画質補正後雛型画像」と
                // フレームの情報の「切り出し状態」は、対応していないので、横幅のチェックのみ行う。
                //
                OutImageCreate.BitmapInfoStruct strBitmapImg;

                // An unreadable existing template returns false with ERR_FRAME_CREATE, without
                // trying to rebuild it.
                if (false == OutImageCreate.GetBitmapImgSize(template.m_VTemplete_Created_Path[0], out strBitmapImg))
                {
                    CCommonLog.outimageCreateLog.LogToMemory(0, "CreateTemplateForPrint()  GetBitmapImgSize() Return value : false");
                    return false;
                }

                // The virtual width is used instead of the paper width when one exists. For
                // example, paper 1200 wide with virtual 1250 and height 1800 reuses only a 1250 x
                // 1800 bitmap.
                int IsWidth = (int)printInfo.m_FPaper_Size_W;
                if (printInfo.m_VVirtual_Paper_Size_W.Count > 0)
                {
                    IsWidth = (int)printInfo.m_VVirtual_Paper_Size_W[0];
                }

                if (strBitmapImg.bmpHeight == printInfo.m_FPaper_Size_H
                    && strBitmapImg.bmpWidth == IsWidth)
                {
                    CreateTemp = false;
                }
                else
                {
                    CreateTemp = true;
                }
            }

            if (true == CreateTemp)
            {
                string bkToFile = string.Empty;
                string tmpFile = string.Empty;

                // When CMS applies, the template is built into a fresh random temp file and the
                // original created path is kept in bkToFile. The loop draws names until one is
                // free.
                if (CmsFilePath != string.Empty)
                {
                    do
                    {
                        // The temp folder is the Tmp folder beside the parent of the startup
                        // directory.
                        tmpFile = Path.GetFullPath(Application.StartupPath + @"\..\Tmp\" + Path.GetRandomFileName() + ".bmp");
                    } while (File.Exists(tmpFile));

                    bkToFile = printInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Created_Path[0];
                    printInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Created_Path[0] = tmpFile;
                }

                ZENROTIX.Controller.Common.XMLACC.ICCS iccs = new ZENROTIX.Controller.Common.XMLACC.ICCS();
                string Tmp_INFILE;
                do
                {
                    Tmp_INFILE = System.IO.Path.GetFullPath(System.Windows.Forms.Application.StartupPath + @"\..\Tmp\" + Path.GetRandomFileName() + ".BMP");

                } while (System.IO.File.Exists(Tmp_INFILE));


                // The source template is copied to a temp file, and the print info is pointed at
                // the copy for good. Later steps work on the copy, which is added to
                // m_TmpFile4Del.
                System.IO.File.Copy(this.printInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_File_Path[0], Tmp_INFILE);
                this.printInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_File_Path[0] = Tmp_INFILE;
                m_TmpFile4Del.Add(Tmp_INFILE);


                // With an inset-strings file, building takes three passes: scale only, text
                // composition into the ICCS result, then rotation and trimming. Without one, a
                // single call does all three, as the log messages describe.
                if (1 <= this.template.m_VInsetStrings_Info_File.Count)
                {
                    if (false == Collect.CreateTemplateImage(this.printInfo, this.PaperInf, true, false, out iccs))
                    {
                        CCommonLog.outimageCreateLog.LogToMemory(3, "失敗：テンプレート画像の拡大と縮小");
                        return false;
                    }

                    //雛形文字入れ
                    if (!this.CharacterComposition(iccs, this.template.m_VInsetStrings_Info_File[0], bkToFile))
                    {
                        ErrReason = E_COMPERR.ERR_STR_COMP;
                        CCommonLog.outimageCreateLog.LogToMemory(3, "失敗：文字入れ任意角回転");
                        return false;
                    }

                    if (!Collect.CreateTemplateImage(this.printInfo, this.PaperInf, false, true, out iccs))
                    {
                        CCommonLog.outimageCreateLog.LogToMemory(3, "失敗：テンプレート画像回転、トリミング");
                        return false;
                    }

                }
                else
                {
                    if (!Collect.CreateTemplateImage(this.printInfo, this.PaperInf, false, false, out iccs))
                    {
                        CCommonLog.outimageCreateLog.LogToMemory(3, "失敗：テンプレート拡大と縮小、画像回転、トリミング");
                        return false;
                    }
                }

                // The created path is restored to bkToFile before CMS runs. The built temp
                // template is copied there only if no file exists at that path yet.
                if (CmsFilePath != string.Empty)
                {
                    // 作成したテンプレートをバックアップしておき、
                    if (!System.IO.File.Exists(bkToFile))
                    {
                        System.IO.File.Copy(printInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Created_Path[0], bkToFile);
                    }
                    // CMS画像処理コール時のパスを作成したテンプレートにする。
                    printInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Created_Path[0] = bkToFile;


                    // The EZSM mode can replace CmsFilePath here even after the temp-file route
                    // was chosen. DoCmsIf then runs with whatever path results, even an empty one.
                    if (ZENROTIX.Controller.Common.RunningMode.IsEZSMMode() == true)
                    {
                        this.cms.GetCmsPathForEZKidsMode(this.EzsmImgProcMode, this.PrinterInfo, this.PaperInf, ref CmsFilePath);
                        if (string.Empty == this.CmsFilePath)
                        {
                            CCommonLog.outimageCreateLog.LogToMemory(2, string.Format("[EZC KIDS]  CreateTemplateForPrint CMS は適用しない"));
                        }
                        else
                        {
                            CCommonLog.outimageCreateLog.LogToMemory(2, string.Format("[EZC KIDS]  CreateTemplateForPrint CMS を適用する CmaPath : {0}", this.CmsFilePath));
                        }
                    }

                    // Writes "CompositeImage_" plus the file name into bkToFile's folder and
                    // overwrites any earlier copy; for example t.bmp becomes CompositeImage_t.bmp.
                    if (this.SaveCompositeImage == "true")
                    {
                        string saveFolder = Path.GetDirectoryName(printInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Created_Path[0]);
                        string saveFile = "CompositeImage_" + Path.GetFileName(printInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Created_Path[0]);
                        saveFolder = Path.Combine(saveFolder, saveFile);
                        File.Copy(tmpFile, saveFolder, true);
                    }

                    // 室内プリントは、CMS適用時背景印刷を行わないので、ここだけで、CMS処理を適用する。
                    bool b = Collect.DoCmsIf(tmpFile, printInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Created_Path[0], this.CmsFilePath, 4);
                    // The temp template is deleted whether or not DoCmsIf succeeded, and the
                    // result is checked only afterwards.
                    if (System.IO.File.Exists(tmpFile))
                    {
                        System.IO.File.Delete(tmpFile);
                    }
                    if (false == b)
                    {
                        return false;
                    }
                }
            }
            ErrReason = E_COMPERR.ERR_SUCCESS;
            return true;
        }
        //==========================================================================
        public string MakeCMSFile(string stCmsPath, string stFntInfPath)
        {
            return null;
        }
        //==========================================================================
        //
        //==========================================================================
        private bool CompositeFrame()
        {
            // Order matters: the template must exist before the main image is corrected, and both
            // must be ready before Composite runs. Each failure throws, so the method only ever
            // returns true.
            CompositeImage.E_COMPERR ErrReason = E_COMPERR.ERR_SUCCESS;
            // テンプレートを読み込む...画像処理無し
            if (false == this.CreateTemplateForPrint(ref ErrReason))
            {
                // A text composition failure throws talmevexImgCreateLittleErrException. Every
                // other template failure throws the general create-image exception.
                if (ErrReason == E_COMPERR.ERR_STR_COMP)
                {
                    throw new talmevexImgCreateLittleErrException();
                }
                else
                {
                    throw new talmevexCreateImageException("CompositeFrame()_1");
                }
            }

            // 本画像を読み込む...入力回転等を実行
            Collect.ExecCorrectImage_Arg fsBmp = new Collect.ExecCorrectImage_Arg();
            // The argument bundle carries the stored constructor state, including the stored
            // Order_ID and the save-composite flag.
            fsBmp.printInfo = this.printInfo;
            fsBmp.paperInfo = this.PaperInf;
            fsBmp.pieceInfo = this.pieceInf;
            fsBmp.printerInfo = this.PrinterInfo;
            fsBmp.configInfo = this.configInf;
            fsBmp.PProfile = this.PrinterProfInfo;
            fsBmp.pchSetting = this.printCH;
            fsBmp.Order_ID = this.Order_ID;
            fsBmp.SaveCompositeImage = this.SaveCompositeImage;

            if (false == Collect.ExecCorrectImage(fsBmp))
            {
                CCommonLog.outimageCreateLog.LogToMemory(3, "失敗：フレームプリント本画像の拡大と縮小、回転");
                throw new talmevexCreateImageException("CompositeFrame()_2");
            }

            

            bool bret;
            // Frame info is taken from the first created image itself, else from its first nested
            // created image. When neither has one, Composite receives null for both the piece and
            // the frame.
            if (0 < printInfo.m_VCreated_Image.Count &&   //Composite-Userコントロールで、
                0 < printInfo.m_VCreated_Image[0].m_VFrame_Info.Count)
            {
                //「分担合成」がチェックされない。
                bret = this.Composite(this.pieceInf, printInfo.m_VCreated_Image[0].m_VFrame_Info[0]);
            }
            else if (0 < printInfo.m_VCreated_Image.Count &&
                0 < ((Created_Image)printInfo.m_VCreated_Image[0]).m_VCreated_Image.Count &&
                0 < ((Created_Image)printInfo.m_VCreated_Image[0].m_VCreated_Image[0]).m_VFrame_Info.Count)
            {
                bret = this.Composite(this.pieceInf, ((Created_Image)printInfo.m_VCreated_Image[0].m_VCreated_Image[0]).m_VFrame_Info[0]);
            }

            else
            {
                bret = this.Composite(null, null);
            }
            if (false == bret)
            {
                CCommonLog.outimageCreateLog.LogToMemory(3, "失敗：フレームプリントの合成");
                throw new talmevexCreateImageException("CompositeFrame()_3");
            }

            // Success is logged only after composition has returned true.
            CCommonLog.outimageCreateLog.LogToMemory(3, "成功：フレームプリント");

            return true;
        }
    }
}
