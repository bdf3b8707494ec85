/*
 * Defines the interface an output device layer exposes and the data it receives: a class derived
 * from CTalmevexIpcCommon whose job operations (initialize, start, image output, end, abort, stop,
 * restart, delete, order and log lists) all set ERR_SUCCESS and return true, plus nested request
 * types, enums and XML-serializable packet classes. A caller fills a request object such as
 * T_START_JOB or T_OUT_IMAGE and passes it with an out E_RET_ERR, which each method assigns before
 * returning. Nothing in the class enforces an order between Initialize, StartOutJob, OutImage and
 * EndOutJob. The only logic that does real work is the back-print reader: two static methods share
 * one helper that reads a file, drops its trailing zero bytes, and returns the rest as decoded
 * text or as hex.
 */
using System;
using System.Collections.Generic;
using ZENROTIX.IPC;
using ZENROTIX.Controller.Common.XMLACC;

namespace ZENROTIX.OutDeviceIf
{
    public class OutDeviceIf : CTalmevexIpcCommon
    {
        /// <summary>
        /// Because it is const, its value is copied into every assembly that refers to it when that
        /// assembly compiles, so a change here needs those callers rebuilt.
        /// </summary>
        public const string RAW_EXT = "BGR48_H12_LSB";

        /// <summary>
        /// 初期化処理
        /// </summary>
        /// <param name="DevIni"></param>
        /// <param name="ErrCode"></param>
        /// <returns></returns>
        public bool Initialize(T_OUTDEVCMN_INI_INF DevIni, out E_RET_ERR ErrCode)
        {
            // Unlike the other operations this method is not virtual, so a call through an
            // OutDeviceIf reference always runs this body. It reports success without reading
            // DevIni.
            ErrCode = E_RET_ERR.ERR_SUCCESS;

            return true;
        }

        /// <summary>
        /// バックプリント文字ファイルの読み込み: the text of the file in the named encoding
        /// ("Unicode", "Shift_JIS"), trailing NULs removed; null when it cannot be read.
        /// </summary>
        public static string LoadFromBinaryFile(string path, string encodingName)
        {
            // The encoding is looked up only after the file has been read. A missing file returns
            // null even if the encoding name is bad, and an unknown name makes GetEncoding throw
            // only once the file exists. Example: bytes 41 42 00 00 with "Shift_JIS" are trimmed
            // to 41 42 and decode to "AB".
            byte[] data = ReadBackPrintFile(path);
            return (data == null) ? null : System.Text.Encoding.GetEncoding(encodingName).GetString(data);
        }

        /// <summary>
        /// バックプリント文字ファイルの16進表記: the bytes of the file (already in the named
        /// encoding) as hexadecimal text, two digits a byte; null when it cannot be read.
        /// </summary>
        public static string LoadFromBinaryFileHex(string path, string encodingName)
        {
            byte[] data = ReadBackPrintFile(path);
            // BitConverter.ToString gives uppercase pairs joined by dashes, and Replace removes
            // the dashes. Example: bytes 41 42 00 00 are trimmed to 41 42, which becomes "41-42"
            // and then "4142". A file of only zero bytes gives an empty string, not null.
            return (data == null) ? null : BitConverter.ToString(data).Replace("-", string.Empty);
        }

        /// <summary>
        /// Shared by both loaders, so a change to the trimming or missing-file rule affects the
        /// text and hex results alike.
        /// </summary>
        private static byte[] ReadBackPrintFile(string path)
        {
            // File.Exists also returns false for a null or empty path, so those give null here
            // instead of an exception from ReadAllBytes.
            if (!System.IO.File.Exists(path))
            {
                return null;
            }
            byte[] data = System.IO.File.ReadAllBytes(path);
            int length = data.Length;
            // Walks back from the end while the byte is zero. Zero bytes that are followed by
            // nonzero data are kept, and an all-zero file ends with length 0.
            while (length > 0 && data[length - 1] == 0)
            {
                length--;
            }
            // Cuts the array to the counted length, so the decoders never see the trailing zeros.
            Array.Resize(ref data, length);
            return data;
        }

        /// <summary>
        /// 終了処理
        /// </summary>
        /// <param name="ErrCode"></param>
        /// <returns></returns>
        public virtual bool End(out E_RET_ERR ErrCode)
        {
            // The default shutdown always succeeds. A subclass that overrides it must assign
            // ErrCode on every path, because the out parameter requires it.
            ErrCode = E_RET_ERR.ERR_SUCCESS;
            return true;
        }

        /// <summary>
        /// ジョブ開始処理
        /// </summary>
        /// <param name="StartJobInf"></param>
        /// <param name="ErrCode"></param>
        /// <returns></returns>
        public virtual bool StartOutJob(T_START_JOB StartJobInf, out E_RET_ERR ErrCode)
        {
            // StartJobInf is a class, so an override receives the caller's own object, and any
            // changes it makes are visible to the caller.
            ErrCode = E_RET_ERR.ERR_SUCCESS;
            return true;
        }

        /// <summary>
        /// ジョブ終了処理
        /// </summary>
        /// <param name="EndJobInf"></param>
        /// <param name="ErrCode"></param>
        /// <returns></returns>
        public virtual bool EndOutJob(T_END_JOB EndJobInf, out E_RET_ERR ErrCode)
        {
            // T_END_JOB is a struct, so an override gets a copy, and changes to it do not reach
            // the caller.
            ErrCode = E_RET_ERR.ERR_SUCCESS;
            return true;
        }

