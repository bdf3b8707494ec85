using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;

namespace ZENROTIX.OutImageCreate
{
    /// <summary>
    /// Success is 0, so a default-initialised result reads as success.
    /// </summary>
    public enum MAKE_RESULT : int
    {
        Success = 0,
        Failure = 1,
        Finish = Success,
    }

    public enum E_RET_ERR : int
    {
        ERR_SUCCESS = 0,
        RET_OK = ERR_SUCCESS,
    }

    /// <summary>
    /// Numbering starts at 1, so default(PrintType) is no named member.
    /// </summary>
    public enum PrintType : int
    {
        FRAME = 1,
        ALBUM = 2,
        PACKAGE = 3,
        INDEX = 4
    }

	#region TEXIF用
    /// <summary>
    /// Sequential layout: field order and types define the native layout, so fields must not be
    /// reordered or retyped. This one is 4 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct TTagDataUS
    {
        public UInt16 YesNo;
        public UInt16 TagInfo;
    };

    /// <summary>
    /// 8 bytes: 2 bytes of padding follow YesNo so the UInt32 sits at offset 4.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct TTagDataUInt
    {
        public UInt16 YesNo;
        public UInt32 TagInfo;
    };

    /// <summary>
    /// Same layout as TTagDataUInt: 2 padding bytes, value at offset 4, 8 bytes total.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal  struct TTagDataInt
    {
        public UInt16 YesNo;
        public Int32 TagInfo;
    };

    [StructLayout(LayoutKind.Sequential)]
    internal struct TTagDataStr
    {
        public UInt16 YesNo;
        /// <summary>
        /// Marshalled as a pointer to a null-terminated ANSI string; a null string becomes a null
        /// pointer. The struct is 8 bytes in a 32-bit process and 16 in a 64-bit one.
        /// </summary>
        [MarshalAs(UnmanagedType.LPStr)]
        public string TagInfo;
    };

    [StructLayout(LayoutKind.Sequential)]
    internal struct TTagArrayUS4
    {
        public UInt16 YesNo;
        public Int32 Cnt;
        /// <summary>
        /// Inlined as exactly four UInt16 values at offset 8, giving 16 bytes in all.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public UInt16[] TagInfo;
    };

    /* Exifタグ */
    [StructLayout(LayoutKind.Sequential)]
    internal struct TExifTag22
    {
        /* PictureCD 3.2 Linear Format */
        public bool PictureCD6;

        /* TTAG TIFF : 50341 Picture CD 4.1 */
        [MarshalAs(UnmanagedType.LPStr)]
        public string ScannerSoftware;   //WIPS should put the TIFF tag "ADI Scanner Software" here.
        public UInt16 ImageSource;       //WIPS should put TIFF tag "Image Source".
        public UInt16 FilmSize;          //WIPS should put TIFF tag "Film Size" only if it has the information.
        public UInt16 ScanFramSeqNum;    //WIPS should put TIFF tag "Scan Frame Sequence Number" only if it has the information.
        public UInt16 IntenedPrintArea;  //WIPS should put TIFF tag "Intened Print Area" only if it has the information.
        [MarshalAs(UnmanagedType.LPStr)]

        public string MetadataVersionNum;//WIPS should put TIFF tag "Metadata Version Number".
        public UInt16 EditTagArray;      //WIPS should put TIFF tag "Edit Tag Array" only if any edit has done.

