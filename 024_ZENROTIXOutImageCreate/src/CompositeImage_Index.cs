using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.TALMEVEXImgIFCs;

namespace ZENROTIX.OutImageCreate
{
    /// <summary>
    /// 合成画像(インデックス・フレーム・アルバム・パッケージ・テスト焼き)のICS作成と合成
    /// </summary>
    public partial class CompositeImage
    {
        #region 型
        /// <summary>ラベルインデックスの設定ファイル情報</summary>
        public class LabelIndexFileInfo
        {
            public bool bIsLblIndex;
            public string stLblFilePath;
            public string stLblSecName;
            public List<string> stOrgFileName = new List<string>();
        }

        /// <summary>インデックスに印字するタイトル等の文字列</summary>
        public struct TitleStr
        {
            public uint OrderType;
            public string Order_No_Disp;
            public string referenceNo;
            public string selectTitle;
            public string strSrcHostName;
            public string userTitle;
        }

        /// <summary>インデックスの日付</summary>
        public struct IndexDate
        {
            public int indexYear;
            public int indexMonth;
            public int indexDay;
        }

        /// <summary>塗り足し量(画素)</summary>
        public struct SpilOver
        {
            public int spilTop;
            public int spilBottom;
            public int spilLeft;
            public int spilRight;
        }

        /// <summary>APSのプリントタイプ(C/H/P)毎のコマ数</summary>
        public struct PrintNum
        {
            public int numC;
            public int numH;
            public int numP;
        }

        /// <summary>撮影日(インデックスに印字する文字列)</summary>
        public struct TakePictureDate
        {
            public string strDate;
        }

        /// <summary>合成結果の情報</summary>
        public struct T_CompOutInfo
        {
            public Size ImgPixel;
        }

        /// <summary>合成失敗の理由</summary>
        public enum E_COMPERR
        {
            ERR_SUCCESS = 0,
            ERR_FRAME_CREATE,
            ERR_STR_COMP,
        }
        #endregion

        /// <summary>
        /// 合成結果(出力画像の画素サイズ)
        /// </summary>
        public T_CompOutInfo GetCompOutInfo()
        {
            return this.m_CompOutInf;
        }

        /// <summary>
        /// インデックス画像の合成
        /// 各コマのサムネイル(ExecCorrectIndexで作成済み)と枠・文字を1枚に合成する。
        /// </summary>
        /// <param name="transJpg">true: 作成画像パスの拡張子を.jpgにしてJPEGで出力</param>
        protected virtual bool Composite_Index(bool transJpg)
        {
            return CreateICSAndComposite(INDEX_ICS.BITMAP, transJpg);
        }

        /// <summary>
        /// 英字捺印(フロントプリント)付きの写真プリント
        /// </summary>
        public bool CompositeFrontPrint()
        {
            Collect.ExecCorrectImage_Arg arg = new Collect.ExecCorrectImage_Arg();
            arg.printInfo = this.printInfo;
            arg.paperInfo = this.PaperInf;
            arg.pieceInfo = this.pieceInf;
            arg.printerInfo = this.PrinterInfo;
            arg.configInfo = this.configInf;
            arg.PProfile = this.PrinterProfInfo;
            arg.pchSetting = this.printCH;
            arg.Order_ID = this.Order_ID;
            arg.SaveCompositeImage = this.SaveCompositeImage;
            if (!Collect.ExecCorrectImage(arg))
            {
                CCommonLog.outimageCreateLog.LogToMemory(0, "失敗：英字捺印プリント本画像の作成");
                return false;
            }

            Frame_Info frameInf = Collect.GetFrameInfo(this.printInfo);
            if (!RunningMode.IsEZLabMode() && this.FPCreate.CreateFPString(GetFrontPrintRotate()))
            {
                return CreateICSAndComposite(INDEX_ICS.FP_TEXT, false, this.pieceInf, frameInf);
            }

            OutImageCreate.BitmapInfoStruct bmp;
            if (OutImageCreate.GetBitmapImgSize(this.printInfo.m_VCreated_Image[0].m_FCreated_Image_Path, out bmp))
            {
                this.m_CompOutInf.ImgPixel = new Size(bmp.bmpWidth, bmp.bmpHeight);
            }
            return true;
        }