        /// <summary>
        /// 画像出力要求
        /// </summary>
        /// <param name="OutImgInf"></param>
        /// <param name="ErrCode"></param>
        /// <returns></returns>
        public virtual bool OutImage(T_OUT_IMAGE OutImgInf, out E_RET_ERR ErrCode)
        {
            // One of two OutImage overloads. The compiler picks this one for a T_OUT_IMAGE
            // argument and the other for a T_OUT_MEDIA_IMAGE, so an override must match the exact
            // parameter type.
            ErrCode = E_RET_ERR.ERR_SUCCESS;
            return true;
        }

        /// <summary>
        /// アボート（prismイメージアプリで終了要求はなし）
        /// </summary>
        /// <param name="AbortJob"></param>
        /// <param name="ErrCode"></param>
        /// <returns></returns>
        public virtual bool AbortJob(T_ABORT_JOB AbortJob, out E_RET_ERR ErrCode)
        {
            // The default abort reports success without reading the request, including its
            // ipAdress.
            ErrCode = E_RET_ERR.ERR_SUCCESS;
            return true;
        }

        /// <summary>
        /// ストップ
        /// </summary>
        /// <param name="StopJob"></param>
        /// <param name="ErrCode"></param>
        /// <returns></returns>
        public virtual bool StopJob(T_STOP_JOB StopJob, out E_RET_ERR ErrCode)
        {
            // Stopping succeeds by default. The T_OPTION inside StopJob is a nested struct, so it
            // is always present, and its strings are null unless the caller set them.
            ErrCode = E_RET_ERR.ERR_SUCCESS;
            return true;
        }

        /// <summary>
        /// 再スタート
        /// </summary>
        /// <param name="RestartJob"></param>
        /// <param name="ErrCode"></param>
        /// <returns></returns>
        public virtual bool RestartJob(T_RESTART_JOB RestartJob, out E_RET_ERR ErrCode)
        {
            // The default restart reports success for any job ID, including 0.
            ErrCode = E_RET_ERR.ERR_SUCCESS;
            return true;
        }

        /// <summary>
        /// is/ps/qpジョブ終了
        /// </summary>
        /// <param name="EndJobInf"></param>
        /// <param name="ErrCode"></param>
        /// <returns></returns>
        public virtual bool mEndOutJob(T_MEDIA_END_JOB EndJobInf, out E_RET_ERR ErrCode)
        {
            // This is a separate virtual from EndOutJob, with a different request type, so
            // overriding one does not change the other.
            ErrCode = E_RET_ERR.ERR_SUCCESS;
            return true;
        }

        /// <summary>
        /// is/ps/qpハンドリングを想定した画像出力要求
        /// </summary>
        /// <param name="OutImgInf"></param>
        /// <param name="ErrCode"></param>
        /// <returns></returns>
        public virtual bool OutImage(T_OUT_MEDIA_IMAGE OutImgInf, out E_RET_ERR ErrCode)
        {
            // The request is a struct passed by value, so its arrays are shared with the caller
            // while the other fields are copied.
            ErrCode = E_RET_ERR.ERR_SUCCESS;
            return true;
        }

        public virtual bool DeleteJob(T_DELETE_JOB stDeleteJob, out E_RET_ERR enErrCode)
        {
            // The default delete reports success whether or not the job exists.
            enErrCode = E_RET_ERR.ERR_SUCCESS;
            return true;
        }

        public virtual bool OrderListJob( T_ORDERLIST_JOB stOrderListJob, out E_RET_ERR enErrCode)
        {
            // The default returns success and produces no list; an override decides what needNum
            // and szOrderID select.
            enErrCode = E_RET_ERR.ERR_SUCCESS;
            return true;
        }

        public virtual bool LogListJob(T_LOGLIST_JOB stLogListJob, out E_RET_ERR enErrCode)
        {
            // This has the same default as OrderListJob but is a separate virtual, so the two are
            // overridden independently.
            enErrCode = E_RET_ERR.ERR_SUCCESS;
            return true;
        }

        /// <summary>
        /// Each OutDeviceIf creates its own server and client through field initializers, which run
        /// before any constructor body. Because they are private, subclasses cannot reach them.
        /// </summary>
        private CTalmevexIpcServer sC1 = new CTalmevexIpcServer();
        private CTalmevexIpcClient sC2 = new CTalmevexIpcClient();

        /// <summary>
        /// Values are implicit: MSG_DEVINI is 0 and MSG_ERROCCUR is 5. Inserting a member in the
        /// middle shifts every later value for any code that stores or sends these as int.
        /// </summary>
        public enum E_MSG_ID : int
        {
            MSG_DEVINI = 0,
            MSG_NOT_DEVINI,
            MSG_DEVEND,
            MSG_OUTIMAGE,
            MSG_JOBEND,
            MSG_ERROCCUR
        }

        public enum E_RET_ERR : int
        {
            /// <summary>
            /// ERR_INIT is 1. ERR_NORMAL is a second name for 0, so a check against either name
            /// matches the same value.
            /// </summary>
            ERR_SUCCESS = 0,
            ERR_INIT,
            ERR_NORMAL = ERR_SUCCESS,
        }