        /* TAG Exif */
        [MarshalAs(UnmanagedType.LPStr)]
        public string Model;			 /* 50708 */
        [MarshalAs(UnmanagedType.LPStr)]
        public string Software;			 /* 305 */
        public UInt16 Orientation;         /* 274 */
        [MarshalAs(UnmanagedType.LPStr)]
        public string DateTime;			 /* 306  0x132 DateTime Close to picture-taking date。0 termination,20 bytes*/
        [MarshalAs(UnmanagedType.LPStr)]
        public string DateTimeOriginal;    /* 36867 Date time of original */
        [MarshalAs(UnmanagedType.LPStr)]
        public string DateTimeDigitized;   /* 36868      */
        /// <summary>
        /// Fields sharing a tag number in their comments are one tag split across two members. Both
        /// halves must be set together.
        /// </summary>
        public UInt32 FPXResol_bunsi;      /* 40961 figure of smallness of FPX image resolution, Image depth */
        public UInt32 FPXResol_bunbo;      /* 40961 */
        public UInt32 FPYResol_bunsi;      /* 40962 */
        public UInt32 FPYResol_bunbo;      /* 40962 */
        [MarshalAs(UnmanagedType.LPStr)]
        public string Make;                /* 271 */
        [MarshalAs(UnmanagedType.LPStr)]
        public string ExifVersion;		 /* 36864 */
        public UInt16 ResolutionUnit;	 /* 296 */
        [MarshalAs(UnmanagedType.LPStr)]
        public string InteroperabilityIndex;  /* 40961  */
        /// <summary>
        /// Optional tags use the TTagData wrappers, so the padding rules of those structs apply
        /// inside this struct as well.
        /// </summary>
        public TTagDataInt BrightnessValue_bunsi;/* 37203 */
        public TTagDataInt BrightnessValue_bunbo;/* 37203 */
        public TTagDataUInt SubjectDistance_bunsi;/* 37382 */
        public TTagDataUInt SubjectDistance_bunbo;/* 37382 */
        public TTagDataUS LightSource;	/* 37384 */
        public TTagDataUS Flash;			/* 37385 */
        public TTagDataUInt FocalLength_bunsi;  /* 37386 */
        public TTagDataUInt FocalLength_bunbo;  /* 37386 */
        public TTagDataStr UserComment;
        public TTagDataUS SubjectLocation_x;  /* 37396 */
        public TTagDataUS SubjectLocation_y;  /* 37396 */
        public TTagDataUS CustomRendered;		/* 41985 */
        public TTagDataUS WhiteBalance;      /* 41987 */
        public TTagDataUInt DigitalZoomRatio_bunsi; /* 41988 */
        public TTagDataUInt DigitalZoomRatio_bunbo; /* 41988 */
        public TTagDataUS FocalLengthIn35mmFilm;  /* 41989 */
        public TTagDataUS SceneCaptureType;		/* 41990 */
        public TTagDataUS GainControl;        /* 41991 */
        public TTagDataUS Contrast;           /* 41992 */
        public TTagDataUS Saturation;         /* 41993 */
        public TTagDataUS Sharpness;          /* 41994 */
        public TTagDataUS SubjectDistanceRange; /* 41996 */
        public TTagDataStr ImageUniqueID;
        /*ｶｽﾀﾑﾀｸﾞ Ctmb Zenrotix */
        public TTagDataStr FilmProductCode;
        public TTagDataStr CameraOwnerID;
        public TTagDataStr GroupCaption;
        public TTagDataStr OrderID;
        public TTagDataUS FilmCategory;
        public TTagDataStr FilmgenCode;
        // Magnification
        public TTagDataUInt Magnification_bunsi;
        public TTagDataUInt Magnification_bunbo;

        /* Subject Area */
        public TTagArrayUS4 SubjectArea;		/* 37396 */

        public TTagDataUS ColorSpace;
    };
	#endregion

	#region TIMGCREATE_INI_INF用
    /// <summary>
    /// 初期化情報構造体
    /// </summary>
    public struct T_CREATEIMAGE_INI_INF
    {
        //INIﾌｧｲﾙ内容

        //項目:717 書込み先:IMAGECREATE.INI
        public UInt32 uiLogOut; //PRINTER:出力画像作成関連LOG出力
        public string szLogPath;
    };
    #endregion

    #region MakeOutImage用