        /// <summary>
        /// 英字捺印の印字角度 (用紙が縦長なら90度)
        /// </summary>
        private int GetFrontPrintRotate()
        {
            int paperWidth = (int)this.printInfo.m_FPaper_Size_W;
            if (this.printInfo.m_VVirtual_Paper_Size_W.Count > 0)
            {
                paperWidth = (int)this.printInfo.m_VVirtual_Paper_Size_W[0];
            }
            return Collect.PrintRotate(paperWidth, (int)this.printInfo.m_FPaper_Size_H);
        }

        /// <summary>
        /// ICSを作成して画像エンジンで合成する
        /// BITMAP : 白(インデックスは背景色)の画面に、テンプレート画像と各コマの画像を合成位置に置き、
        ///          インデックスの場合は枠・塗り・文字も描く。
        /// FP_TEXT: 作成済みの画像に英字捺印の文字を描く。
        /// 出力先は作成画像パス(transJpg のときは拡張子を.jpgにしたパス)。
        /// </summary>
        private bool CreateICSAndComposite(INDEX_ICS kind, bool transJpg, Piece_Info pieceInfo = null, Frame_Info FrameInf = null)
        {
            try
            {
                string createdPath = this.printInfo.m_VCreated_Image[0].m_FCreated_Image_Path;
                string outPath = transJpg ? Path.ChangeExtension(createdPath, ".jpg") : createdPath;
                bool isIndex = (this.template != null && this.template.m_VTemplete_Kind.Count > 0 && this.template.m_VTemplete_Kind[0] == 4u);

                ICS ics = new ICS();
                ics.m_FTarget.m_FBaseFilePath = Path.GetFullPath(outPath);
                ics.m_FTarget.m_VInitialize.Add(new Initialize());
                ics.m_FTarget.m_VProc.Add(new Proc());
                Initialize init = ics.m_FTarget.m_VInitialize[SystemDefine.FRAME_TO_PRINT_SCOPE];
                Proc proc = ics.m_FTarget.m_VProc[SystemDefine.FRAME_TO_PRINT_SCOPE];
                init.m_FBmpChannel = (int)ChannelInfo.BGR24;
                init.m_FBGColor.m_FRGBColor.m_FR = 255;
                init.m_FBGColor.m_FRGBColor.m_FG = 255;
                init.m_FBGColor.m_FRGBColor.m_FB = 255;

                Size canvas;
                if (kind == INDEX_ICS.FP_TEXT)
                {
                    // 作成済み画像の上に文字を描く
                    OutImageCreate.BitmapInfoStruct bmp;
                    if (!OutImageCreate.GetBitmapImgSize(createdPath, out bmp))
                    {
                        CCommonLog.outimageCreateLog.LogToMemory(0, "CreateICSAndComposite()  GetBitmapImgSize() Return value : false");
                        return false;
                    }
                    canvas = new Size(bmp.bmpWidth, bmp.bmpHeight);
                    SetCanvas(init, canvas);
                    AddCompositeImage(proc, createdPath, 0, 0);

                    LOGFONTPLUS font;
                    if (!this.FPCreate.GetLogfont(canvas.Width, canvas.Height, GetFrontPrintRotate(), 0, 0, 0, out font))
                    {
                        CCommonLog.outimageCreateLog.LogToMemory(0, "CreateICSAndComposite() 英字捺印のフォント情報取得失敗");
                        return false;
                    }
                    proc.m_VDrawText.Add(new DrawText());
                    DrawText drawText = proc.m_VDrawText[proc.m_VDrawText.Count - 1];
                    SetDrawText(this.FPCreate.GetFPString(), ref drawText, font, canvas.Width, canvas.Height);
                }
                else
                {
                    canvas = GetCanvasSize(isIndex);
                    SetCanvas(init, canvas);
                    if (isIndex)
                    {
                        SetIndexBackColor(init);
                    }

                    // テンプレート画像(フレーム・アルバム)を背景に置く
                    if (this.template != null && this.template.m_VTemplete_Created_Path.Count > 0 &&
                        this.template.m_VTemplete_Created_Path[0] != null && File.Exists(this.template.m_VTemplete_Created_Path[0]))
                    {
                        AddCompositeImage(proc, this.template.m_VTemplete_Created_Path[0], 0, 0);
                    }

                    // 各コマの画像を合成位置に置く(位置の無いコマは対象外)
                    for (int i = 0; i < this.numImage; i++)
                    {
                        Created_Image koma = this.imageInfo[i];
                        if (koma.m_VComposite_Pos_X.Count == 0 || koma.m_VComposite_Pos_Y.Count == 0 ||
                            string.IsNullOrEmpty(koma.m_FCreated_Image_Path) || !File.Exists(koma.m_FCreated_Image_Path))
                        {
                            continue;
                        }
                        AddCompositeImage(proc, koma.m_FCreated_Image_Path, koma.m_VComposite_Pos_X[0], koma.m_VComposite_Pos_Y[0]);
                    }

                    if (isIndex)
                    {
                        CompositeRect(ref ics);
                        CompositeBorder(ref ics);
                        CompositeText(ref ics);
                    }
                }

                byte[] xmlMem;
                XmlAccess.XMLStruct2Mem<ICS>(ics, out xmlMem);
                TALMEVEXImgIFCs talmevexIF = new TALMEVEXImgIFCs();
                if (!talmevexIF.CompositeImg(XmlAccess.XMLMem2String(xmlMem)))
                {
                    int errCode = talmevexIF.GetLastError();
                    CCommonLog.outimageCreateLog.LogToMemory(0, string.Format("CreateICSAndComposite() 画像合成失敗 ErrorCode: {0} : {1}", errCode, outPath));
                    CtrlCommon.DispErrorAttention(ERROR_ATTN.ERRATTN_6831, 0u, (uint)errCode);
                    commonGlobal.ErrAttn6831Semaphore.WaitOne();
                    return false;
                }

                this.m_CompOutInf.ImgPixel = canvas;
                return true;
            }
            catch (Exception e)
            {
                CCommonLog.outimageCreateLog.LogToMemory(0, "Exception : CreateICSAndComposite()");
                CCommonLog.outimageCreateLog.LogToMemory(0, e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, e.StackTrace);
                return false;
            }
        }