        /// <summary>
        /// 初期化情報
        /// </summary>
        public struct T_OUTDEVCMN_INI_INF
        {
            /// <summary>
            /// DevIni is a struct, so Initialize receives a copy. A new instance has 0 here and a
            /// null path.
            /// </summary>
            public uint uiLogOut;
            public string szLogPath;
        }

        public class T_START_JOB
        {
            /// <summary>
            /// Fields without an initializer keep their type defaults: 0 for numbers, false for
            /// flags, and null for strings and printChStruct.
            /// </summary>
            public UInt32 Job_ID;

            public string Order_ID;

            public string Order_No_Disp;

            public string ipAddr;

            public Int32 CopyNum;

            public ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings printChStruct;

            public Boolean immediate;

            public Boolean LabelIndexFlag;

            public Boolean IndexFlag;

            public E_MEDIA_TYPE MediaType;

            public Int32 priority;

            //コンストラクタ
            public T_START_JOB()
            {
                // Creates ezlab and every list, so code can add to FADOrderData or any IDS_ list
                // without a null check. The string fields are not initialized and stay null.
                ezlab = new T_EZLAB_START_JOB();
                IsDuplexPrinting = false;
                IsFADJob = false;
                FADOrderData = new List<DispenserOrderData>();
                LabelIndexLength = 0;
                IndexLengthMin = 0;
                IndexLengthMax = 0;
                PriceSheetLength = 0;
                TestPrintLength = 0;
                SorterNum = 0;
                SortPrintTray = 0;
                IDS_clientCustomerIds = new List<string>();
                IDS_uploadDateType = new List<int>();
                IDS_uploadNumberOfDays = new List<uint>();
                IDS_uploadDataSpecification = new List<string>();
                IDS_numberOfDownloads = new List<int>();
                IDS_passwordForDownload = new List<int>();
                IDS_uploadCollectionNameBinary = new List<string>();
                IDS_uploadIdNameBinary = new List<string>();

            }
            //試験印刷の有無
            public Boolean IsTestPrint;

            //一時停止の有無
            public Boolean IsPauseJobFlg;

            //両面印刷フラグ
            public Boolean IsDuplexPrinting;

            //基本CMSのオン、オフ情報
            public bool Collate;

            //両面印刷の印刷枚数情報
            public uint DuplexPrintingCopyNum;

            //EZLab用の情報を詰める構造体
            public T_EZLAB_START_JOB ezlab;

            //注文ごとの拡張CMS制御情報
            public string PrinterSettingExOrder;

            //ページプリンタからのCMSの設定値がfalseになるとき：false
            //ページプリンタからのCMSの設定値がtrueになるとき：基本CMSの設定値
            public bool PrinterCmsFlag;

            //FAD情報
            public List<DispenserOrderData> FADOrderData;

            /// <summary>
            /// The constructor sets this to false explicitly, which is the same as its field
            /// default.
            /// </summary>
            public bool IsFADJob;

            /// <summary>
            /// Units are 0.1 mm, so a value of 1520 means 152.0 mm, and 0 from the constructor
            /// means no length has been given.
            /// </summary>
            public uint LabelIndexLength;         //原紙おくり長(ラベルインデックス) 0.1mm単位
            public uint PriceSheetLength;       //原紙おくり長(プライス) 0.1mm単位
            public uint IndexLengthMin;           //原紙おくり長(MIN) 0.1mm単位
            public uint IndexLengthMax;           //原紙おくり長(MAX) 0.1mm単位
            public uint TestPrintLength;          //印画紙おくり長 0.1mm単位

            /// <summary>
            /// Set to 0 by the constructor, like SortPrintTray, which is its default anyway.
            /// </summary>
            public uint SorterNum;//振り分け数

            /// <summary>
            /// Starts null, like the other single IDS_ strings; only the IDS_ lists are created by
            /// the constructor.
            /// </summary>
            public string IDS_userid;//ユーザ名

            public string IDS_password;//パスワード

            public string IDS_customerId;//お客様番号

            public uint IDS_serviceType;//IDS用印紙

            public string IDS_EZCOrderNum;//IDS用発注番号

            /// <summary>
            /// Not touched by the constructor, so it starts false.
            /// </summary>
            public bool isUpload;

            //マシン名 30バイト
            public string IDS_MachineName;

            //リオーダー回数 0~999
            public uint IDS_ReorderCount;
            //ソートプリントトレイ
            public uint SortPrintTray;
            /// <summary>
            /// Starts null, because only the list-valued IDS_ fields are created.
            /// </summary>
            public string IDS_uploadCollectionId;
            //DL時のパスワード、有効期限、一時プリントフラグ
            public List<string> IDS_clientCustomerIds;
            public string IDS_groupCustomerId;
            /// <summary>
            /// This list and the IDS_ lists around it are created empty and separately, and nothing
            /// here keeps their lengths in step.
            /// </summary>
            public List<int> IDS_uploadDateType;
            public List<uint> IDS_uploadNumberOfDays;

            //DL時の機種情報
            public List<string> IDS_uploadDataSpecification;