    /// <summary>
    /// 出力画像作成　印刷関連パラメータ構造体
    /// </summary>
    public struct M_CREATEIMAGE_INFO
    {
        /// <summary>
        /// ｵｰﾀﾞｰID
        /// </summary>
        public string Order_ID;
        /// <summary>
        /// ⇒画面表示用ｵｰﾀﾞｰID
        /// </summary>
        public string Order_No_Disp;
        /// <summary>
        /// 出力時に使用するで指定されたジョブID
        /// </summary>
        public UInt32 Job_ID;
        /// <summary>
        /// RSSｵﾌﾞｼﾞｪｸﾄ[要素数inc_Info.m_FPiece_Cnt]
        /// </summary>
        public System.Object[] stSaveImgInf;
        /// <summary>
        /// Mediaʼnに対して生成されるcover of the media
        /// </summary>
        public System.Int32[] Media_No;
        /// <summary>
        /// 横幅
        /// </summary>
        public System.Int32 Size_W;
        /// <summary>
        /// 縦幅
        /// </summary>
        public System.Int32 Size_H;
        /// <summary>
        /// ピース情報[要素数inc_Info.m_FPiece_Cnt]
        /// </summary>
        public Piece_Info[] pieceInfo;
        //項目:720 書込み先:RSS
        public CONFIGXML structConfig;
        /// <summary>
        /// 本来のPictureCDｵｰﾀﾞｰであればtrue
        /// </summary>
        public bool IsPictureCD;
        /// <summary>
        /// export from the host
        /// </summary>
        public string PictureCDVolume;
        /// <summary>
        /// 印刷種類
        /// </summary>
        public UInt32 PrintKind;
        /// <summary>
        /// 再生回数
        /// </summary>
        public System.Int32[] PrintRept;
        public int bFilmCorrect;
        /// <summary>
        /// Photo Bookフィルム位置補正(True : フィルム位置補正あり False : フィルム位置補正なし)
        /// </summary>
        public bool IsPhotoBookCorrectOrder;
    }

    /// <summary>
    /// 出力画像の印画パラメータ作成に使用　印刷関連パラメータ構造体
    /// </summary>
    public struct M_CREATE_PRINTIMAGE_INFO
    {
        /// <summary>
        /// ピース情報[要素数inc_Info.m_FPiece_Cnt]
        /// </summary>
        public Piece_Info[] PieceInfo;
        /// <summary>
        /// RSSから読込んだ入力設定情報
        /// </summary>
        public CONFIGXML ConfigStruct;
        /// <summary>
        /// RSSから読込んだ用紙情報
        /// </summary>
        public Paper_Info PaperInfo;
        /// <summary>
        /// 印画機器ｽﾃｰﾀﾀ情報
        /// </summary>
        public PRINTERPROFILEINFOXML PProfileStruct;
        /// <summary>
        /// RSSｵﾌﾞｼﾞｪｸﾄ[要素数inc_Info.m_FPiece_Cnt]
        /// </summary>
        public object[] objPrintInfo;
        /// <summary>
        /// ｵｰﾀﾞｰID
        /// </summary>
        public string Order_ID;
        /// <summary>
        /// ⇒画面表示用ｵｰﾀﾞｰID
        /// </summary>
        public string Order_No_Disp;
        public UInt32 Job_ID;
        /// <summary>
        /// 生成されるMedia_Noの数
        /// </summary>
        public System.Int32[] Media_No;
        public System.Int32 PrnSize_W;
        public System.Int32 PrnSize_H;
        //項目:720 書込み先:RSS
        /// <summary>
        /// 本来のPictureCDｵｰﾀﾞｰであればtrue
        /// </summary>
        public bool IsPictureCD;
        /// <summary>
        /// export from the host
        /// </summary>
        public string PictureCDVolume;
        /// <summary>
        /// 印刷種類
        /// </summary>
        public UInt32 PrintKind;
        /// <summary>
        /// 再生回数
        /// </summary>
        public System.Int32[] PrintRept;
        public System.Int32 Resolution;
        public int Quality;
        public PrintCH_Settings printCH;
        /// <summary>
        /// プリンター情報
        /// </summary>
        public Printers_Info printerInfo;
        /// <summary>
        /// 入力サイズ決定あり(v4.28以上)
        /// </summary>
        public int OutImageForm;
    }
    #endregion

    #region CreateOutImage用

    /// <summary>
    /// インデックスドキュメント列挙体
    /// </summary>
    public enum INDEX_AREA : int
    {
        /// <summary>
        /// Numbered 0 to 12 without gaps.
        /// </summary>
        ORDER_NUM = 0,		//注文ID
        DATE = 1,		        //日付
        TITLE = 2,			    //タイトル
        TAKE_PICTURE_DATE = 3, //撮影日
        PRINT_NUM = 4,		    //出力番号
        NOTES = 5,			    //備考
        FID = 6,			    //FID
        BARCODE_ORDER_NUM = 7, //バーコード（注文ID）
        BARCODE_DATE = 8,      //バーコード（日付）
        KOMA = 9,			    //コマ番
        CENTER_P = 10,		    //センターP
        RIGHT_CP = 11,		    //右クレジットP
        HOST_NAME = 12,        //ホスト機器名
    };