        private static void SetCanvas(Initialize init, Size canvas)
        {
            init.m_FBaseSize.m_FWidth = canvas.Width;
            init.m_FBaseSize.m_FHeight = canvas.Height;
        }

        private static void AddCompositeImage(Proc proc, string imagePath, int x, int y)
        {
            ZENROTIX.Controller.Common.XMLACC.CompositeImage comp = new ZENROTIX.Controller.Common.XMLACC.CompositeImage();
            comp.m_FImageFilePath = Path.GetFullPath(imagePath);
            comp.m_FStart.m_FX = x;
            comp.m_FStart.m_FY = y;
            proc.m_VCompositeImage.Add(comp);
        }

        /// <summary>
        /// 合成画面の大きさ(画素)
        /// テンプレート画像があればその大きさ、ベタ焼きインデックスはその出力サイズ、
        /// それ以外は用紙サイズ・解像度・塗り足し・WB補正から求めたプリントサイズ。
        /// </summary>
        private Size GetCanvasSize(bool isIndex)
        {
            if (this.template != null && this.template.m_VTemplete_Created_Path.Count > 0 &&
                this.template.m_VTemplete_Created_Path[0] != null && File.Exists(this.template.m_VTemplete_Created_Path[0]))
            {
                OutImageCreate.BitmapInfoStruct bmp;
                if (OutImageCreate.GetBitmapImgSize(this.template.m_VTemplete_Created_Path[0], out bmp))
                {
                    return new Size(bmp.bmpWidth, bmp.bmpHeight);
                }
            }
            if (isIndex && !this.strLblIdxFileInfo.bIsLblIndex && this.CPIdxPieceInfo != null &&
                ZENROTIX.OutImageCreate.IndexPrint.IsContactIndex(this.OrgID) && this.CPIdxPieceInfo.dstW > 0 && this.CPIdxPieceInfo.dstH > 0)
            {
                return new Size(this.CPIdxPieceInfo.dstW, this.CPIdxPieceInfo.dstH);
            }

            Allocation_Info alloc = Collect.GetAllocationInfo(this.printInfo.m_FPaper_Size_H, this.PaperInf);
            int[] mgn = new int[4] { 0, 0, 0, 0 };
            if (alloc != null)
            {
                mgn = new int[4] { alloc.m_FTop, alloc.m_FLeft, alloc.m_FBottom, alloc.m_FRight };
            }
            int[] adj = new int[4] { 0, this.PaperInf.m_FWBAdjustLeft, 0, this.PaperInf.m_FWBAdjustRight };
            int virtualW = (int)(this.printInfo.m_VVirtual_Paper_Size_W.Count > 0 ? this.printInfo.m_VVirtual_Paper_Size_W[0] : this.printInfo.m_FPaper_Size_W);
            return Collect.GetPrintPixelSizeIf((int)this.printInfo.m_FPaper_Size_W, virtualW, (int)this.printInfo.m_FPaper_Size_H,
                                               this.PaperInf.m_VSetResolusion[0], mgn, adj);
        }