            public List<int> IDS_numberOfDownloads;
            public List<int> IDS_passwordForDownload;
            public List<string> IDS_uploadCollectionNameBinary;
            public List<string> IDS_uploadIdNameBinary;

            /// <summary>
            /// This is a uint rather than a bool, so any nonzero value is possible. It starts at 0.
            /// </summary>
            public uint IDS_isErrorAttentionDlogDisp;
        }

        /// <summary>
        /// EZLab用の情報を詰める構造体
        /// </summary>
        public class T_EZLAB_START_JOB
        {
            /// <summary>
            /// イメージの取り込み元のデバイスの種類
            /// 0：AIOディスク 1:EZLabサーバ
            /// </summary>
            public uint IsEZLabIn;

            /// <summary>
            /// EZLabreqXML　ネットワークパス
            /// </summary>
            public string EZLabInXMLFilePath;

            /// <summary>
            /// ジョブを出力するデバイス
            /// 0：IH-35-FX 1:IH-37-FX 2:ST-80
            /// </summary>
            public string Device;

            /// <summary>
            /// インデックスシートフラグ
            /// 0：設定不可 1:設定可 半コマ指定はない
            /// </summary>
            public uint IndexSheet;

            /// <summary>
            /// CD出力可能フラグ
            /// 0：設定不可 1:設定可
            /// </summary>
            public uint CDOutput;

            /// <summary>
            /// CDインデックスシートフラグ
            /// 0：設定不可 1:設定可
            /// </summary>
            public uint CDIndexSheet;

            /// <summary>
            /// CD出力を行う機種
            /// </summary>
            public string CDAuthoringDevice;

            /// <summary>
            /// 発注機器IPアドレス
            /// </summary>
            public string MediaSrv;

            /// <summary>
            /// 発注カウンター名
            /// </summary> 
            public string MediaCnt;

            /// <summary>
            /// 発注グループ名
            /// </summary>
            public string MediaGrp;

            /// <summary>
            /// ラベルインデックス印刷枚数
            /// </summary>
            public string LabelCnt;

            //コンストラクタ
            public T_EZLAB_START_JOB()
            {
                // These three fields start empty instead of null, while EZLabInXMLFilePath, Device
                // and CDAuthoringDevice are left null.
                MediaSrv = string.Empty;
                MediaCnt = string.Empty;
                MediaGrp = string.Empty;
                // The label count is kept as a string, so it starts as the text "0", not the
                // number.
                LabelCnt = "0";
            }
        }

        /// <summary>
        /// The base constructor runs before this body, so the inherited lists and ezlab already
        /// exist when the three values are stored.
        /// </summary>
        public class CPickingOutStartJob : T_START_JOB
        {
            /// <summary>
            /// All three properties are get-only, so these values are fixed once the constructor
            /// has run.
            /// </summary>
            public string DstDir
            {
                get { return m_strDstDir; }
            }

            public bool ChangeFileName
            {
                get { return m_bChangeFileName; }
            }

            /// <summary>
            /// Returns the stored list itself, so a caller can still add to it or remove from it.
            /// </summary>
            public List<string> StrFileNames
            {
                get { return m_strFileNames; }
            }

            /// <summary>
            /// The empty-string initializer is overwritten by the constructor argument, even when
            /// that argument is null.
            /// </summary>
            protected string m_strDstDir = String.Empty;
            protected bool m_bChangeFileName;
            protected List<string> m_strFileNames;

            public CPickingOutStartJob(string strDstDir, bool bChangeFileName, List<string> strFileNames)
            {
                m_strDstDir = strDstDir;
                m_bChangeFileName = bChangeFileName;
                // Stores the caller's list reference. Later changes the caller makes to the list
                // show up through StrFileNames.
                m_strFileNames = strFileNames;
            }
        }

        /// <summary>
        /// The constructor creates both lists, so PrtInf and PrintOrder are empty, not null, on a
        /// new request.
        /// </summary>
        public class T_OUT_IMAGE
        {
            public string Order_ID;

            public string Order_No_Disp;

            public uint Job_ID;

            /// <summary>
            /// Holds one entry per print; PrintOrder refers to prints by their Print_No, not by
            /// their position in this list.
            /// </summary>
            public List<T_PRINT_INFO> PrtInf;

            /// <summary>
            /// プリント番号を指定して並び順を列挙させたもの（前面情報を優先するため）
            /// </summary>
            public List<int> PrintOrder;

            /// <summary>
            /// Starts false, and WorkColorSpace starts at 0, because the constructor leaves them
            /// untouched.
            /// </summary>
            public Boolean PtnCms;

            public uint WorkColorSpace;

            public uint Testprint_Job_ID;

            /// <summary>
            /// 処理中ピースID(is時のみ)
            /// </summary>
            public uint PieceID;

            //コンストラクタ
            public T_OUT_IMAGE()
            {
                PrtInf = new List<T_PRINT_INFO>();
                PrintOrder = new List<int>();
                // Set to 0 explicitly, like PieceID; both are already 0 by default.
                Testprint_Job_ID = 0;
                PieceID = 0;
            }
        }

        /// <summary>
        /// 画像出力構造体
        /// </summary>
        public class T_PRINT_INFO
        {
            /// <summary>
            /// プリントNo（システムが採番するプリント番号を指す）
            /// </summary>
            public int Print_No;