    /// <summary>
    /// 年月日の表記法
    /// </summary>
    public enum DateFormat
    {
        /// <summary>
        /// NON comes last at 3, not first, so default(DateFormat) is YYYYMMMDD.
        /// </summary>
        YYYYMMMDD = 0,
        MMMDDYYYY = 1,
        DDMMMYYYY = 2,
        NON = 3
    };

    /// <summary>
    /// 月を示すフラグ
    /// </summary>
    public enum Month
    {
        /// <summary>
        /// JAN to DEC equal 1 to 12, so a month number casts straight to this enum; 0 means none.
        /// </summary>
        NON = 0,
        JAN = 1,
        FEB = 2,
        MAR = 3,
        APR = 4,
        MAY = 5,
        JUN = 6,
        JUL = 7,
        AUG = 8,
        SEP = 9,
        OCT = 10,
        NOV = 11,
        DEC = 12,
    };
    /// <summary>
    /// マップ関数インターフェイス結果
    /// </summary>
    public enum EMapResult : int
    {
        /// <summary>
        /// Implicitly numbered 0, 1, 2. The summary after each member documents the member that
        /// follows it.
        /// </summary>
        eSuccess,			/// <summary>成功</summary>
        eInvalidParam,		/// <summary>固定長情報が正しく取得できず</summary>
        eInvalidHandle		/// <summary>File Map or MapView Handle is invalid</summary>
    }

    #region //Windows API用(USER32.DLL)
    /// <summary>
    /// 矩形型
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    public struct RECT
    {
        /// <summary>
        /// Four Int32 fields give 16 bytes with no padding, so Pack = 2 does not change this
        /// layout.
        /// </summary>
        public int left;
        public int top;
        public int right;
        public int bottom;
    }
    /// <summary>
    /// LOGFONT PLUS構造体
    /// </summary>
    public struct LOGFONTPLUS
    {
        //基本機能
        public int lfHeight;
        public int lfWidth;
        public int lfEscapement;
        public int lfOrientation;
        public int lfWeight;
        public int lfItalic;
        public int lfUnderline;
        public int lfStrikeOut;
        public int lfCharSet;
        public int lfOutPrecision;
        public int lfClipPrecision;
        public int lfQuality;
        public int lfPitchAndFamily;
        public string lfFaceName;
        //拡張機能
        public int PositionX;               //文字列出力位置X(ﾄﾟｲﾝﾄ表記)
        public int PositionY;               //文字列出力位置Y(ﾄﾟｲﾝﾄ表記)
        public int SizeCX;                  //塗りつぶし矩形幅(ﾄﾟｲﾝﾄ表記)
        public int SizeCY;                  //塗りつぶし矩形高さ(ﾄﾟｲﾝﾄ表記)
        public int LocateH;                 //横方向出力位置
        public int LocateV;                 //縦方向出力位置
        public int TextColorR;              //文字色R
        public int TextColorG;              //文字色G
        public int TextColorB;              //文字色B
        public int TextEdgeColorR;          //文字エッジ色R
        public int TextEdgeColorG;          //文字エッジ色G
        public int TextEdgeColorB;          //文字エッジ色B
        public int TextEdgeThin;            //文字エッジ太さ
        public int BackColorR;              //背景色R
        public int BackColorG;              //背景色G
        public int BackColorB;              //背景色B
        public int BackTransparency;        //文字色透明性
        public int Antialiasing;            //ｱﾝﾁｴｲﾘｱｼﾝｸﾞ処理有効性
    }
    #endregion //Windows API用(USER32.DLL)


    /// <summary>
    /// プリントイメージの種類
    /// </summary>
    internal enum EPrintKind : int
    {
        /// <summary>
        /// Normal printing is 0 and therefore the default value.
        /// </summary>
        eNormalPrint = 0,		/// <summary>Normal Fitting Printing</summary>
        eTestPrint = 1,			/// <summary>Calibration or print assurance</summary>
        eSetupPrint = 2			/// <summary>Printer Setup</summary>
    }

    public struct StrInfoFile
    {
        public strV101 structStr;
        public byte[] strinfo;
    }