        /// <summary>
        /// インデックスの背景色 (ラベルインデックスは白)
        /// </summary>
        private void SetIndexBackColor(Initialize init)
        {
            if (this.strLblIdxFileInfo.bIsLblIndex)
            {
                return;
            }
            if (ZENROTIX.OutImageCreate.IndexPrint.IsAPS(this.OrgID))
            {
                init.m_FBGColor.m_FRGBColor.m_FR = this.indexSetting240.m_FIndex_Background_Color_240.m_FRed;
                init.m_FBGColor.m_FRGBColor.m_FG = this.indexSetting240.m_FIndex_Background_Color_240.m_FGreen;
                init.m_FBGColor.m_FRGBColor.m_FB = this.indexSetting240.m_FIndex_Background_Color_240.m_FBlue;
            }
            else
            {
                init.m_FBGColor.m_FRGBColor.m_FR = this.indexSetting.m_FIndex_Background_Color.m_FRed;
                init.m_FBGColor.m_FRGBColor.m_FG = this.indexSetting.m_FIndex_Background_Color.m_FGreen;
                init.m_FBGColor.m_FRGBColor.m_FB = this.indexSetting.m_FIndex_Background_Color.m_FBlue;
            }
        }

        /// <summary>
        /// インデックスの文字領域 area の文字をICSに加える
        /// 設定ファイルでその領域が有効で、印字する文字がある場合だけ加える。
        /// </summary>
        /// <param name="icsXml">ICS</param>
        /// <param name="area">文字領域</param>
        /// <param name="komaNo">コマ番号(0から。コマ毎の領域のみ)</param>
        private void CreateTextICS(ref ICS icsXml, INDEX_AREA area, int komaNo)
        {
            try
            {
                if (!ZENROTIX.OutImageCreate.IndexPrint.IsAreaString(this.OrgID, area, this.strLblIdxFileInfo))
                {
                    return;
                }
                string text = GetAreaString(area, komaNo);
                if (string.IsNullOrEmpty(text))
                {
                    return;
                }

                LOGFONTPLUS font;
                ZENROTIX.OutImageCreate.IndexPrint.GetLogfont(this.OrgID, area, out font, komaNo, this.strLblIdxFileInfo,
                    this.fDpiComp, this.strSpilOver, this.indexSetting, this.CPIdxPieceInfo);

                Proc proc = icsXml.m_FTarget.m_VProc[SystemDefine.FRAME_TO_PRINT_SCOPE];
                proc.m_VDrawText.Add(new DrawText());
                DrawText drawText = proc.m_VDrawText[proc.m_VDrawText.Count - 1];
                SetDrawText(text, ref drawText, font,
                    icsXml.m_FTarget.m_VInitialize[SystemDefine.FRAME_TO_PRINT_SCOPE].m_FBaseSize.m_FWidth,
                    icsXml.m_FTarget.m_VInitialize[SystemDefine.FRAME_TO_PRINT_SCOPE].m_FBaseSize.m_FHeight);
            }
            catch (Exception e)
            {
                // 1領域の設定誤りで、インデックス全体を止めない
                CCommonLog.outimageCreateLog.LogToMemory(LOG_LEVEL.DebugEx, string.Format("CreateTextICS() {0} : {1} : {2}", area, e.Message, e.GetType().ToString()));
            }
        }