            /// <summary>
            /// 画像の横サイズ
            /// </summary>
            public uint Paper_W;

            /// <summary>
            /// 画像の縦サイズ
            /// </summary>
            public uint Paper_H;

            /// <summary>
            /// 出力する画像のフィルパス
            /// </summary>
            public string OutImagePath;

            /// <summary>
            /// メディア出力する画像のフルパス
            /// </summary>
            public List<string> MediaOutImgPath;

            /// <summary>
            /// 微小回転
            /// </summary>
            public bool IsMicroRotate;

            /// <summary>
            /// 画像の横サイズ(回転後)
            /// </summary>
            public uint VirPaper_W;

            /// <summary>
            /// 何枚印刷するか
            /// </summary>
            public uint PrintRept;

            /// <summary>
            /// CVP１行目文字情報
            /// </summary>
            public string CvpDataLine1Path;

            /// <summary>
            /// CVP２行目文字情報
            /// </summary>
            public string CvpDataLine2Path;

            /// <summary>
            /// CvpSize and the two uint font sizes start at 0; the two other int CVP fields are set
            /// to -1 by the constructor.
            /// </summary>
            public int CvpSize;
            public int CvpNumberOfLines;
            public int CvpUnifiedFontSize;
            public uint CvpFontSize1stLine;
            public uint CvpFontSize2ndLine;

            /// <summary>
            /// エドガー補正値 
            /// </summary>
            public Int32 ESPCorrection;

            /// <summary>
            /// Not set by the constructor, and EzLabPrtInf is also left null, so each must be
            /// assigned before use.
            /// </summary>
            public Paper_Info paperInfo;

            public T_EZLAB_PRINT_INFO EzLabPrtInf;

            /// <summary>
            /// The constructor sets None (-1) explicitly, because the enum default of 0 would mean
            /// Printer.
            /// </summary>
            public ePrintingMethod PrintingMethod;

            /// <summary>
            /// Resolution starts at 0; ImageWidth and ImageHeight keep their default of 0 as well.
            /// </summary>
            public uint Resolution; 
                
            public uint ImageWidth;

            public uint ImageHeight;

            /// <summary>
            /// The constructor sets this to an empty string and CollateFrame to false.
            /// </summary>
            public string PrinterSettingExFrame;

            public bool CollateFrame;

            /// <summary>
            /// The default is SizeC, which is value 0 and is also the enum's own default.
            /// </summary>
            public ePrintSizeSetting printType;

            /// <summary>
            /// 出力画像を作成する際の元となった画像のファイル名
            /// </summary>
            public string OriginalFileName;

            //コンストラクタ
            public T_PRINT_INFO()
            {
                // After this runs, MediaOutImgPath is an empty list and OriginalFileName is an
                // empty string, while OutImagePath and the CVP paths stay null.
                PrintingMethod = ePrintingMethod.None;
                MediaOutImgPath = new List<string>();
                IsMicroRotate = false;
                Resolution = 0;
                PrinterSettingExFrame = string.Empty;
                CollateFrame = false;
                printType = ePrintSizeSetting.SizeC;
                OriginalFileName = string.Empty;
                // These two start at -1 instead of the 0 that the other int fields keep.
                CvpNumberOfLines = -1;
                CvpUnifiedFontSize = -1;
            }
        }

        /// <summary>
        /// EZLab用の情報を詰める構造体
        /// </summary>
        public class T_EZLAB_PRINT_INFO
        {
            /// <summary>
            /// インデックス出力時の枠幅値
            /// </summary>
            public Double BorderWidth;

            /// <summary>
            /// メディア名称
            /// </summary>
            public string Media;

            /// <summary>
            /// 前面情報
            /// </summary>
            public string Frontprint;

            /// <summary>
            /// 前面情報の左右位置（0：左、1：中央、2：右）
            /// </summary>
            public string FrontprintJustify;

            /// <summary>
            /// 画像の回転（0,0反時計回り（右肩上がり）、1時計回り（右肩下がり））
            /// </summary>
            public int rotate;

            /// <summary>
            /// CDオーサリング出力時の画像回転（0：反時計回り（右肩下がり）、1：時計回り（右肩上がり））
            /// </summary>
            public int CDRotate;

            /// <summary>
            /// Zero by default, which the constructor also sets explicitly.
            /// </summary>
            public uint ColorSpace;

            /// <summary>
            /// The constructor sets this to null explicitly, unlike CropInfo, which it creates.
            /// </summary>
            public Gui_Info GuiInfo;

            /// <summary>
            /// 元画像ファイル（※プラテン：tif、フィルム：iGuideから取得した形式）タイプリネーム時には使用しないはず
            /// </summary>
            public string ImgType;

            /// <summary>
            /// EZLabではDscvID、キープロダクトではkpiID、dac情報が入る
            /// </summary>
            public string dac;

            /// <summary>
            /// ピースID
            /// </summary>
            public uint PID;

            /// <summary>
            /// フレームNo
            /// </summary>
            public uint FID;

            /// <summary>
            /// 画像の形式（smp、etc）
            /// </summary>
            public string SrcType;

            /// <summary>
            /// PrtType, like ImgType, dac, SrcType and FrontprintJustify, is not set in the
            /// constructor and stays null.
            /// </summary>
            public string PrtType;