    /// <summary>
    /// 出力画像作成　印刷関連パラメータ構造体
    /// </summary>
    public struct T_CREATEIMAGE_INFO
    {
        //実行時に作成
        /// <summary>
        /// ｵｰﾀﾞｰID
        /// </summary>
        public string Order_ID;
        /// <summary>
        /// 注文の再プリント回数
        /// </summary>
        public UInt32 ReorderCount;
        /// <summary>
        /// 出力時に使用するで指定されたジョブID
        /// </summary>
        public UInt32 Job_ID;
        /// <summary>
        /// 印刷情報ﾊﾟﾗﾒｰﾀ[要素数inc_Info.m_FPiece_Cnt]
        /// </summary>
        public System.Object[] structPrintInf;
        /// <summary>
        /// RSSから読込んだRSS用印刷情報
        /// </summary>
        public object[] structAllPrnInf;
        /// <summary>
        /// RSSから読込んだRSS用印刷設定
        /// </summary>
        public int[] dec_PrinterInf;
        /// <summary>
        /// RSSから読込んだRSS用印刷用紙設定
        /// </summary>
        public int[] dec_PaperInf;
        /// <summary>
        /// Mediaʼnに対して生成されるcover of the media
        /// </summary>
        public System.Int32[] Print_No;
        /// <summary>
        /// ピース情報[要素数inc_Info.m_FPiece_Cnt]
        /// </summary>
        public Piece_Info[] pieceInfo;
        /// <summary>
        /// 最初に出力したコマの作成数
        /// </summary>
        public int numKomaFirstPrint;

        //項目:718 書込み先:IMAGECREATE.INI
        public CONFIGXML structConfig;	//ＲＳＳから整理情報作成が使うパラメータだけ読込んで入る

        //項目:529 書込み先:RSS
        public int numC;        // センターP表示回数(出力番号を表示する場所以外で密着焼き付けしたときに設定を行う)
        public int numP;        // 焼き付け画像作成した回数
        public int numH;        // ホスト機器名表示回数(出力番号を表示する場所以外で密着焼き付けしたときに設定を行う)

        //項目:530 書込み先:RSS
        public string userTitle;        // 再生回数管理
        public string selectTitle;      // 再生回数管理

        //項目:531 書込み先:RSS
        public string Order_No_Disp;
        //項目:756 書込み先:RSS
        public int indexYear;			// インデックスの日付用
        public int indexMonth;			// インデックスの日付用
        public int indexDay;			// インデックスの日付用

        //項目:618 書込み先:IMAGECREATE.INI
        public string strLblFilePath;
        public string strLblSecName;
        public List<string> strOrgFileName;

        //項目:582 書込み先:RSS
        public bool bIsLblIdx;          	// インデックスラベル出力を行うかを格納

        //項目:659 書込み先:IMAGECREATE.INI
        public string stLogoFilePath;

        //項目:1093
        public APSFilm_Mag_Info apsFilmMagInfo; // 情報管理からの情報
        /// <summary>
        /// プリンター情報
        /// </summary>
        public PRINTERPROFILEINFOXML printerProfileData;
        /// <summary>
        /// プリント設定情報
        /// </summary>
        public PrintCH_Settings printCH;

        //内部管理用
        public Int32[] IndexTotalCount;
        public Int32[] IndexCount;
        /// <summary>
        /// This is a struct, so copying it copies references: the copy shares these lists and
        /// arrays with the original.
        /// </summary>
        public List<Created_Image> TotalCreateImage;
        public T_CPIndexPieceInfo CPIndexPieceInfo;
        public string strSrcHostName;       //v4.1.0.0 ﾊﾞＧﾞ#920

        /// <summary>
        /// 出力イメージの品質項目
        /// </summary>
        public uint ImageQuality;

        /// <summary>
        /// マルチ系のオーダータイプ
        /// </summary>
        public uint OrderType;

        public string referenceNo;
        /// <summary>
        /// ミクロコイル巻き方フラグ
        /// </summary>
        public bool IsMicroRotate;

        public List<MediaOutImageDataSalesInfo> m_VMediaOutImageDataSalesInfo;
        public bool isQRPrint;
        public int OutImageForm;

        /// <summary>
        /// v7.14.0.0: 出力イメージファイルの合計サイズ
        /// </summary>
        public Int64 TotalUploadFileSize;
        public string SaveCompositeImage;
        public String uploadCollectionName;
        public String uploadIdName;
        public String uploadCollectionId;
        public List<String> uploadOriginalFileName;
    };
    #endregion //MakeOutImage用
}