        /// <summary>
        /// 文字領域に印字する文字列
        /// </summary>
        private string GetAreaString(INDEX_AREA area, int komaNo)
        {
            switch (area)
            {
                case INDEX_AREA.ORDER_NUM:
                case INDEX_AREA.BARCODE_ORDER_NUM:
                    return this.titleStr.Order_No_Disp;
                case INDEX_AREA.DATE:
                case INDEX_AREA.BARCODE_DATE:
                    return GetIndexDateString();
                case INDEX_AREA.TITLE:
                    return string.IsNullOrEmpty(this.titleStr.userTitle) ? this.titleStr.selectTitle : this.titleStr.userTitle;
                case INDEX_AREA.TAKE_PICTURE_DATE:
                    if (this.strPictureDate.strDate == null)
                    {
                        this.strPictureDate.strDate = string.Empty;
                        for (int i = 0; i < this.numImage && this.strPictureDate.strDate == string.Empty; i++)
                        {
                            this.strPictureDate.strDate = GetDateTime(i, null, null);
                        }
                    }
                    return this.strPictureDate.strDate;
                case INDEX_AREA.PRINT_NUM:
                    CountPrintNum();
                    return string.Format("C:{0} H:{1} P:{2}", this.prnNum.numC, this.prnNum.numH, this.prnNum.numP);
                case INDEX_AREA.NOTES:
                    return this.titleStr.referenceNo;
                case INDEX_AREA.FID:
                    if (this.pieceInf != null && this.pieceInf.m_VScanning_Info.Count > 0)
                    {
                        return this.pieceInf.m_VScanning_Info[0].m_FFID_Code;
                    }
                    return string.Empty;
                case INDEX_AREA.KOMA:
                    return this.imageInfo[komaNo].m_VFrame_Info[0].m_FFrame_No.ToString();
                case INDEX_AREA.CENTER_P:
                case INDEX_AREA.RIGHT_CP:
                    return GetPrintTypeString(this.imageInfo[komaNo]);
                case INDEX_AREA.HOST_NAME:
                    return this.titleStr.strSrcHostName;
            }
            return string.Empty;
        }

        /// <summary>
        /// インデックスの日付 (Index_Settings.Date_Sel の表記。日付が無ければ当日)
        /// </summary>
        private string GetIndexDateString()
        {
            DateTime now = DateTime.Now;
            int year = (this.indexDate.indexYear > 0) ? this.indexDate.indexYear : now.Year;
            int month = (this.indexDate.indexMonth > 0) ? this.indexDate.indexMonth : now.Month;
            int day = (this.indexDate.indexDay > 0) ? this.indexDate.indexDay : now.Day;
            string mmm = ((Month)month).ToString();
            switch ((DateFormat)this.indexSetting.m_FDate_Sel)
            {
                case DateFormat.MMMDDYYYY:
                    return string.Format("{0} {1:00} {2:0000}", mmm, day, year);
                case DateFormat.DDMMMYYYY:
                    return string.Format("{0:00} {1} {2:0000}", day, mmm, year);
                case DateFormat.NON:
                    return string.Empty;
                default:
                    return string.Format("{0:0000} {1} {2:00}", year, mmm, day);
            }
        }

        /// <summary>
        /// APSのプリントタイプ (プリントサイズ 0:C 1:P 2:H)
        /// </summary>
        private static string GetPrintTypeString(Created_Image koma)
        {
            switch (koma.m_VFrame_Info[0].m_VGui_Info[0].m_Vprintsize[0])
            {
                case 0u:
                    return "C";
                case 1u:
                    return "P";
                case 2u:
                    return "H";
            }
            return string.Empty;
        }

        /// <summary>
        /// プリントタイプ毎のコマ数を数える(1回だけ)。全インデックス分のコマがあればそれを数える。
        /// </summary>
        private void CountPrintNum()
        {
            if (!this.PrintNumFlg)
            {
                return;
            }
            this.PrintNumFlg = false;
            List<Created_Image> komas = (this.TotalCreateImage != null && this.TotalCreateImage.Count > 0) ? this.TotalCreateImage : this.imageInfo;
            this.prnNum = new PrintNum();
            if (komas == null)
            {
                return;
            }
            foreach (Created_Image koma in komas)
            {
                switch (GetPrintTypeString(koma))
                {
                    case "C":
                        this.prnNum.numC++;
                        break;
                    case "H":
                        this.prnNum.numH++;
                        break;
                    case "P":
                        this.prnNum.numP++;
                        break;
                }
            }
        }