            /// <summary>
            ///  0:マスターのみ 1:クロップ+マスター
            /// </summary>
            public uint EZLabPrintSW;

            /// <summary>
            /// EZLab原稿指定の有無
            /// </summary>
            public uint IsIndex;

            /// <summary>
            /// クロップ画像なしメディア画像 1:あり 0:なし
            /// </summary>
            public uint EZLabMediaSW;

            /// <summary>
            /// クロップ画像なしインデックス画像 1:あり 0:なし
            /// </summary>
            public uint EZLabIndexSW;

            /// <summary>
            /// Because the constructor creates a T_CROP_INFO, CropInfo.CropRect is always a
            /// four-element array here.
            /// </summary>
            public T_CROP_INFO CropInfo;

            public string Original_Order_ID;

            public uint Original_Piece_ID;

            public uint Original_Frame_No;

            /// <summary>
            /// Not set by the constructor, so it is 0; PID and FID are also left at 0.
            /// </summary>
            public uint KomaNum;

            public bool IsMediaReq;

            //コンストラクタ
            public T_EZLAB_PRINT_INFO()
            {
                BorderWidth = 0;
                Media = string.Empty;
                Frontprint = string.Empty;
                rotate = 0;
                CDRotate = 0;
                ColorSpace = 0;
                GuiInfo = null;
                // Each print info gets its own crop object, so changing one does not affect
                // another.
                CropInfo = new T_CROP_INFO();
                Original_Order_ID = string.Empty;
                Original_Piece_ID = 0;
                Original_Frame_No = 0;
                EZLabPrintSW = 0;
                EZLabIndexSW = 0;
                EZLabMediaSW = 0;
                IsIndex = 0;
                // After the constructor, all the switch fields are 0 and IsMediaReq is false.
                IsMediaReq = false;
            }
        }

        /// <summary>
        /// The constructor sets only CropRect; rotate and Tilt keep their default of 0.
        /// </summary>
        public class T_CROP_INFO
        {
            /// <summary>
            /// クロップ範囲[左],[上]、[右],[下]
            /// クロップ範囲：X軸→135mm=1440,240mm=2298、Y軸→縦長原稿：100mm=1200、縦原稿：152mm=1815
            /// </summary>
            public int[] CropRect;

            /// <summary>
            /// 回転角度(0:回転なし,90:左回転,180:逆さに回転,270:右回転)
            /// </summary>
            public int rotate;
            /// <summary>
            /// 傾き 単位（mm）
            /// </summary>
            public int Tilt;

            //コンストラクタ
            public T_CROP_INFO()
            {
                // Creates four zeroed entries in the order left, top, right, bottom, so indexes 0
                // to 3 are always valid on a new instance.
                CropRect = new int[4];
            }
        }

        /// <summary>
        /// ストップ要求用
        /// </summary>
        public struct T_STOP_JOB
        {
            /// <summary>
            /// Stop, restart, abort, end and delete requests are structs, so each call copies them,
            /// and a default instance has a null Order_ID and job ID 0.
            /// </summary>
            public string Order_ID;
            public string Order_No_Disp;
            public uint Job_ID;
            public T_OPTION Option;
        }

        /// <summary>
        /// Option情報
        /// </summary>
        public struct T_OPTION
        {
            /// <summary>
            /// Nested in T_STOP_JOB by value. Its strings are null and FrontPos is 0 unless they
            /// are set.
            /// </summary>
            public string CustomImageData;
            public string CustomEditData;
            public string CVP1;
            public string CVP2;
            public string Front;
            public uint FrontPos;
        }

        /// <summary>
        /// 再スタート要求用
        /// </summary>
        public struct T_RESTART_JOB
        {
            /// <summary>
            /// Holds only the identifiers; it has no option data.
            /// </summary>
            public string Order_ID;
            public string Order_No_Disp;
            public uint Job_ID;
        }

        /// <summary>
        /// アボート要求用
        /// </summary>
        public struct T_ABORT_JOB
        {
            /// <summary>
            /// This adds an address to the identifiers the other job structs hold.
            /// </summary>
            public string Order_ID;
            public string Order_No_Disp;
            public uint Job_ID;
            public string ipAdress;
        }

        /// <summary>
        /// ジョブ終了用
        /// </summary>
        public struct T_END_JOB
        {
            /// <summary>
            /// T_DELETE_JOB below has the same three fields but is a separate type, so the two
            /// cannot be passed in place of each other.
            /// </summary>
            public uint Job_ID;
            public string Order_ID;
            public string Order_No_Disp;
        }

        /// <summary>
        /// JOB強制終了用
        /// </summary>
        public struct T_DELETE_JOB
        {
            public uint Job_ID;
            public string Order_ID;
            public string Order_No_Disp;
        }

        /// <summary>
        /// リクエスト終了要求用
        /// </summary>
        public struct T_GET_END_REQUEST
        {
            /// <summary>
            /// Only the values 0 and 1 are documented, but a UInt16 can hold others.
            /// </summary>
            public UInt16 Flag; //0が発注終了要求、1がクロップエラー情報
        }

        /// <summary>
        /// EventLog取得用
        /// </summary>
        public struct T_LOGLIST_JOB
        {
            /// <summary>
            /// T_ORDERLIST_JOB has the same layout but is a separate type, so the list methods
            /// cannot be given each other's request.
            /// </summary>
            public uint needNum;
            public string szOrderID;
        }

        /// <summary>
        /// 注文情報取得用
        /// </summary>
        public struct T_ORDERLIST_JOB
        {
            public uint needNum;
            public string szOrderID;
        }

        /// <summary>
        /// ジョブ終了用
        /// </summary>
        public struct T_MEDIA_END_JOB
        {
            /// <summary>
            /// A default instance has bPrintLabel 0 and mediaOutMod NORMAL, because NORMAL is the
            /// enum's value 0.
            /// </summary>
            public string Order_ID;
            public uint uiJobID;
            public string ServiceName;
            public string Order_No_Disp;
            public string Action;
            public Int32 bPrintLabel;
            public string ReferenceID;
            public string ShopInfo;
            public string FolderGuid; // NORICS OROの出力画像と合成画像を格納しているフォルダ
            /// <summary>
            /// The enum's aliases also equal 0, so a default struct reads as FIRST and REORDER as
            /// well as NORMAL.
            /// </summary>
            public eMediaOutOrderType mediaOutMod; //通常発注かラベルのみ発注かCTスキャン発注か
            public string SaveCompositeImage; // AIO上の合成画像のフルパス
        }

        /// <summary>
        /// ISでの画像出力用データ群
        /// </summary>
        public struct T_OUT_MEDIA_IMAGE
        {
            /// <summary>
            /// The array fields are null in a default instance and are shared rather than copied
            /// when the struct is passed.
            /// </summary>
            public string Order_ID;
            public string Order_No_Disp;
            public uint Job_ID;
            public object[] stSaveImage; //is専用の保存場所・保存用ファイル名格納用構造体配列（構造体の中身はintやfloat、ushortなどが入っているがobject型に直して格納。クリックしてみて詳細情報が見れるはず）
            public object[] stOption;//is専用のデータ格納用構造体配列（構造体の中身はintやfloat、ushortなどが入っているがobject型に直して格納。クリックしてみて詳細情報が見れるはず）
            public int[] Media_No;//audGetPvInfoJob()で取得した素材NOが入っている
            public Input_Media_Type InputMediaCHSIDInfo;//audGetPvInfoJob()で取得した素材情報が入っている
            public Piece_Info pieceInfo;
            public CONFIGXML configXml;
            public eMediaOutOrderType mediaOutMod;//通常か振り分け用かラベルのみか
            /// <summary>
            /// Defaults to 0, which the comment above maps to Force.
            /// </summary>
            public int OutImageForm;//画像出力形式（Force時：速報レベルで印画紙が伸び縮み、ストレッチ時は原稿のアスペクト比に合わせて印画紙が伸び縮みする。印刷ジョブ速度は少し早くなる）0:Force 1:Stretch 2:Crop
        }

        /// <summary>
        /// 発注の種類
        /// </summary>
        public enum eMediaOutOrderType
        {
            /// <summary>
            /// Values are implicit: NORMAL is 0, CT_ORDER is 1, LABEL_ONLY is 2, and COUNT is 3,
            /// the number of distinct kinds.
            /// </summary>
            NORMAL,//通常の発注
            CT_ORDER, //CTスキャン発注
            LABEL_ONLY,//ラベルインデックスのみの発注
            COUNT,
            // Names the manage-order part uses for a normal (image-carrying) order.
            OUT_BASE_ORDER = NORMAL,
            FIRST = NORMAL,
            REORDER = NORMAL,
        }

        /// <summary>
        /// 出力サイズ
        /// </summary>
        public enum ePrintSizeSetting
        {
            /// <summary>
            /// SizeC through Album take 0 to 9 and COUNT is 10. The aliases below do not change
            /// these values.
            /// </summary>
            SizeC,
            SizeP,
            SizeH,
            Idx135,
            Idx240,
            IdxMedia,
            Label,
            Price,
            Package,
            Album,
            COUNT,
            // Names the manage-order part uses for the same sizes.
            C_size = SizeC,
            /// <summary>
            /// Because many names share one value, ToString on an aliased value may return any of
            /// them, so code should compare values, not names.
            /// </summary>
            E_PRINT_C_SIZE = SizeC,
            eNORMAL = SizeC,
            Normal = SizeC,
            E_PRINT_COMPANYPRINT = SizeC,
            P_size = SizeP,
            E_PRINT_P_SIZE = SizeP,
            ePANO = SizeP,
            E_PRINT_PANORAMA = SizeP,
            HG_size = SizeH,
            E_PRINT_H_SIZE = SizeH,
            eHAGAKI = SizeH,
            E_PRINT_FILMSIZE_135 = Idx135,
            PSSZ_PrintSizeYoko8in = Idx135,
            E_PRINT_FILMSIZE_240 = Idx240,
            PSSZ_PrintSizeYoko9in = Idx240,
            E_PRINT_MEDIASIZE = IdxMedia,
            PSSZ_PrintSizeYoko10in = IdxMedia,
            E_PRINT_INDEX_TONEINDEX = Label,
            /// <summary>
            /// LLONG_SIZE and PRINT_SINGLE_SHEET_SIZE both equal Price, which is 7.
            /// </summary>
            LLONG_SIZE = Price,
            PRINT_SINGLE_SHEET_SIZE = Price,
        }
        /// <summary>
        /// プリント方式の種類
        /// </summary>
        public enum ePrintingMethod
        {
            /// <summary>
            /// Values are explicit, so reordering these lines does not change them. None is -1,
            /// which is why T_PRINT_INFO sets it explicitly.
            /// </summary>
            None = -1,  //未設定
            Printer = 0,//アドビプリンタ（ほとんど使われないイメージ）
            Normal = 1, //マニキュア
            Quality1 = 2,//高画質
            // Names the manage-order part uses for "not set" and for the plain method.
            Undefind = None,
            Invalid = None,
            FrameBuffer = Normal,
        };