        /// <summary>
        /// フォント情報(LOGFONTPLUS)から描画文字の情報を作る
        /// </summary>
        /// <param name="text">文字列</param>
        /// <param name="drawText">設定先</param>
        /// <param name="font">フォント・位置・色</param>
        /// <param name="width">画面の幅</param>
        /// <param name="height">画面の高さ</param>
        private void SetDrawText(string text, ref DrawText drawText, LOGFONTPLUS font, int width, int height)
        {
            drawText.m_FString = text;
            FontInfo fontInfo = new FontInfo();
            fontInfo.m_FHeight = font.lfHeight;
            fontInfo.m_FWidth = font.lfWidth;
            fontInfo.m_FWeight = font.lfWeight;
            fontInfo.m_FEscapement = font.lfEscapement;
            fontInfo.m_FOrientation = font.lfOrientation;
            fontInfo.m_FItalic = (uint)font.lfItalic;
            fontInfo.m_FUnderline = (uint)font.lfUnderline;
            fontInfo.m_FStrikeOut = (uint)font.lfStrikeOut;
            fontInfo.m_FCharSet = (uint)font.lfCharSet;
            fontInfo.m_FOutPrecision = (uint)font.lfOutPrecision;
            fontInfo.m_FClipPrecision = (uint)font.lfClipPrecision;
            fontInfo.m_FQuality = (uint)font.lfQuality;
            fontInfo.m_FPitchAndFamily = (uint)font.lfPitchAndFamily;
            fontInfo.m_FFaceName = font.lfFaceName;
            drawText.m_VFont.Add(fontInfo);

            drawText.m_FPosition.m_FX = font.PositionX;
            drawText.m_FPosition.m_FY = font.PositionY;
            drawText.m_FSize.m_FWidth = font.SizeCX;
            drawText.m_FSize.m_FHeight = font.SizeCY;
            drawText.m_FLocateH = font.LocateH;
            drawText.m_FLocateV = font.LocateV;
            drawText.m_FTextColor.m_FRGBColor.m_FR = (uint)font.TextColorR;
            drawText.m_FTextColor.m_FRGBColor.m_FG = (uint)font.TextColorG;
            drawText.m_FTextColor.m_FRGBColor.m_FB = (uint)font.TextColorB;
            drawText.m_FBackColor.m_FRGBColor.m_FR = (uint)font.BackColorR;
            drawText.m_FBackColor.m_FRGBColor.m_FG = (uint)font.BackColorG;
            drawText.m_FBackColor.m_FRGBColor.m_FB = (uint)font.BackColorB;
            drawText.m_FBackTransparency = (uint)font.BackTransparency;
            drawText.m_FOutLineColor.m_FRGBColor.m_FR = (uint)font.TextEdgeColorR;
            drawText.m_FOutLineColor.m_FRGBColor.m_FG = (uint)font.TextEdgeColorG;
            drawText.m_FOutLineColor.m_FRGBColor.m_FB = (uint)font.TextEdgeColorB;
            drawText.m_FOutLineThick = font.TextEdgeThin;
            drawText.m_FAntialiasing = font.Antialiasing;
            drawText.m_FSrcCanvasSize.m_FWidth = width;
            drawText.m_FSrcCanvasSize.m_FHeight = height;
        }

        /// <summary>
        /// テンプレート画像に文字情報ファイルの文字を入れる (EditFrame.dll)
        /// iccs は拡大縮小したテンプレートのICCS。文字の位置は元のテンプレートの大きさで書かれている。
        /// </summary>
        /// <param name="iccs">テンプレート拡大縮小のICCS (入力の大きさ・出力画像)</param>
        /// <param name="stringsFile">文字情報ファイル</param>
        /// <param name="bkToFile">CMS適用時のテンプレート作成先(ログ用)</param>
        public bool CharacterComposition(ICCS iccs, string stringsFile, string bkToFile)
        {
            try
            {
                ImgInf imgInf = iccs.m_VFramPara[0].m_VImgInf[0];
                string templatePath = imgInf.m_VDstImg[0];
                int inX = imgInf.m_VSrcWid[0];
                int inY = imgInf.m_VSrcHei[0];

                Bitmap bmp;
                using (Bitmap src = new Bitmap(templatePath))
                {
                    bmp = new Bitmap(src.Width, src.Height, PixelFormat.Format24bppRgb);
                    using (Graphics g = Graphics.FromImage(bmp))
                    {
                        g.DrawImage(src, 0, 0, src.Width, src.Height);
                    }
                }
                int ret;
                using (bmp)
                {
                    BitmapData data = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
                    try
                    {
                        ret = AddStringData(stringsFile, data.Scan0, bmp.Width, bmp.Height, inX, inY);
                    }
                    finally
                    {
                        bmp.UnlockBits(data);
                    }
                    if (ret == 0)
                    {
                        bmp.Save(templatePath, ImageFormat.Bmp);
                    }
                }
                if (ret != 0)
                {
                    CCommonLog.outimageCreateLog.LogToMemory(0, string.Format("CharacterComposition() AddStringData ErrorCode={0} : {1} : {2} : {3}", ret, stringsFile, templatePath, bkToFile));
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                CCommonLog.outimageCreateLog.LogToMemory(0, "Exception : CharacterComposition()");
                CCommonLog.outimageCreateLog.LogToMemory(0, e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, e.StackTrace);
                return false;
            }
        }
    }
}