        public class SupportedImageFileType
        {
            /// <summary>
            /// On a list, XmlElement makes XmlSerializer write each extension as its own repeated
            /// ImageFileExtension element, with no wrapping element.
            /// </summary>
            [System.Xml.Serialization.XmlElement("ImageFileExtension")]
            public List<string> m_strImageFileExtension; //!< 画像ファイル名の拡張子を表す文字列(ex."TIF")

            /// <summary>
            /// Maps to the xml:space attribute of the element. It stays null when the input has no
            /// such attribute.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute(AttributeName = "space", Namespace = "http://www.w3.org/XML/1998/namespace")]
            public string Space;
        };

        public class ZenrotixSystemInfo
        {
            /// <summary>
            /// Stays null after deserialization if the SupportedImageFileType element is absent,
            /// while the string fields below keep their empty-string initializers.
            /// </summary>
            [System.Xml.Serialization.XmlElement("SupportedImageFileType")]
            public SupportedImageFileType m_SupportedImageFileType; //!< サポートしている画像ファイルの形式                    
            [System.Xml.Serialization.XmlElement("Generator")]
            public string m_strGenerator = String.Empty;         //!< XMLパケットを生成した機器等を示す(ex."NSS1 CGP")
            [System.Xml.Serialization.XmlElement("DateTime")]
            public string m_DateTime = String.Empty;             //!< パケット生成時の時刻                                   
            [System.Xml.Serialization.XmlElement("Version")]
            public string m_strVersion = String.Empty;           //!< Generatorが対応するバージョンを示す(ex."3.00.00")     
            /// <summary>
            /// Starts at -1, so a packet without a Result element deserializes as -1 instead of 0.
            /// </summary>
            [System.Xml.Serialization.XmlElement("Result")]
            public Int32 m_iResult = -1;                         //!< homeリクエストの結果を示す(P6-3.homeの応答参照)       
            [System.Xml.Serialization.XmlElement("ResultLog")]
            public string m_strResultLog = String.Empty;         //!< homeリクエストの結果の理由を示す文字列                
            [System.Xml.Serialization.XmlElement("SystemName")]
            public string m_strSystemName = String.Empty;        //!< システム名を示す文字列(ex."X100")                     
            [System.Xml.Serialization.XmlElement("SystemVersion")]
            public string m_strSystemVersion = String.Empty;     //!< システムのバージョンを示す(ex."3.00.00")              
            [System.Xml.Serialization.XmlElement("InterfaceVersion")]
            public string m_strInterfaceVersion = String.Empty;  //!< I/Fのバージョンを示す(ex."3.00.00")
            /// <summary>
            /// The free space is kept as text, not as a number.
            /// </summary>
            [System.Xml.Serialization.XmlElement("OrderFreeSpace")]
            public string m_OrderFreeSpace = String.Empty;  //!< 空き容量
        };

        /// <summary>
        /// Shares the header fields of ZenrotixSystemInfo but is a separate class, so a change to
        /// one is not carried over to the other.
        /// </summary>
        public class ZenrotixCancelOrder
        {
            /// <summary>
            /// Has no initializer, so a missing Sub element leaves it at 0, while Result falls back
            /// to -1.
            /// </summary>
            [System.Xml.Serialization.XmlElement("Sub")]
            public Int32 m_iSub;
            [System.Xml.Serialization.XmlElement("Generator")]
            public string m_strGenerator = String.Empty;         //!< XMLパケットを生成した機器等を示す(ex."NSS1 CGP")
            [System.Xml.Serialization.XmlElement("DateTime")]
            public string m_DateTime = String.Empty;             //!< パケット生成時の時刻                                   
            [System.Xml.Serialization.XmlElement("Version")]
            public string m_strVersion = String.Empty;           //!< Generatorが対応するバージョンを示す(ex."3.00.00")     
            [System.Xml.Serialization.XmlElement("Result")]
            public Int32 m_iResult = -1;                         //!< homeリクエストの結果を示す(P6-3.homeの応答参照)       
            [System.Xml.Serialization.XmlElement("ResultLog")]
            public string m_strResultLog = String.Empty;         //!< homeリクエストの結果の理由を示す文字列                
            /// <summary>
            /// OrderID is the field this class adds; the header fields above repeat those of
            /// ZenrotixSystemInfo.
            /// </summary>
            [System.Xml.Serialization.XmlElement("OrderID")]
            public string m_OrderID = String.Empty;                //!< 発注ファイル識別番号
        };
    }
}
