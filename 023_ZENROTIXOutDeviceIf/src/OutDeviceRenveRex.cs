/*
 * Connects the controller's request queue to a native media-writer DLL. Public request methods put
 * request objects into MediaComQue and release MediaCommandSema. ProcessStart runs on a pool
 * thread started by the constructor, waits until MediaOutputInitialize has initialized the DLL and
 * set ProcStartFlag, and then dispatches each request by type to the builders that assemble a
 * MediaOutOrder and send it to the DLL. The DLL reports progress through the static
 * CallbackCopyInfo. That callback recovers the ID_ADMINISTRATION passed through a GCHandle at
 * initialization and queues status events. m_SemaphorePublisherInfo links the callback to
 * EndOutJob, which waits on it for INFO requests.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.Controller.Common;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.Controller.Common.XMLACC;
using XMLACC = ZENROTIX.Controller.Common.XMLACC;
using System.IO;

namespace ZENROTIX.OutDeviceIf
{
    public partial class OutDeviceRenveRex : OutDeviceIf
    {
        #region 定数宣言
        /// <summary>
        /// These sizes are the SizeConst values of the fixed-length marshalled fields below. Each
        /// must equal the size of the matching native field; otherwise every field after it is read
        /// at the wrong offset.
        /// </summary>
        private const int NKPB_SERVICENAMESIZE = 128;           // サービス名文字列配列の数
        private const int MAX_PATH = 260;                       // PART  サイズ	
        private const int NKPB_VERSTRSIZE = 64;                 // バージョン文字列配列の数
        private const int NKPB_MAXSPLITORDER = 100;             // 最大分割オーダー枚数
        private const int NKPB_MAXORDER = 100;                  // 最大Job枚数
        /// <summary>
        /// Sizes the single order-number fields. Multiplied by NKPB_MAXORDER, it also sizes the
        /// flat order-number buffer in T_NKPB_ORDERLIST: 100 × 256 = 25,600 characters.
        /// </summary>
        private const int NKPB_ORDERNOSIZE = 256;               // オーダーNo情報最大長
        private const int NKPB_MEDIAOUTINFORESERVE = 248;       // T_NKPB_MEDIAOUTINFO の Reserve のサイズ
        /// <summary>
        /// Besides sizing the reserve field, this value (258) is reused by RetrieveImages as the
        /// longest destination path it builds. Names are cut to 254 characters so a four-character
        /// extension still fits.
        /// </summary>
        private const int NKPB_COPYRESULTRESERVE = 258;         // T_NKPB_COPYRESULT の Reserve のサイズ
        private const int NKPB_ORDERLISTRESERVE = 260;          // T_NKPB_ORDERLIST の Reserve のサイズ
        private const int NKPB_ORDERLIST_RESERVE = 260;     // （Controller）T_NKPB_ORDERLIST Reserve サイズ
        #endregion

        #region 定数宣言
        //メモリーカード指定の番号
        public enum MediaOutDevice : int
        {
            //メディア名
            NKPB_EMODev_NONE = 0,       // 未定義
            NKPB_EMODev_FD = 1,         // フロッピー(NEC PC-9821)
            NKPB_EMODev_CDR = 2,        // CD-R（IDE）
            NKPB_EMODev_DVD = 5,        // DVD
            NKPB_EMODev_SM = 6,         // スマートメディア（共有メモリカードスロットを利用）
            NKPB_EMODev_CF = 7,         // コンパクトフラッシュ（共有メモリカードスロットを利用）
            NKPB_EMODev_PCCARD = 8,     // PCカード（共有メモリカードスロットを利用）
            NKPB_EMODev_HD = 9,         // ハードディスク
            NKPB_EMODev_SD = 10,        // SD(セキュアデジタル)共有メモリカードスロットを利用
            NKPB_EMODev_MS = 11,        // メモリースティック(共有メモリカードスロットを利用)
            NKPB_EMODev_XD_CARD = 12,   // ＸＤメモリカード
            NKPB_EMODev_MINI_SD = 13,   // miniSD
            NKPB_EMODev_MS_DUO = 14,    // MS DUO
            NKPB_EMODev_DVDRAM = 16,    // DVD-RAM
            NKPB_EMODev_USB = 17,       // USB メモリ・リーダライタ
            NKPB_EMODev_RSMMC = 18,     // RS-MMC
            NKPB_EMODev_UPLOAD = 19,    // WEBボックスアップロード
            NKPB_EMODev_BRAVO = 32,     // エプソンBRAVO機
            NKPB_EMODev_RIMAGE = 33,    // 富士フィルムRIMAGE機
            // Names the manage-order part uses for the same devices.
            DVD_R = NKPB_EMODev_DVD,
            /// <summary>
            /// These aliases share numbers with the names above: DVD_R is 5 and UDI_POD is 19. A
            /// number received from the DLL therefore matches both names. Numeric comparisons are
            /// unaffected, but printing the enum may show either name.
            /// </summary>
            DVD_RW = NKPB_EMODev_DVDRAM,
            UDI_POD = NKPB_EMODev_UPLOAD,
            UDI_EOS_01 = NKPB_EMODev_BRAVO,
            CTP_EOS1 = NKPB_EMODev_RIMAGE,
        };

        //ファイル構造
        public enum MediaOutFolder : int
        {
            NKPB_EMOFolder_NONE = 0,        // 不明
            NKPB_EMOFolder_DCF = 1,         // (DCF)<作者名>\DCF_001
            NKPB_EMODev_DCF_PICTURE = 2,    // (DCF)DCF_001\PICTURE
            NKPB_EMODev_DCF_PICTURE2 = 4,   // (DCF)DCF_001\PICTURE XXXの直下
        };

        //パッケージタイプ
        public enum eNKPBMediaType : int
        {
            NKPB_EMediaType_CD_None = 0,        // CD
            NKPB_EMediaType_CD_Simple_Win = 1,  // CD      Simple_Win
            NKPB_EMediaType_CD_Simple_Mac = 2,  // CD      Simple_Mac
            NKPB_EMediaType_CD_Deluxe = 3,      // CD      Deluxe
            NKPB_EMediaType_CD_PictureCd = 4,   // CD      PictureCd
            NKPB_EMediaType_CD_Video = 5,       // CD      Video
            NKPB_EMediaType_CD8_None = 6,       // CD8
            NKPB_EMediaType_CD8_Simple_Win = 7, // CD8     Simple_Win
            NKPB_EMediaType_CD8_Simple_Mac = 8, // CD8     Simple_Mac
            NKPB_EMediaType_DVD_None = 9,       // DVD     
            NKPB_EMediaType_DVD_Simple_Win = 10, // DVD     Simple_Win
            NKPB_EMediaType_DVD_Video = 11,     // DVD     Video
            NKPB_EMediaType_DVDL_None = 12,     // DVDL    
            NKPB_EMediaType_DVDL_SimpleWin = 13, // DVDL    Simple_Win
            NKPB_EMediaType_DVDL_Video = 14,    // DVDL    Video  
            NKPB_EMediaType_CD_MediaCopy = 15,  // CD MediaCopy     Simple_Win
            NKPB_EMediaType_CD8_MediaCopy = 16, // CD8 MediaCopy    Simple_Win
            NKPB_EMediaType_DVD_MediaCopy = 17, // DVD MediaCopy     Simple_Win
            NKPB_EMediaType_DVDL_MediaCopy = 18, // DVDL MediaCopy    Simple_Win
            // Names the manage-order part uses for the DVD kinds 9 to 14.
            DVD_VMAE_VideoDVD = 9,
            /// <summary>
            /// Each number from 9 to 14 carries three names. For example, usMediaType 9 is
            /// NKPB_EMediaType_DVD_None, DVD_VMAE_VideoDVD and DVD_R at once, so the number alone
            /// does not tell which naming the sender meant.
            /// </summary>
            DVD_VR_VideoDVD = 10,
            DVD_VMAE_Picture_Music_PC = 11,
            DVD_VR_Picture_Music_PC = 12,
            DVD_VMAE_MP4 = 13,
            DVD_VR_MP4 = 14,
            DVD_R = 9,
            DVD_RW = 10,
            DVD_PLUSR = 11,
            DVD_PLUSRW = 12,
            DVD_PLUSR_DL = 13,
            DVD_PLUSRW_DL = 14,
        };

        //メディア価格シートプリント種別
        public enum eNKPBPriceType : int
        {
            NKPB_PriceType_NONE = 0,    // 競合しない
            NKPB_PriceType_TYPE1 = 1,   // 価格種類1を発行
            NKPB_PriceType_TYPE2 = 2,   // 価格種類2を発行
            NKPB_PriceType_OTHER = 3,   // 相手（通信元）にて発行
        };

        //フレームセーブDVD未処理フラグ
        public enum eNKPBSavePassFrame : int
        {
            NKPB_ESavePassFrame_NONE = 0,
            NKPB_ESavePassFrame_Valid = 1,  //フレームの一括セーブデータに
        };

        // アプリケーション共有メモリ番号
        public enum eNKPBAppId : int
        {
            NKPB_EAppId_Controller = 0x00000001,    // Controller
            NKPB_EAppId_EZLab = 0x00000002,         // EZLab
            NKPB_EAppId_NkPublisher = 0x00000004,   // NkPublisher
            NKPB_EAppId_NkPublisherCopy = 0x00000008,    // NkPublisherCopy
        };

        // エラー情報
        public enum eNKPBErrorInfo : int
        {
            /// <summary>
            /// Each value is a single bit. Several methods cast renveRex_GetLastError() to this
            /// enum for logging and reporting. Because there is no Flags attribute, a value that
            /// matches no name prints as its number.
            /// </summary>
            NKPB_EErrorInfo_ErrorNone = 0x00000000,     // エラー情報なし
            NKPB_EErrorInfo_ServicesNone = 0x00000001,     // サービスなし
            NKPB_EErrorInfo_DeviceNone = 0x00000002,     // デバイスなし 
            NKPB_EErrorInfo_MakeDiskError = 0x00000004,     // ディスク作成に失敗 
            NKPB_EErrorInfo_ImageFilePathError = 0x00000008,     // 画像ファイルが不正です 
            NKPB_EErrorInfo_ImageFilePathNone = 0x00000010,     // 編集済み画像ファイルが存在しません 
            NKPB_EErrorInfo_CommandFileError = 0x00000040,     // コマンド情報ファイルが不正です
            NKPB_EErrorInfo_ConfigFileNone = 0x00000080,     // 環境情報ファイルが見つかりません  
            NKPB_EErrorInfo_ConfigFileError = 0x00000100,     // 環境情報ファイルが不正です  
            NKPB_EErrorInfo_FormatError = 0x00000200,     // Format処理に失敗しました 
            NKPB_EErrorInfo_RecordError = 0x00000400,     // Record処理に失敗しました(*) 
            NKPB_EErrorInfo_VerifyError = 0x00000800,     // Verify処理に失敗しました 
            NKPB_EErrorInfo_AbortError = 0x00001000,     // Abort処理処理に失敗しました 
            NKPB_EErrorInfo_NoDiskSpace = 0x00002000,     // ディスクに空きがありません 
            NKPB_EErrorInfo_INSUFFICIENT_BUF = 0x00004000,     // バッファが足りません 
            NKPB_EErrorInfo_OtherError = 0x40000000,     // その他システムエラー 
        };

        // メディア出力状況
        public enum MediaOutStatus : int
        {
            /// <summary>
            /// CallbackCopyInfo branches on these values. Infomation releases the INFO wait and
            /// returns early. Done, Aborted and Error end a job or order. InfoNoImage reports the
            /// frame sort path. Every other value is forwarded as a progress event.
            /// </summary>
            NKPB_EMOStatus_WAIT = 0,     // 待機中
            NKPB_EMOtStatus_PASS = 1,     // 分割メディア出力免除
            NKPB_EMOStatus_Formatting = 2,     // ディスク初期化中 
            NKPB_EMOStatus_Recording = 3,     // 画像書き込み中
            NKPB_EMOStatus_Verifing = 4,     // ベリファイ中
            NKPB_EMOStatus_Done = 5,     // 正常終了
            NKPB_EMOStatus_Aborting = 6,     // 書込み中断指示受付
            NKPB_EMOStatus_Aborted = 7,     // 書込みが中断された
            NKPB_EMOStatus_Error = 8,     // エラー
            NKPB_EMOStatus_Reading = 9,     // 入力メディアの読込み中
            NKPB_EMOStatus_Infomation = 10,    // オーダー情報書き込み中
            NKPB_EMOStatus_InfoNoImage = 11,    // オーダー情報書き込み開始(画像出力なし)
        };

        //  出力画像サイズ
        public enum eNKPBOutImageSize : int
        {
            /// <summary>
            /// GetMediaOutSize turns these codes into pixel sizes. BASE is 512×768, and each step
            /// up or down doubles or halves both sides, so 4BASE is 1024×1536, 1_16BASE is 128×192
            /// and THROW is 0×0.
            /// </summary>
            NKPB_EMOSize_THROW = 0,     // 捨て書き
            NKPB_EMOSize_1_16BASE = 1,  // 1/16
            NKPB_EMOSize1_4BASE = 2,    // 1/4
            NKPB_EMOSize_BASE = 3,      // 1/1
            NKPB_EMOSize_4BASE = 4,     // 4倍
            NKPB_EMOSize_16BASE = 5,    // 16倍
            NKPB_EMOSize_64BASE = 6,    // 64倍
        };

        //  出力画像形式
        public enum eNKPBOutImageFormat : int
        {
            NKPB_EMOFormat_JPEG = 1,    // JPEG
            NKPB_EMOFormat_FPX = 2,     // FPX
            NKPB_EMOFormat_BMP = 3,     // BMP
            NKPB_EMOFormat_TIFF = 4,    // TIFF
        };

        // メディア集計取得に使うタイプ
        public enum eNKPBTotalType : int
        {
            /// <summary>
            /// ResetTotal passes the number straight to renveRex_ResetTotal, so each alias below
            /// resets the same counter as the name it equals.
            /// </summary>
            NKPB_TotalType_DAILY = 0,   // 日計
            NKPB_TotalType_TOTAL1 = 1,  // 総計1
            NKPB_TotalType_TOTAL2 = 2,  // 総計2
            // Names the manage-order part uses for the same totals (the day change resets the daily total).
            NKPB_DAILY_TOTAL = NKPB_TotalType_DAILY,
            NKPB_COUNTER1 = NKPB_TotalType_TOTAL1,
            NKPB_COUNTER2 = NKPB_TotalType_TOTAL2,
            NO_TOTAL_DELITE = NKPB_TotalType_DAILY,
        };

        // Win32エラー
        private enum eWin32ErrorCode : int
        {
            /// <summary>
            /// AskRetryRetrieving compares the low 16 bits of an exception's HResult with these
            /// numbers to choose which dialog to show.
            /// </summary>
            ERROR_FILE_NOT_FOUND = 2,
            ERROR_PATH_NOT_FOUND = 3,
            ERROR_WRITE_PROTECT = 19,
            ERROR_NOT_READY = 21,
            ERROR_SHARING_VIOLATION = 32,
            ERROR_DISK_FULL = 112
        }

        // フレーム回転角度
        public enum Rotation : int
        {
            /// <summary>
            /// OutImageFunc stores a frame's rotation as the number text of these values, for
            /// example "1" for right.
            /// </summary>
            up = 0,
            right = 1,
            down = 2,
            left = 3,
        }

        // CPH
        public enum CPH : int
        {
            /// <summary>
            /// OutImageFunc stores the size class as the member name ("C", "P" or "H"), not as a
            /// number.
            /// </summary>
            C = 0,
            P = 1,
            H = 2,
        }

        // フロントプリント位置
        public enum FPosition : int
        {
            /// <summary>
            /// AddOpInfoData writes Right, Left and Center as "RIGHT", "LEFT" and "CENTER"; None
            /// leaves the position unset.
            /// </summary>
            None = 0,
            Right = 1,
            Left = 2,
            Center = 3,
        }

        // メディア入力種類
        public enum InputKind : int
        {
            /// <summary>
            /// MediaOutImage_Info.Source holds these values as text, "0" to "3". EndJobFunc and
            /// RetrieveImages compare against that text to tell film frames from media files.
            /// </summary>
            nega = 0,
            posi = 1,
            media = 2,
            other = 3,
        }

        // APS日付フォーマット
        private enum APS_DATE_FORMAT : int
        {
            /// <summary>
            /// Read from the APS magnetic date info. GetDPOFData4Film orders year, month and day by
            /// this value and produces no date for NONE.
            /// </summary>
            YYMMDD = 0,
            MMDDYY = 1,
            DDMMYY = 2,
            NONE = 3,
        }

        // DPOF出力項目
        private enum DPOF_SW : int
        {
            /// <summary>
            /// Selects the DPOF items used by the front print. MakeDPOFDateInfo4Media treats DTM,
            /// DTM_FID, DTM_CMT and DTM_FID_CMT as meaning that a date is wanted.
            /// </summary>
            NONE = 0,
            DTM = 1,
            FID = 2,
            CMT = 3,
            DTM_FID = 4,
            DTM_CMT = 5,
            FID_CMT = 6,
            DTM_FID_CMT = 7,
        }

        // EXIF出力項目
        private enum EXIF_SW : int
        {
            /// <summary>
            /// Selects which part of the EXIF date and time MakeEXIFDate keeps. DATE_TIME is also
            /// compared against the front-print setting m_FInjiSitei.
            /// </summary>
            NONE = 0,
            DATE_TIME = 1,
            DATE = 2,
            TIME = 3,
        }

        // APS情報
        public struct T_APSDATAINFO
        {
            /// <summary>
            /// Filled by GetIxDataInfo for one frame. GetDPOFData4Film produces no DPOF date when
            /// that call succeeds and this field is 0.
            /// </summary>
            public int FrontSW;
        }

        // ラベルプリント行情報
        private struct LabelPrintLineInfo
        {
            /// <summary>
            /// Type and text of one label line. GetLabelPrintInfo4WG fills three of these before
            /// converting them to serializable line entries.
            /// </summary>
            public int Type;
            public string Str;
        }

        // APFイメージ
        public enum MediaName : int
        {
            /// <summary>
            /// The values are grouped by hundreds: 0 to 42 for film and mounts, 100 to 140 for the
            /// MFC set, and 200 to 211 for the CRP set.
            /// </summary>
            nNONE = 0,        /*  無   し  */
            n135F = 1,        /*  35mm フルスタンダード  */
            n135P = 2,        /*  35mm パノラマ  */
            n135H = 3,        /*  35mm ハイビジョン  */
            n135HD = 4,        /*  35mm ハイビジョンダブル  */
            n135FP = 5,        /*  35mm フルパノラマ  */
            n240C = 6,        /*  新   C  */
            n240P = 7,        /*  新   P  */
            n240H = 8,        /*  新   H  */

            n2B6X45 = 9,        /*   2ＢＢ   用   6×4.5   */
            n2B6X6 = 10,        /*   2ＢＢ   用   6×6   */
            n2B6X7 = 11,        /*   2ＢＢ   用   6×7   */
            n2B6X8 = 12,        /*   2ＢＢ   用   6×8   */
            n2B6X9 = 13,        /*   2ＢＢ   用   6×9   */
            n110 = 14,        /*  110  */

            /*  プリント  */
            nMOUNT135F = 15,        /*  35mm フルスタンダード  */
            nMOUNT135P = 16,        /*  35mm パノラマ  */
            nMOUNT135H = 17,        /*  35mm ハイビジョン  */
            nMOUNT135HD = 18,        /*  35mm ハイビジョンダブル  */
            nMOUNT135FP = 19,        /*  35mm フルパノラマ  */
            nMOUNT240C = 20,        /*  新   C  */
            nMOUNT240P = 21,        /*  新   P  */
            nMOUNT240H = 22,        /*  新   H  */

            n2B6X6V = 23,        /*  6×6 (縦)  */
            n2B6X6H = 24,        /*  6×6 (横)  */
            n2B6X45_W = 25,        /*   2ＢＢ   用   6×4.5厚紙   */
            n2B6X6_W = 26,        /*   2ＢＢ   用   6×6厚紙   */
            n2B6X7_W = 27,        /*   2ＢＢ   用   6×7厚紙   */
            n2B6X8_W = 28,        /*   2ＢＢ   用   6×8厚紙   */
            n2B6X9_W = 29,        /*   2ＢＢ   用   6×9厚紙   */
            nMOUNT135F_W = 30,        /*  35mm フルスタンダード厚紙  */
            nMOUNT135P_W = 31,        /*  35mm パノラマ厚紙  */
            nMOUNT135H_W = 32,        /*  35mm ハイビジョン厚紙  */
            nMOUNT135HD_W = 33,        /*  35mm ハイビジョン(ダブル)厚紙  */
            nMOUNT135FP_W = 34,        /*  35mm フルパノラマ厚紙  */
            nMOUNT240C_W = 35,        /*  新C厚紙  */
            nMOUNT240P_W = 36,        /*  新P厚紙  */
            nMOUNT240H_W = 37,        /*  新H厚紙  */
            n2B6X6V_W = 38,        /*  6×6 (縦)厚紙  */
            n2B6X6H_W = 39,        /*  6×6 (横)厚紙  */
            n2B135FP2 = 40,        /*   35mm フルパノラマ厚紙,紙送り半分計算可能  */
            n2B6X12 = 41,        /*   2ＢＢ   用   6×12   */
            n2B6X12_W = 42,        /*   2ＢＢ   用   6×12厚紙   */

            /* MFC */
            nMFC_NONE = 100,        /*  無   し  */
            nMFC_135F = 101,        /*  35mm フルスタンダード  */
            nMFC_135P = 102,        /*  35mm パノラマ  */
            nMFC_135H = 103,        /*  35mm ハイビジョン  */
            nMFC_135HD = 104,        /*  35mm ハイビジョンダブル  */
            nMFC_135FP = 105,        /*  35mm フルパノラマ  */
            nMFC_240C = 106,        /*  新   C  */
            nMFC_240P = 107,        /*  新   P  */
            nMFC_240H = 108,        /*  新   H  */

            nMFC_2B6X45 = 109,        /*   2ＢＢ   用   6×4.5   */
            nMFC_2B6X6 = 110,        /*   2ＢＢ   用   6×6   */
            nMFC_2B6X7 = 111,        /*   2ＢＢ   用   6×7   */
            nMFC_2B6X8 = 112,        /*   2ＢＢ   用   6×8   */
            nMFC_2B6X9 = 113,        /*   2ＢＢ   用   6×9   */
            nMFC_110 = 114,        /*  110  */
            nMFC_2B6X6V = 123,        /*  6×6 (縦)  */
            nMFC_2B6X6H = 124,        /*  6×6 (横)  */
            nMFC_2B6X45_W = 125,        /*   2ＢＢ   用   6×4.5厚紙   */
            nMFC_2B6X6_W = 126,        /*   2ＢＢ   用   6×6厚紙   */
            nMFC_2B6X7_W = 127,        /*   2ＢＢ   用   6×7厚紙   */
            nMFC_2B6X8_W = 128,        /*   2ＢＢ   用   6×8厚紙   */
            nMFC_2B6X9_W = 129,        /*   2ＢＢ   用   6×9厚紙   */
            nMFC_135F_W = 130,        /*  35mm フルスタンダード厚紙  */
            nMFC_135P_W = 131,        /*  35mm パノラマ厚紙  */
            nMFC_135H_W = 132,        /*  35mm ハイビジョン厚紙  */
            nMFC_135HD_W = 133,        /*  35mm ハイビジョン(ダブル)厚紙  */
            nMFC_135FP_W = 134,        /*  35mm フルパノラマ厚紙  */
            nMFC_240C_W = 135,        /*  新C厚紙  */
            nMFC_240P_W = 136,        /*  新P厚紙  */
            nMFC_240H_W = 137,        /*  新H厚紙  */
            nMFC_2B6X6V_W = 138,          /*  6×6 (縦)厚紙  */
            nMFC_2B6X6H_W = 139,          /*  6×6 (横)厚紙  */
            nMFC_135FP2 = 140,        /*   35mm フルパノラマ厚紙,紙送り半分計算可能  */

            /* CRP */
            nCRP_NONE = 200,        /*   無   し   */
            nCRP_A = 201,        /*   23mm サイズ-A   85.6 x 53.98 File:23mm(A).MED */
            nCRP_B = 202,        /*   23mm サイズ-A   91 x 91        File:23mm(B).MED */
            nCRP_BSQ = 203,        /*   23mm ﾌﾘｰﾌｫｰﾏﾄ(B)  85.67 x 78.4  File:23mmBsq.MED */
            nCRP_C = 204,        /*   23mm サイズ-C   55 x 85.6 File:23mm(C).MED */
            nCRP_CSQ = 205,        /*   23mm ﾌﾘｰﾌｫｰﾏﾄ(C)  78.4 x 85.67    File:23mmCsq.MED */
            nCRP_D = 206,        /*   23mm サイズ-D   140 x 140  File:23mm(D).MED */
            nCRP_DSQ = 207,        /*   23mm ﾌﾘｰﾌｫｰﾏﾄ(D)  147 x 196.5  File:23mmDsq.MED */
            nCRP_E = 208,        /*   23mm サイズ-E   54.98 x 85.6    File:Exp.med */
            nCRP_ESQ = 209,        /*   23mm ﾌﾘｰﾌｫｰﾏﾄ(E)  78.4 x 85.87 File:ExpSq.med */
            nCRP_F = 210,        /*   40mm サイズ-F   35 x 45    File:ID.med */
            nCRP_G = 211,        /*   スタンByD      File:free/freeSdM1.med */
        };

        // 構造体 NKPB_T_NKPB_COPYRESULT  画像書込み状況(*)
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]			// アライメント指定
        public struct PT_NKPB_COPYRESULT
        {
            /// <summary>
            /// Field order, types and SizeConst values define the byte layout the DLL writes. With
            /// sequential layout and ANSI strings, each ByValTStr is a fixed char buffer, so
            /// adding, removing or reordering a field moves every later field. The order number is
            /// logged with "D8", so 42 appears as "00000042".
            /// </summary>
            public UInt32 usOrderNo;    //(*)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = NKPB_ORDERNOSIZE)]
            public string szOrderNo;	// オーダーNo
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = NKPB_SERVICENAMESIZE)]
            public string strServiceName; // サービス名
            public int nDevice;         // デバイス番号
            public int nStatus;         // 出力状況
            public int nErrorInfo;      // エラー
            public UInt16 nCopyNum;     // オーダー出力枚数(*)
            /// <summary>
            /// In a Done callback, CallbackCopyInfo compares this count with nCopyNum. Equal values
            /// mean the whole order is finished; a smaller count means only one job completed.
            /// </summary>
            public UInt16 nWroteNum;    // 全体書込み完了枚数(*)
            public UInt16 nMediaNum;    // メディア出力枚数(*)
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = NKPB_MAXSPLITORDER)]
            public UInt16[] nArrayImageNum; //(*)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_PATH)]
            public string szFrameSortXmlPath;   // フレーム抜取り順ソートXML     
            /// <summary>
            /// Copied into OutMediaNum of the end-of-output event and into the media count of the
            /// click event. A WAIT report with a value of at least 1 also triggers the click event.
            /// </summary>
            public UInt16 nWriteNum;            //(書込み進捗枚数(*)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = NKPB_COPYRESULTRESERVE)]
            public string szReserve;        // リザーブ(*)
        };

        // 構造体 NKPB_T_NKPB_COPYINFO  メディア出力要求カスタマイズ(*)
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]			// アライメント指定
        public struct T_NKPB_COPYINFO
        {
            /// <summary>
            /// CopyReq2Pub fills both fields: the service to write with, and the full path of the
            /// MediaOutOrder XML it writes just before the call.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = NKPB_SERVICENAMESIZE)]
            public string szServiceName;	// サービス名
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_PATH)]
            public string szCommandFilePath;// コマンドファイルパス	
        };

        // 構造体 NKPB_T_NKPB_MEDIAOUTINFO  メディア種類情報、オプション情報(*)
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]			// アライメント指定
        public struct T_NKPB_MEDIAOUTINFO
        {
            /// <summary>
            /// Filled by renveRex_GetInfo for one service. GetMediaOutInfo converts usSize, and
            /// usPrnSize when usOutImageForm is 1 to 3, into pixel dimensions.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = NKPB_SERVICENAMESIZE)]
            public string szServiceName;	// サービス名
            public int nDevice;             // 出力先デバイス
            public int usMediaType;         // パッケージタイプ
            public int usQuality;           // ＪＰＥＧの画像品質
            /// <summary>
            /// An eNKPBOutImageSize code; GetMediaOutSize maps it to height and width.
            /// </summary>
            public int usSize;              // 出力画像サイズ
            public int usPrnSize;           // プリント出力画像サイズ
            public int usOutFormat;         // 出力画像形式
            public int bSavePassFrame;      // 除外フレームセーブ
            public int usOutImageForm;      // 出力分割数
            public int bMakeThumbnail;      // サムネイル作成
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_PATH)]
            public string szLabelTemplateName;          // ラベルテンプレート名
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_PATH)]
            public string szLabelSection;               // ラベルセクション名
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_PATH)]
            public string szLogoFilePath;               // ロゴ画像パスファイル名
            public int bPrintLabel;                     // ラベルプリント
            public int bFilmCorrect;                    // フィルム補正フラグ
            public int nCompositeImageSave;   // 合成画像保存
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = NKPB_MEDIAOUTINFORESERVE)]
            public string szReserve;            // リザーブ
        };

        // 構造体 NKPB_T_NKPB_VERINFO  バージョン情報(*)
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]			// アライメント指定
        public struct T_NKPB_VERINFO
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = NKPB_VERSTRSIZE)]
            public string szNkpbVer;        // バージョン情報文字列
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = NKPB_VERSTRSIZE)]
            public string szCDREngineVer;       // バージョン情報文字列
        };

        // 構造体 NKPB_T_NKPB_ORDERLIST  オーダー情報リスト(*)
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]			// アライメント指定
        public struct T_NKPB_ORDERLIST
        {
            /// <summary>
            /// Returned by renveRex_GetOrderList and renveRex_GetOrderLogList. szArrayOrderNo is
            /// one flat char buffer holding up to 100 order numbers of 256 characters each.
            /// </summary>
            public UInt32 usOrderNo;    //(*)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = NKPB_ORDERNOSIZE)]
            public string szOrderNo;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = NKPB_SERVICENAMESIZE)]
            public string szServiceName;
            public int nDevice;
            public int nStatus;
            public int nErrorInfo;
            public UInt16 usOrderNum;
            public UInt16 usImageNum;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = NKPB_MAXORDER * NKPB_ORDERNOSIZE)]
            public char[] szArrayOrderNo;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = NKPB_ORDERLISTRESERVE)]
            public string szReserve;
        };

        #endregion

        // 書込完了イベント発生に使用する構造体
        public struct EventMessageCopyResult
        {
            /// <summary>
            /// Queued as EVENT_3B3B for progress or EVENT_30B2 for a frame sort path. Order_No_Disp
            /// is used only in log lines.
            /// </summary>
            public EvtMsg MessageID;
            public string OrderID;  // 通知原因となったオーダーID
            public string Order_No_Disp;    // オーダ番号（ログ用）

            // CALLBACKCOPYINFOでもらった出力状況
            public PT_NKPB_COPYRESULT pCopyResult;
        };

        //オーダー情報取得要求
        public struct EventMessageOrderList
        {
            /// <summary>
            /// Queued as GET_ORDER_LIST by ProcessStart, carrying the array produced by
            /// OrderListJob or LogListJob.
            /// </summary>
            public EvtMsg MessageID;
            public T_NKPB_ORDERLIST[] pOrderList;
        };

        //メディア出力情報
        public struct EventMessageMediaOutInfo
        {
            public EvtMsg MessageID;
            public T_NKPB_MEDIAOUTINFO pMediaOutInfo;
        };

        //コピー要求
        public struct EventMessageCopyInfo
        {
            public EvtMsg MessageID;
            public T_NKPB_COPYINFO pCopyInfo;
        };

        //エラー情報取得要求
        public struct EventMessageErrorInfo
        {
            public EvtMsg MessageID;
            /// <summary>
            /// Queued as ERROR_INFO. pErrorMessage carries the DLL error number as decimal text,
            /// and Order_ID names the request's order.
            /// </summary>
            public string Order_ID;
            public string pErrorMessage;
        };

        //バージョン情報取得要求
        public struct EventMessageVerInfo
        {
            public EvtMsg MessageID;
            public T_NKPB_VERINFO pVerInfo;
        };

        // メディア出力終了イベントメッセージ
        public struct EventMessageEndOutJob
        {
            /// <summary>
            /// Queued as EVENT_3B31 by Queuing_3B31 and EnqueueRetrievingFinishedEvent. A result of
            /// false marks an aborted or failed output.
            /// </summary>
            public EvtMsg MessageID;
            public string Order_ID;
            public string Order_No_Disp;
            public UInt32 JobID;
            public bool result;         // 処理結果　true：成功 false：失敗
            public UInt16 OutMediaNum;  // メディア出力枚数（ポータルに通知する）
        };

        //メディア出力終了イベント
        public struct EventMessageEndOutDevice
        {
            /// <summary>
            /// Queued once as END_OUT_DEVICE_PROC when ProcessStart leaves its loop.
            /// </summary>
            public EvtMsg MessageID;
        };

        #region 外部DLL
        /// <summary>
        /// No CharSet or CallingConvention is given, so strings go to the DLL as ANSI and the
        /// platform default calling convention applies. The DLL keeps lpAdrObject and the callback
        /// and hands the pointer back on each status report; nAppId identifies this program.
        /// </summary>
        [DllImport("ZenrotixPublisher.dll", EntryPoint = "renveRex_Initial")]
        private static extern void renveRex_Initial(IntPtr lpAdrObject, CALLBACKCOPYINFO CallbackCopyInfo, int nAppId);

        [DllImport("ZenrotixPublisher.dll", EntryPoint = "renveRex_Exit")]
        private static extern void renveRex_Exit();

        [DllImport("ZenrotixPublisher.dll", EntryPoint = "renveRex_GetInfo")]
        private static extern bool renveRex_GetInfo(string serviceName, ref T_NKPB_MEDIAOUTINFO mediaOutInfo);

        [DllImport("ZenrotixPublisher.dll", EntryPoint = "renveRex_Copy")]
        private static extern bool renveRex_Copy(ref T_NKPB_COPYINFO mediaCopyInfo);

        [DllImport("ZenrotixPublisher.dll", EntryPoint = "renveRex_Abort")]
        private static extern bool renveRex_Abort(string lpcOrderNo);

        [DllImport("ZenrotixPublisher.dll", EntryPoint = "renveRex_VersionInfo")]
        private static extern void renveRex_VersionInfo(ref T_NKPB_VERINFO verInfo);

        /// <summary>
        /// OrderListJob calls this twice. The first call passes nOrderNum 0 so that
        /// pnNeededOrderNum reports the count the DLL needs; the second call passes an array of
        /// that size.
        /// </summary>
        [DllImport("ZenrotixPublisher.dll", EntryPoint = "renveRex_GetOrderList")]
        private static extern bool renveRex_GetOrderList(uint nOrderNum, ref T_NKPB_ORDERLIST[] orderList, ref uint pnNeededOrderNum);

        [DllImport("ZenrotixPublisher.dll", EntryPoint = "renveRex_GetOrderLogList")]
        private static extern bool renveRex_GetOrderLogList(uint nOrderNum, ref T_NKPB_ORDERLIST[] orderList, ref uint pnNeededOrderNum);

        /// <summary>
        /// Read after a failed call. CopyReq2Pub also reads it after a successful one and counts
        /// ErrorNone as success.
        /// </summary>
        [DllImport("ZenrotixPublisher.dll", EntryPoint = "renveRex_GetLastError")]
        private static extern int renveRex_GetLastError();

        [DllImport("ZenrotixPublisher.dll", EntryPoint = "renveRex_SetLanguage")]
        private static extern void renveRex_SetLanguage(string stLanguage);

        [DllImport("ZenrotixPublisher.dll", EntryPoint = "renveRex_ReceiptResult")]
        private static extern void renveRex_ReceiptResult(string lpcOrderNo, int nPriceType);

        [DllImport("ZenrotixPublisher.dll", EntryPoint = "renveRex_GetTotal")]
        private static extern bool renveRex_GetTotal(string lpTotalPath);

        [DllImport("ZenrotixPublisher.dll", EntryPoint = "renveRex_ResetTotal")]
        private static extern void renveRex_ResetTotal(int nTotalType);

        /// <summary>
        /// Used only by GetDPOFData4Film, to read one frame's front-print switch from an APS
        /// magnetic data file.
        /// </summary>
        [DllImport("GFunction.dll", EntryPoint = "GetIxDataInfo")]
        private static extern bool GetIxDataInfo(string MagDataPath, int KomaNo, ref T_APSDATAINFO ixInfo);

        [DllImport("ZenrotixPublisher.dll", EntryPoint = "renveRex_DeleteInvalidService")]
        private static extern void renveRex_DeleteInvalidService();
        #endregion

        #region コールバック
        // 出力装置からのコールバック
        public delegate void CALLBACKCOPYINFO(IntPtr plpAdrObject, ref PT_NKPB_COPYRESULT pCopyResult);

        // 処理スレッド用デリゲート
        private delegate void ProcessThread();
        #endregion

        #region コールバック関数
        //データ返送関数
        public static void CallbackCopyInfo(IntPtr lpAdrObject, ref PT_NKPB_COPYRESULT ppCopyResult)
        {
            // Runs on whatever thread the DLL reports from. It copies the status, recovers the
            // queue through lpAdrObject, and turns each status into zero or more queued events;
            // nothing is returned to the DLL.
            CCommonLog.outimagelog.LogToMemory(LogMsg.Level.INFO, String.Format("[OD4Publisher]CallbackCopyInfo() CheckPoint1"));
            // Reports are handled one at a time under this lock. This keeps the semaphore
            // releases, the ErrorOrderID reads and the order of queued events consistent when the
            // DLL reports from several threads.
            lock (ms_lockObject)
            {
                try
                {
                    // コールバック用構造体 ppCopyResult のシリアライズ化
                    byte[] by;
                    // Round-trips the struct through XML serialization. The copy used from here on
                    // is rebuilt from serialized values, including a new array.
                    XmlAccess.XMLStruct2Mem<PT_NKPB_COPYRESULT>(ppCopyResult, out by);
                    PT_NKPB_COPYRESULT stCopyResult;
                    // メモリからシリアライズ化した構造体を出力（復号化）
                    XmlAccess.XMLMem2Struct<PT_NKPB_COPYRESULT>(by, out stCopyResult);

                    // 渡された AdrObject から ID_ADMINISTRATION 型のオブジェクトを取得
                    GCHandle gc = GCHandle.FromIntPtr(lpAdrObject);
                    // lpAdrObject is the GCHandle allocated in MediaOutputInitialize, and Target
                    // is the boxed ID_ADMINISTRATION. The cast copies its fields, while the
                    // FrameSortXmlPath list it references is still the stored one.
                    ID_ADMINISTRATION stAdmiObj = (ID_ADMINISTRATION)gc.Target;

                    // ID_ADMINISTRATION stAdmiObj は 参照型ではない為 ディープコピー
                    ID_ADMINISTRATION admi;
                    // The stored paths are copied into a new list. The list edits below therefore
                    // apply only to this callback's copy, and the stored object keeps its own
                    // entries.
                    admi.FrameSortXmlPath = new List<string>();
                    admi.log = null;
                    // This is the same queue object, so every event below reaches the controller's
                    // queue.
                    admi.queBuf = stAdmiObj.queBuf;

                    for (int i = 0; i < stAdmiObj.FrameSortXmlPath.Count; i++)
                    {
                        admi.FrameSortXmlPath.Add(stAdmiObj.FrameSortXmlPath[i]);
                    }
                    CCommonLog.outimagelog.LogToMemory(LogMsg.Level.INFO, String.Format("[OD4Publisher]CallbackCopyInfo() CheckPoint2"));

                    //ログ出力
                    EventMessageCopyResult stCopy = new EventMessageCopyResult();
                    stCopy.Order_No_Disp = stCopyResult.usOrderNo.ToString("D8");  // ログ用オーダー番号
                    CCommonLog.outimagelog.LogToMemory(LogMsg.Level.TRACE, String.Format("[OD4Publisher][{2}]CallbackCopyInfo() : Status = {0} : pCopyResult.szFrameSortXmlPath = {1}, WroteNum : {3}, MediaNum : {4}, CopyNum : {5}", (MediaOutStatus)stCopyResult.nStatus, stCopyResult.szFrameSortXmlPath, stCopy.Order_No_Disp, stCopyResult.nWroteNum, stCopyResult.nMediaNum, stCopyResult.nCopyNum));

                    // オーダー情報書き込み中：待機中のスレッドを解放し、フレーム抜取り順パスを通知する
                    if (stCopyResult.nStatus == (int)MediaOutStatus.NKPB_EMOStatus_Infomation)
                    {
                        // An order-information write releases one EndOutJob call waiting on an
                        // INFO request. When the status carries a path, that path is forwarded as
                        // EVENT_30B2. The return below skips all other status handling for this
                        // status.
                        m_SemaphorePublisherInfo.Release(1);

                        if (stCopyResult.szFrameSortXmlPath.Length != 0)
                        {
                            // ポータルにフレーム抜取り順パスを通知
                            stCopy.MessageID = EvtMsg.EVENT_30B2;
                            stCopy.OrderID = stCopyResult.szOrderNo;
                            stCopy.pCopyResult = stCopyResult;
                            stCopy.pCopyResult.szFrameSortXmlPath = stCopyResult.szFrameSortXmlPath;
                            CCommonLog.outimagelog.LogToMemory(LogMsg.Level.TRACE, String.Format("[OD4Publisher][Call Back {2}][{0}]  Get pCopyResult.szFrameSortXmlPath = [{1}]", stCopy.Order_No_Disp, stCopyResult.szFrameSortXmlPath, stCopyResult.nStatus));
                            admi.queBuf.EnqueueEvent(stCopy);
                        }
                        else
                        {
                            CCommonLog.outimagelog.LogToMemory(LogMsg.Level.TRACE, String.Format("[OD4Publisher][Call Back {1}][{0}]  Get pCopyResult.szFrameSortXmlPath = empty", stCopy.Order_No_Disp, stCopyResult.nStatus));
                        }
                        return;
                    }

                    // エラー時にセマフォを解放
                    if (stCopyResult.nStatus == (int)MediaOutStatus.NKPB_EMOStatus_Error)
                    {
                        // An error also releases the wait, so an EndOutJob waiting on an INFO
                        // request returns without running into its 30-second timeout.
                        try
                        {
                            m_SemaphorePublisherInfo.Release(1);
                        }
                        catch (Exception e)
                        {
                            CCommonLog.outimagelog.LogToMemory(LogMsg.Level.ERROR, "CallbackCopyInfo() Exeption : m_SemaphorePublisherInfo.Release : " + e.Message + " : " + e.GetType());
                            CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
                            CCommonLog.outimagelog.FileOut();
                        }
                    }

                    // A finished or skipped job clears stored entry 0. Any other status that
                    // carries a path installs that path below.
                    if ((stCopyResult.nStatus == (int)MediaOutStatus.NKPB_EMOStatus_Done) ||
                        (stCopyResult.nStatus == (int)MediaOutStatus.NKPB_EMOtStatus_PASS))
                    {
                        if (admi.FrameSortXmlPath.Count > 0)
                        {
                            CCommonLog.outimagelog.LogToMemory(LogMsg.Level.TRACE, String.Format("[OD4Publisher][{0}]admi.FrameSortXmlPath = [{1}] deleted.", stCopy.Order_No_Disp, admi.FrameSortXmlPath[0]));
                            admi.FrameSortXmlPath[0] = string.Empty;
                        }
                    }
                    else if (stCopyResult.szFrameSortXmlPath != string.Empty)
                    {
                        // With one stored entry, the list is cleared and the new path becomes
                        // entry 0; with none, the path is simply added. With two or more entries,
                        // the path is appended and entry 0 is unchanged, so Queuing_3B3B keeps
                        // sending the older path.
                        CCommonLog.outimagelog.LogToMemory(LogMsg.Level.TRACE, String.Format("[OD4Publisher][{0}]admi.FrameSortXmlPath.Count = [{1}].", stCopy.Order_No_Disp, admi.FrameSortXmlPath.Count));
                        if (admi.FrameSortXmlPath.Count == 1)
                        {
                            CCommonLog.outimagelog.LogToMemory(LogMsg.Level.TRACE, String.Format("[OD4Publisher][{0}] remove admi.FrameSortXmlPath[0]=[{1}]", stCopy.Order_No_Disp, admi.FrameSortXmlPath[0]));
                            admi.FrameSortXmlPath.Clear();
                        }
                        admi.FrameSortXmlPath.Add(stCopyResult.szFrameSortXmlPath);
                        CCommonLog.outimagelog.LogToMemory(LogMsg.Level.TRACE, String.Format("[OD4Publisher][{0}] add admi.FrameSortXmlPath[0]=[{1}]", stCopy.Order_No_Disp, admi.FrameSortXmlPath[0]));
                    }
                    // 書込み完了-----------------------------------------------------
                    if (stCopyResult.nStatus == (int)MediaOutStatus.NKPB_EMOStatus_Done)
                    {
                        // JOB単位での書き込み完了
                        Queuing_3B3B(ref stCopyResult, ref admi, ref stCopy);
                        // オーダー完了ではない
                        if (stCopyResult.nWroteNum != stCopyResult.nCopyNum)
                        {
                            // Reached when nWroteNum differs from nCopyNum, for example 2 of 3.
                            // Progress was already queued above, and only a job completion is
                            // logged; at 3 of 3 the else branch ends the whole order.
                            CCommonLog.outimagelog.LogToMemory(LogMsg.Level.TRACE, String.Format("[OD4Publisher][Call Back {1}][{0}]JOB単位での書き込み完了", stCopy.Order_No_Disp, stCopyResult.nStatus));
                        }
                        else
                        {
                            // EZiS Click(メディア)
                            if (CENetSetting.Info4)
                            {
                                // When CENetSetting.Info4 is set, a click event with the written
                                // count is queued before the end-of-output event.
                                sendEVENT_OUTPUT_FOR_CLICK(ref stCopyResult, ref admi);
                            }

                            // オーダー単体でのメディア出力完了
                            Queuing_3B31(ref stCopyResult, ref admi, true);

                            CCommonLog.outimagelog.LogToMemory(LogMsg.Level.TRACE, String.Format("[OD4Publisher][Call Back {1}][{0}]オーダー単位での書き込み完了", stCopy.Order_No_Disp, stCopyResult.nStatus));
                        }
                    }
                    // 書込み中断 -------------------------------------------
                    else if (stCopyResult.nStatus == (int)MediaOutStatus.NKPB_EMOStatus_Aborted)
                    {
                        // アップロード以外はメディア出力終了
                        if (stCopyResult.nDevice != (int)MediaOutDevice.NKPB_EMODev_UPLOAD)
                        {
                            // An aborted upload gets no end-of-output event here. Every other
                            // device reports failure with result false.
                            Queuing_3B31(ref stCopyResult, ref admi, false);
                        }
                    }
                    // 異常終了 -------------------------------------------
                    else if (stCopyResult.nStatus == (int)MediaOutStatus.NKPB_EMOStatus_Error)
                    {
                        // メディア出力終了
                        Queuing_3B31(ref stCopyResult, ref admi, false);
                    }
                    // オーダー情報書き込み開始(画像出力なし)-------------------
                    else if (stCopyResult.nStatus == (int)MediaOutStatus.NKPB_EMOStatus_InfoNoImage)
                    {
                        // フレーム抜き取り順パス
                        Queuing_GET_SORTXML_PATH_EVENT(ref stCopyResult, ref admi, ref stCopy);
                    }
                    // 上記以外の状態 -------------------------------------------
                    else
                    {
                        // Covers WAIT, PASS, Formatting, Recording, Verifing, Aborting and
                        // Reading. Each is forwarded as a progress event carrying the stored frame
                        // sort path.
                        Queuing_3B3B(ref stCopyResult, ref admi, ref stCopy);

                        // A WAIT report with at least one medium written also produces a click
                        // event when CENetSetting.Info4 is set.
                        if (CENetSetting.Info4 &&
                            stCopyResult.nStatus == (int)MediaOutStatus.NKPB_EMOStatus_WAIT &&
                            stCopyResult.nWriteNum >= 1)
                        {
                            // EZiS Click(メディア)
                            sendEVENT_OUTPUT_FOR_CLICK(ref stCopyResult, ref admi);
                        }
                    }
                }
                catch (InvalidOperationException e)
                {
                    // Logs, and flushes the log to file, when an InvalidOperationException escapes
                    // the handling above.
                    CCommonLog.outimagelog.LogToMemory(LogMsg.Level.ERROR, "CallbackCopyInfo() : " + e.Message + " : " + e.GetType());
                    CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
                    CCommonLog.outimagelog.FileOut();
                }
            }
        }

        //キュー送信（メディア出力完了）
        private static void Queuing_3B31(ref PT_NKPB_COPYRESULT pCopyResult, ref ID_ADMINISTRATION admi, bool result)
        {
            // Portalへのイベント通知
            EventMessageEndOutJob stEndOutJob = new EventMessageEndOutJob();
            // Builds the end-of-output event for one order. On failure with no order id in the
            // status, the id saved by the last failed CopyReq2Pub call is sent instead, so the
            // event can still be matched to an order.
            stEndOutJob.MessageID = EvtMsg.EVENT_3B31;
            stEndOutJob.Order_ID = pCopyResult.szOrderNo;
            if (result == false)
            {
                // オーダーIDが取得できない場合は、あらかじめ保存していたオーダーIDを送る
                if ((pCopyResult.szOrderNo == null) || (pCopyResult.szOrderNo == string.Empty))
                {
                    stEndOutJob.Order_ID = ErrorOrderID;
                    CCommonLog.outimagelog.LogToMemory(LogMsg.Level.WARN, String.Format("[OD4Publisher]  Queuing_3B31() オーダーIDが取得できないため、あらかじめ保存していたオーダーIDをセットする。オーダーID : {0}", ErrorOrderID));
                }
            }

            // Same eight-digit form as "D8": 1234 becomes "00001234".
            stEndOutJob.Order_No_Disp = pCopyResult.usOrderNo.ToString("00000000");  // ログ用オーダー番号
            stEndOutJob.result = result;
            // The media count sent is the progress count nWriteNum, not nMediaNum.
            stEndOutJob.OutMediaNum = pCopyResult.nWriteNum;
            admi.queBuf.EnqueueEvent(stEndOutJob);
        }

        //書込み状況　キューイング
        private static void Queuing_3B3B(ref PT_NKPB_COPYRESULT pCopyResult, ref ID_ADMINISTRATION admi, ref EventMessageCopyResult stCopy)
        {
            // Copies the whole status into the event. When a path is stored, stored entry 0
            // replaces the status path, so progress events carry the last known sort path even
            // when this report has none.
            stCopy.MessageID = EvtMsg.EVENT_3B3B;
            stCopy.OrderID = pCopyResult.szOrderNo;
            stCopy.pCopyResult = pCopyResult;
            if (admi.FrameSortXmlPath.Count != 0)
            {
                stCopy.pCopyResult.szFrameSortXmlPath = admi.FrameSortXmlPath[0];
                CCommonLog.outimagelog.LogToMemory(LogMsg.Level.TRACE, String.Format("[OD4Publisher][{0}] : admi.FrameSortXmlPath = [{1}]", stCopy.Order_No_Disp, stCopy.pCopyResult.szFrameSortXmlPath));
            }
            admi.queBuf.EnqueueEvent(stCopy);
        }

        // フレーム抜取りXMLパス取得
        private static void Queuing_GET_SORTXML_PATH_EVENT(ref PT_NKPB_COPYRESULT pCopyResult, ref ID_ADMINISTRATION admi, ref EventMessageCopyResult stCopy)
        {
            // フレーム抜き取り順パス
            stCopy.MessageID = EvtMsg.EVENT_30B2;
            // Works like Queuing_3B3B but queues EVENT_30B2. The event is queued even when no path
            // is stored, and then carries whatever path the status held.
            stCopy.OrderID = pCopyResult.szOrderNo;
            stCopy.pCopyResult = pCopyResult;

            if (admi.FrameSortXmlPath.Count != 0)
            {
                stCopy.pCopyResult.szFrameSortXmlPath = admi.FrameSortXmlPath[0];
                CCommonLog.outimagelog.LogToMemory(LogMsg.Level.TRACE, String.Format("[OD4Publisher][{0}] : Queuing_GET_SORTXML_PATH_EVENT () admi.FrameSortXmlPath = [{1}]", stCopy.Order_No_Disp, stCopy.pCopyResult.szFrameSortXmlPath));
            }
            else
            {
                CCommonLog.outimagelog.LogToMemory(LogMsg.Level.TRACE, "[OD4Publisher][{0}] : Queuing_GET_SORTXML_PATH_EVENT () admi.FrameSortXmlPath is Nothing");
            }
            admi.queBuf.EnqueueEvent(stCopy);
        }

        /// <summary>
        /// Builds the click event from the status: Job_ID 0, the device number as media kind,
        /// nWriteNum as count, and IsPrintComplete false. Exceptions are logged and not rethrown,
        /// so the callback goes on to queue its remaining events.
        /// </summary>
        private static void sendEVENT_OUTPUT_FOR_CLICK(ref PT_NKPB_COPYRESULT copyResult, ref ID_ADMINISTRATION adm)
        {
            try
            {
                EventMessageOutputInfo evtMsg = new EventMessageOutputInfo();
                evtMsg.MessageID = EvtMsg.EVENT_PRINT_FOR_CLICK;
                evtMsg.Order_ID = copyResult.szOrderNo;
                evtMsg.Order_No_Disp = copyResult.usOrderNo.ToString("00000000");
                evtMsg.Job_ID = 0;
                evtMsg.mediaOutInfo.MediaKind = copyResult.nDevice;
                evtMsg.mediaOutInfo.MediaOutNum = copyResult.nWriteNum;
                evtMsg.IsPrintComplete = false;
                adm.queBuf.EnqueueEvent(evtMsg);
                CCommonLog.outimagelog.LogToMemory(LogMsg.Level.TRACE, String.Format("[EZiS Click][{0}] send EvtMsg.EVENT_PRINT_FOR_CLICK ( MEDIA )", evtMsg.Order_No_Disp));
            }
            catch (Exception e)
            {
                CCommonLog.outimagelog.LogToMemory(LogMsg.Level.ERROR, "[EZiS Click] sendEVENT_OUTPUT_FOR_CLICK ( MEDIA )  : " + e.Message + " : " + e.GetType());
                CCommonLog.outimagelog.LogToMemory(LogMsg.Level.ERROR, string.Format("MESSAGE : {0},  TYPE : {1}", e.Message, e.GetType()));
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
            }
        }

        #endregion

        #region メンバ変数

        /// <summary>
        /// Set by MediaOutputInitialize once the DLL is initialized. ProcessStart polls it every
        /// 100 ms from another thread, and volatile makes the new value visible to that loop.
        /// </summary>
        private volatile bool ProcStartFlag = false;  // コントローラスレッドが始まるまでの制御
        /// <summary>
        /// Set by EndRenveRex and checked once per handled request. ProcessStart clears it again
        /// after leaving its loop.
        /// </summary>
        private bool EndFlag = false;        // 処理終了中フラグ
        XMLACC.ControllerConfig ctrlConfig;  // ControllerConfigクラス
        /// <summary>
        /// The outbound queue: every result or status event produced by this class is enqueued
        /// here.
        /// </summary>
        public ZENROTIX.Controller.ManageQueue.ManageQueueBuffer queBuf;  // 出力装置処理情報渡し用

        // メディア出力要求処理用キュー
        private Queue<object> MediaComQue = new Queue<object>();

        /// <summary>
        /// A named semaphore is shared system-wide, so any Semaphore opened elsewhere with this
        /// name shares its count.
        /// </summary>
        public static String MEDIA_SEMAPHO_NAME = "MediaCommandQue";
        /// <summary>
        /// Counts pending requests, starting at 0 with a maximum of 5000. ProcessStart waits on it
        /// before each dequeue.
        /// </summary>
        private Semaphore MediaCommandSema;  // 書き込み命令管理セマフォ

        /// <summary>
        /// Static, so all instances share one lock. It guards every access to MediaComQue: Request
        /// enqueues and ProcessStart dequeues and clears under it.
        /// </summary>
        private static object s_MediaComQueLockObject = new object();

        // メディア出力要求値格納先
        private T_NKPB_MEDIAOUTINFO mediaInfo = new T_NKPB_MEDIAOUTINFO();

        // フレーム抜取り中のオーダーID
        private static string m_strCurrentOrderID;
        // フレーム抜取り中断フラグ
        private static bool m_bAbortRetrieving;
        #endregion

        #region 処理引数
        /// <summary>
        /// Order id of the last CopyReq2Pub call that failed. CopyReq2Pub clears it on every call,
        /// and Queuing_3B31 reads it on the callback thread.
        /// </summary>
        private static string ErrorOrderID = string.Empty;
        /// <summary>
        /// Passed to the DLL through a GCHandle. Because it is a struct, the handle holds a boxed
        /// copy and every unbox copies the fields; queBuf and FrameSortXmlPath remain shared
        /// references.
        /// </summary>
        public struct ID_ADMINISTRATION
        {
            public ManageQueueBuffer queBuf;               // プロセス間通信キュー
            public CTalmevexLogCommon2 log;

            [XmlElement("FrameSortXmlPath")]
            public List<string> FrameSortXmlPath;       // フレーム抜取り順ソートXML
        };
        #endregion

        // コールバックのデリゲート作成
        private CALLBACKCOPYINFO Callback = new CALLBACKCOPYINFO(CallbackCopyInfo);

        /// <summary>
        /// Named, starting at 0 with a maximum of 10, and static, so one count is shared by all
        /// instances. CallbackCopyInfo releases it and EndOutJob waits on it for INFO requests.
        /// </summary>
        private static Semaphore m_SemaphorePublisherInfo = new Semaphore(0, 10, "semaphore_PublisherInfo");

        // 排他制御用オブジェクト
        private static readonly object ms_lockObject = new object();
        /// <summary>
        /// ms_lockObject serializes CallbackCopyInfo. m_lockObject guards m_strCurrentOrderID and
        /// m_bAbortRetrieving, the state shared between RetrieveImages and AbortRetrieving.
        /// </summary>
        private static readonly object m_lockObject = new object();

        #region コンストラクタ
        // 出力装置クラスの初期化
        public OutDeviceRenveRex(ManageQueueBuffer QueueBuffer)
        {
            // ControllerConfig.xml を読み込む
            XmlAccess.XMLFile2Struct<XMLACC.ControllerConfig>(XMLACC.ControllerConfig.GetXmlFilePath(), out ctrlConfig);

            // 処理をスレッドに入れて処理を開始する
            ProcessThread myAct = new ProcessThread(ProcessStart);
            // BeginInvoke runs ProcessStart on a thread-pool thread before queBuf and
            // MediaCommandSema are assigned below. It touches neither until MediaOutputInitialize
            // sets ProcStartFlag, which is why the assignments can follow the start.
            myAct.BeginInvoke(null, null);

            queBuf = QueueBuffer;
            try
            {
                // Up to 5000 requests can be pending; Request reports a further release as an
                // error.
                MediaCommandSema = new Semaphore(0, 5000, MEDIA_SEMAPHO_NAME);
            }
            catch (Exception e)
            {
                CCommonLog.outimagelog.LogToMemory(LogMsg.Level.ERROR, "[OD4Publisher]OutDeviceRenveRex() : " + e.Message + " : " + e.GetType());
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
                CCommonLog.outimagelog.FileOut();
            }
        }
        #endregion

        #region 公開関数
        // 出力装置DLLの初期化処理
        public bool MediaOutputInitialize(out OutDeviceIf.E_RET_ERR enErrCode)
        {
            // メディア出力処理は初期化段階では始めない
            ProcStartFlag = false;
            // ProcStartFlag was just cleared, so ProcessStart keeps polling until the DLL is
            // initialized. Clearing EndFlag lets its loop run once it starts.
            EndFlag = false;

            // 出力装置情報渡し用
            ID_ADMINISTRATION AdrObject = new ID_ADMINISTRATION();
            // The DLL reports through this object: the event queue, the log, and an empty
            // sort-path list that the callback copies.
            AdrObject.queBuf = queBuf;
            AdrObject.log = CCommonLog.outimagelog;
            AdrObject.FrameSortXmlPath = new List<string>();

            // Alloc boxes a copy of AdrObject. The DLL receives the handle value and passes it
            // back on every callback, so fields changed on AdrObject after this line never reach
            // CallbackCopyInfo.
            GCHandle gc = GCHandle.Alloc(AdrObject);
            {
                // DLLを初期化する
                IntPtr plpAdrObject = (IntPtr)gc;
                try
                {
                    // Registers the handle, the Callback delegate and the Controller application
                    // id (1). Callback is an instance field, so the delegate behind the function
                    // pointer the DLL keeps stays reachable while this object exists. Status
                    // reports may arrive on other threads from here on.
                    renveRex_Initial(plpAdrObject, Callback, (Int32)eNKPBAppId.NKPB_EAppId_Controller);
                    CCommonLog.outimagelog.LogToMemory(LogMsg.Level.TRACE, "[OD4Publisher]ZenrotixPublisher初期化");
                }
                catch (Exception e)
                {
                    enErrCode = OutDeviceIf.E_RET_ERR.ERR_SUCCESS;
                    CCommonLog.outimagelog.LogToMemory(LogMsg.Level.ERROR, "[OD4Publisher]MediaOutputInitialize() : " + e.Message + " : " + e.GetType());
                    CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
                    CCommonLog.outimagelog.FileOut();
                    return false;
                }

                // 出力装置処理開始フラグ有効
                ProcStartFlag = true;

                // ProcStartFlag is now true, so ProcessStart leaves its polling loop and starts
                // waiting for requests.
                enErrCode = OutDeviceIf.E_RET_ERR.ERR_SUCCESS;

                // ControllerConfig.xml を読み込む
                string sControllerConfigXMLPath = Path.GetFullPath("..\\data\\ControllerConfig.xml");
                // The relative path is resolved against the process's current directory. This
                // reread replaces the config loaded in the constructor.
                XmlAccess.XMLFile2Struct<XMLACC.ControllerConfig>(sControllerConfigXMLPath, out ctrlConfig);
            }
            // 出力装置処理開始
            return true;
        }

        // 無効なサービスの削除
        public void DeleteInvalidService()
        {
            try
            {
                // Asks the DLL to remove services it treats as invalid. A failure is logged and
                // not passed to the caller.
                renveRex_DeleteInvalidService();
                CCommonLog.outimagelog.LogToMemory(LogMsg.Level.TRACE, string.Format("[OD4Publisher]  CALL DeleteInvalidService"));
            }
            catch (Exception e)
            {
                CCommonLog.outimagelog.LogToMemory(LogMsg.Level.ERROR, "[OD4Publisher]  DeleteInvalidService() : " + e.Message + " : " + e.GetType());
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
                CCommonLog.outimagelog.FileOut();
            }
        }

        /*
         * 指定したサービスにセットされているメディア情報を取得する
         */
        public bool GetMediaOutInfo(string srvName, out EventMessageMediaOutInfo stMediaInfo, out int size_H, out int size_W, out int prnSize_H, out int prnSize_W)
        {
            // All four sizes start at zero, which is also the result for size codes that are
            // unknown or not used.
            prnSize_H = 0;
            prnSize_W = 0;
            size_H = 0;
            size_W = 0;

            try
            {
                // On success the DLL fills the shared mediaInfo field, which is copied into the
                // event and converted to pixel sizes.
                if (renveRex_GetInfo(srvName, ref mediaInfo) == true)
                {
                    stMediaInfo.MessageID = EvtMsg.GET_MEDIAOUTINFO_FORMAT_MASTER;
                    stMediaInfo.pMediaOutInfo = mediaInfo;

                    // 出力画像サイズを取得して格納
                    GetMediaOutSize(out size_H, out size_W, mediaInfo.usSize);

                    // プリント出力画像サイズを格納
                    if (mediaInfo.usOutImageForm == 1)
                    {
                        // The print size is computed only for division counts 1, 2 and 3; any
                        // other value leaves prnSize_H and prnSize_W at 0.
                        GetMediaOutSize(out prnSize_H, out prnSize_W, mediaInfo.usPrnSize);
                    }
                    else if (mediaInfo.usOutImageForm == 2)
                    {
                        GetMediaOutSize(out prnSize_H, out prnSize_W, mediaInfo.usPrnSize);
                    }
                    else if (mediaInfo.usOutImageForm == 3)
                    {
                        GetMediaOutSize(out prnSize_H, out prnSize_W, mediaInfo.usPrnSize);
                    }

                    // 成功で返す
                    return true;
                }

                // On failure, the DLL's last error is logged by name, and the caller still
                // receives the buffer from the previous call.
                int err = renveRex_GetLastError();

                stMediaInfo.MessageID = EvtMsg.GET_MEDIAOUTINFO_FORMAT_MASTER;
                stMediaInfo.pMediaOutInfo = mediaInfo;

                CCommonLog.outimagelog.LogToMemory(LogMsg.Level.ERROR, "[OD4Publisher]■■■ ERROR  renveRex_GetInfo() :" + ((eNKPBErrorInfo)err).ToString());
                return false;
            }
            catch (Exception e)
            {
                CCommonLog.outimagelog.LogToMemory(LogMsg.Level.ERROR, "[OD4Publisher]GetMediaOutInfo() : " + e.Message + " : " + e.GetType());
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
                CCommonLog.outimagelog.FileOut();
                // Shows error attention 15010 through a newly created named semaphore in slot 9,
                // then blocks this thread on it until the dialog side releases it. The other error
                // handlers in this class use the same pattern.
                commonGlobal.ErrAttn15010Semaphore[9] = new Semaphore(0, 10, "ErrAttn15010Semaphore_9");
                CtrlCommon.DispErrorAttention(15010, 9);
                commonGlobal.ErrAttn15010Semaphore[9].WaitOne();
                stMediaInfo.MessageID = EvtMsg.GET_MEDIAOUTINFO_FORMAT_MASTER;
                stMediaInfo.pMediaOutInfo = mediaInfo;
                return false;
            }
        }
        #endregion

        #region 専属処理関数

        // 出力画像サイズの取得
        private void GetMediaOutSize(out int size_H, out int size_W, int outImgSize)
        {
            // Example: code 3 gives 512×768, and code 4 doubles both sides to 1024×1536. Codes
            // outside 0 to 6 fall to the default and give 0×0, like THROW.
            int sizeType = outImgSize;
            switch (sizeType)
            {
                case (int)eNKPBOutImageSize.NKPB_EMOSize_THROW:
                    // 捨て書き
                    size_H = 0;
                    size_W = 0;
                    break;
                case (int)eNKPBOutImageSize.NKPB_EMOSize_1_16BASE:
                    // 1/16
                    size_H = 128;
                    size_W = 192;
                    break;
                case (int)eNKPBOutImageSize.NKPB_EMOSize1_4BASE:
                    // 1/4
                    size_H = 256;
                    size_W = 384;
                    break;
                case (int)eNKPBOutImageSize.NKPB_EMOSize_BASE:
                    // 1/1
                    size_H = 512;
                    size_W = 768;
                    break;
                case (int)eNKPBOutImageSize.NKPB_EMOSize_4BASE:
                    // 4倍
                    size_H = 1024;
                    size_W = 1536;
                    break;
                case (int)eNKPBOutImageSize.NKPB_EMOSize_16BASE:
                    // 16倍
                    size_H = 2048;
                    size_W = 3072;
                    break;
                case (int)eNKPBOutImageSize.NKPB_EMOSize_64BASE:
                    // 64倍
                    size_H = 4096;
                    size_W = 6144;
                    break;
                default:
                    size_H = 0;
                    size_W = 0;
                    break;
            }
        }
        #endregion

        #region 集計・通知処理
        /// <summary>
        /// 価格シートプリント発行通知
        /// </summary>
        /// <param name="lpcOrderNo">プリント発行先のオーダーNo</param>
        /// <param name="nPriceType">プリント発行種別</param>
        public void NoticeReceiptResult(string lpcOrderNo, int nPriceType, string Order_No_Disp)
        {
            // Logs the price sheet result and forwards it to the DLL; no result or error is
            // checked.
            CCommonLog.outimagelog.LogToMemory(LogMsg.Level.TRACE, String.Format("[OD4Publisher][{0}]価格シートプリント発行通知 : PriceType={1}", Order_No_Disp, nPriceType));

            renveRex_ReceiptResult(lpcOrderNo, nPriceType);
        }

        /// <summary>
        /// メディア集計情報ファイルの場所取得
        /// </summary>
        /// <param name="lpTotalPath">ファイルのパス</param>
        /// <returns>成功した場合は true,　失敗した時は false</returns>
        public bool GetTotal(string lpTotalPath)
        {
            // The DLL handles the totals file at lpTotalPath, and its boolean result is returned
            // unchanged.
            return renveRex_GetTotal(lpTotalPath);
        }

        /// <summary>
        /// メディアの集計値をゼロクリア
        /// </summary>
        /// <param name="nTotalType">集計種別  0：日計、1：総計(１)、2：総計(２)</param>
        public void ResetTotal(eNKPBTotalType nTotalType)
        {
            // The enum is passed as its number, so each alias resets the same counter as the name
            // it equals.
            renveRex_ResetTotal((int)nTotalType);
        }

        //出力装置プロセス処理本体
        public void ProcessStart()
        {
            // A thread's Name can be set only once, so it is set only while still null.
            if (Thread.CurrentThread.Name == null)
                Thread.CurrentThread.Name = "OutDevice4ZenrotixPublisher";
            CCommonLog.outimagelog.LogToMemory(LogMsg.Level.INFO, "□□□□□□□□□□ OutDeviceZenrotixPublisher 処理スレッド開始 □□□□□□□□□□");

            // 初期化完了まで待機
            while (ProcStartFlag != true)
            {
                // Polls until MediaOutputInitialize has initialized the DLL. Requests queued
                // before then wait in MediaComQue along with their semaphore counts.
                Thread.Sleep(100);
            }

            // 0 until the first image request after a start request, which makes OutImageFunc
            // compute CID and quality only for that image. It is reset by each start request and
            // set to 1 after any image request.
            int nJOBCnt = 0;
            string ServiceName = string.Empty;
            object buff;
            // Holds orders between their start and end requests, matched by strOrderNo.
            // Picking-out orders are kept in the same list as CPickingOutMediaOutOrder objects.
            List<MediaOutOrder> MediaJobOrder = new List<MediaOutOrder>();

            // 終了フラグが立つまで要求を処理し続ける
            while (EndFlag == false)
            {
                // Holds the current request's order id so the catch block can report which order
                // failed; it stays empty for requests without one.
                ServiceName = string.Empty;
                try
                {
                    // 要求があるまで待機
                    this.MediaCommandSema.WaitOne();

                    // キューからリクエストを取り出す
                    lock (s_MediaComQueLockObject)
                    {
                        // Each Request adds one item and one count, so a count taken from the
                        // semaphore means an item is waiting here.
                        buff = this.MediaComQue.Dequeue();
                    }

                    // 出力開始要求
                    if (buff is T_START_JOB)
                    {
                        // The `is` test also accepts types derived from T_START_JOB, so a
                        // CPickingOutStartJob lands here; the other branches compare exact types.
                        T_START_JOB stStartJob = (T_START_JOB)buff;
                        ServiceName = stStartJob.Order_ID;
                        // StartJobFunc creates the order (a picking-out order for
                        // CPickingOutStartJob), and it stays in the list until its end request
                        // arrives.
                        MediaJobOrder.Add(StartJobFunc(stStartJob));
                        nJOBCnt = 0;
                    }

                    // 出力終了要求
                    else if (buff.GetType() == typeof(T_MEDIA_END_JOB))
                    {
                        T_MEDIA_END_JOB stEndJob = (T_MEDIA_END_JOB)buff;
                        ServiceName = stEndJob.Order_ID;

                        // 該当オーダーを終了処理する
                        for (int cnt = 0; cnt < MediaJobOrder.Count; cnt++)
                        {
                            // Only the first order with a matching id is ended. EndJobFunc sets
                            // its final fields, then the order is either retrieved into a folder
                            // or written and sent to the DLL, and finally removed from the list.
                            // An end request with no started order does nothing.
                            if (MediaJobOrder[cnt].strOrderNo == stEndJob.Order_ID)
                            {
                                T_NKPB_COPYINFO stCopyInfo = new T_NKPB_COPYINFO();
                                stCopyInfo.szServiceName = stEndJob.ServiceName;

                                // メディア出力終了情報を作る
                                EndJobFunc((T_MEDIA_END_JOB)buff, MediaJobOrder[cnt]);

                                // フレーム抜取りの場合は画像をフォルダへ取り出す
                                if (MediaJobOrder[cnt] is CPickingOutMediaOutOrder)
                                {
                                    // Picking-out orders move their image files into a folder on
                                    // this thread instead of going to the DLL.
                                    RetrieveImages((CPickingOutMediaOutOrder)MediaJobOrder[cnt]);
                                }
                                else
                                {
                                    // デバイスへ出力要求を出す
                                    uint ErrCode;
                                    // Writes the order XML and starts the DLL write. A failure is
                                    // reported as ERROR_INFO carrying the DLL error number as
                                    // text.
                                    if (CopyReq2Pub(stEndJob.ServiceName, MediaJobOrder[cnt], out ErrCode, stEndJob.FolderGuid, stEndJob.Order_No_Disp, stEndJob.SaveCompositeImage) == false)
                                    {
                                        // 異常終了時
                                        EventMessageErrorInfo stErrorMessage = new EventMessageErrorInfo();
                                        stErrorMessage.MessageID = EvtMsg.ERROR_INFO;
                                        stErrorMessage.pErrorMessage = ErrCode.ToString();
                                        stErrorMessage.Order_ID = stEndJob.Order_ID;
                                        queBuf.EnqueueEvent(stErrorMessage);
                                    }
                                }

                                // 管理リストからオーダーを削除
                                MediaJobOrder.RemoveAt(cnt);
                                break;
                            }
                        }
                    }

                    // 出力画像情報
                    else if (buff.GetType() == typeof(T_OUT_MEDIA_IMAGE))
                    {
                        T_OUT_MEDIA_IMAGE stOutImage = (T_OUT_MEDIA_IMAGE)buff;
                        ServiceName = stOutImage.Order_ID;

                        // Every order with a matching id receives the image data.
                        for (int cnt = 0; cnt < MediaJobOrder.Count; cnt++)
                        {
                            if (MediaJobOrder[cnt].strOrderNo == stOutImage.Order_ID)
                            {
                                // nJOBCnt is 0 only for the first image request after a start
                                // request; after that it is 1.
                                OutImageFunc(stOutImage, MediaJobOrder[cnt], nJOBCnt);
                                nJOBCnt = 1;
                            }
                        }
                    }

                    // オーダー削除要求
                    else if (buff.GetType() == typeof(T_DELETE_JOB))
                    {
                        // DeleteJobFunc asks the DLL to abort the order; its result is only
                        // logged.
                        DeleteJobFunc((T_DELETE_JOB)buff);
                    }

                    // 書込みオーダー取得要求・書込み履歴取得要求
                    else if ((buff.GetType() == typeof(T_ORDERLIST_JOB)) || (buff.GetType() == typeof(T_LOGLIST_JOB)))
                    {
                        uint ErrorCode;
                        T_NKPB_ORDERLIST[] stOrderList;
                        // A one-element array that OrderListJob and LogListJob replace with an
                        // array sized by the DLL.
                        stOrderList = new T_NKPB_ORDERLIST[1];
                        bool result;
                        string jOrderID;

                        if (buff.GetType() == typeof(T_ORDERLIST_JOB))
                        {
                            T_ORDERLIST_JOB jobdata = (T_ORDERLIST_JOB)buff;
                            jOrderID = jobdata.szOrderID;
                            result = OrderListJob(jobdata, ref stOrderList, out ErrorCode);
                        }
                        else
                        {
                            T_LOGLIST_JOB jobdata = (T_LOGLIST_JOB)buff;
                            jOrderID = jobdata.szOrderID;
                            result = LogListJob(jobdata, ref stOrderList, out ErrorCode);
                        }

                        // A successful list goes out as GET_ORDER_LIST. A failure goes out as
                        // ERROR_INFO with the error number and the requesting order id.
                        if (result)
                        {
                            // 取得結果を通知
                            EventMessageOrderList stOrder = new EventMessageOrderList();
                            stOrder.MessageID = EvtMsg.GET_ORDER_LIST;
                            stOrder.pOrderList = stOrderList;
                            queBuf.EnqueueEvent(stOrder);
                        }
                        else
                        {
                            // 異常終了時
                            EventMessageErrorInfo stErrorMessage = new EventMessageErrorInfo();
                            stErrorMessage.MessageID = EvtMsg.ERROR_INFO;
                            stErrorMessage.pErrorMessage = ErrorCode.ToString();
                            stErrorMessage.Order_ID = jOrderID;
                            queBuf.EnqueueEvent(stErrorMessage);
                        }
                    }

                    // A request type with no branch, such as the end request from EndRenveRex,
                    // is dropped here; the loop then checks EndFlag.
                    buff = null;
                }
                catch (Exception e)
                {
                    // Any exception ends the loop after a blocking error dialog. When an order id
                    // is known, PROC_PREFAIL tells the controller which order's processing failed.
                    if (ServiceName != string.Empty)
                    {
                        CCommonLog.outimagelog.LogToMemory(LogMsg.Level.ERROR, "[OD4Publisher]Media Out Device Main Thread_1 : " + e.Message + " : " + e.GetType());
                        CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
                        CCommonLog.outimagelog.FileOut();
                        commonGlobal.ErrAttn15010Semaphore[9] = new Semaphore(0, 10, "ErrAttn15010Semaphore_9");
                        CtrlCommon.DispErrorAttention(15010, 9);
                        commonGlobal.ErrAttn15010Semaphore[9].WaitOne();
                        // プロセス異常を通知
                        EventMessageOrderID killMessage = new EventMessageOrderID();
                        killMessage.MessageID = EvtMsg.PROC_PREFAIL;
                        killMessage.Order_ID = ServiceName;
                        queBuf.EnqueueEvent(killMessage);
                    }
                    else
                    {
                        CCommonLog.outimagelog.LogToMemory(LogMsg.Level.ERROR, "[OD4Publisher]Media Out Device Main Thread_2 : " + e.Message + " : " + e.GetType());
                        CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
                        CCommonLog.outimagelog.FileOut();
                        commonGlobal.ErrAttn15010Semaphore[9] = new Semaphore(0, 10, "ErrAttn15010Semaphore_9");
                        CtrlCommon.DispErrorAttention(15010, 9);
                        commonGlobal.ErrAttn15010Semaphore[9].WaitOne();
                    }
                    // Leaving the loop ends request handling on this thread; the shutdown steps
                    // below still run.
                    break;
                }
            }

            CCommonLog.outimagelog.LogToMemory(LogMsg.Level.INFO, "□□□□□□□□□□ OutDeviceZenrotixPublisher 処理スレッド終了 □□□□□□□□□□");
            // Cleared after the loop; MediaOutputInitialize clears it as well before a new start.
            EndFlag = false;

            // END_OUT_DEVICE_PROC tells the controller that this thread has stopped.
            EventMessageEndOutDevice stEndOutDevice = new EventMessageEndOutDevice();
            stEndOutDevice.MessageID = EvtMsg.END_OUT_DEVICE_PROC;
            queBuf.EnqueueEvent(stEndOutDevice);

            // メディア出力要求処理用キューを初期化
            lock (s_MediaComQueLockObject)
            {
                // Requests that were not handled are dropped here; the semaphore counts for them
                // are not taken back.
                this.MediaComQue.Clear();
            }

        } //　ProcessStart関数の終わり

        #endregion

        #region　バージョン・言語
        /*
         * メディア書込ソフトのバージョン情報取得
         */
        public bool GetVersionInfo()
        {
            // The DLL fills the version strings synchronously, and the result is queued as
            // GET_VERSION_INFO; the method always returns true.
            EventMessageVerInfo stVerInfo = new EventMessageVerInfo();
            T_NKPB_VERINFO pVerInfo = new T_NKPB_VERINFO();

            renveRex_VersionInfo(ref pVerInfo);
            CCommonLog.outimagelog.LogToMemory(LogMsg.Level.TRACE, "[OD4Publisher]バージョン情報取得");

            stVerInfo.MessageID = EvtMsg.GET_VERSION_INFO;
            stVerInfo.pVerInfo = pVerInfo;

            queBuf.EnqueueEvent(stVerInfo);
            return true;
        }

        /*
         * メディア書込ソフトの言語を指定する
         */
        public bool SetLanguage(string stLanguage)
        {
            // The language string is passed to the DLL as ANSI text. No result is checked, so true
            // is always returned.
            renveRex_SetLanguage(stLanguage);
            CCommonLog.outimagelog.LogToMemory(LogMsg.Level.TRACE, "[OD4Publisher]言語設定 Language = " + stLanguage);
            return true;
        }
        #endregion

        #region 終了処理
        //出力装置プロセスの終了処理
        public bool EndRenveRex()
        {
            // フラグを立てる(プロセス終了要求)
            EndFlag = true;
            // EndFlag is set before the request is queued. When ProcessStart wakes for this
            // request, it drops it as an unhandled type, rechecks its loop condition, sees true
            // and stops. Requests queued ahead of it are still handled first.
            T_GET_END_REQUEST getEndRequest = new T_GET_END_REQUEST();
            getEndRequest.Flag = 0;

            // 処理スレッドの待機を解除するため要求をキューイングする
            Request(getEndRequest);

            CCommonLog.outimagelog.LogToMemory(LogMsg.Level.TRACE, "[OD4Publisher]CALL EndRenveRex()  終了要求");

            return true;
        }
        #endregion

        #region 日付処理
        // "月","日"を２桁にする
        public string GetDay(uint uValue)
        {
            try
            {
                string sValue;
                // Values below 10 get a leading zero: 7 gives "07", 12 gives "12", and 123 gives
                // "123".
                if (uValue < 10)
                {
                    sValue = uValue.ToString();
                    sValue = "0" + sValue;
                }
                else
                {
                    sValue = uValue.ToString();
                }
                return sValue;

            }
            catch (Exception e)
            {
                CCommonLog.outimagelog.LogToMemory(LogMsg.Level.ERROR, "[OD4Publisher]GetDay() : " + e.Message + " : " + e.GetType());
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
                CCommonLog.outimagelog.FileOut();
                commonGlobal.ErrAttn15010Semaphore[9] = new Semaphore(0, 10, "ErrAttn15010Semaphore_9");
                CtrlCommon.DispErrorAttention(15010, 9);
                commonGlobal.ErrAttn15010Semaphore[9].WaitOne();
                return null;
            }
        }

        /*
         * 撮影日時文字列の整形（日付部の":"を"."に置換）
         */
        public string MakeShootingDate(string date)
        {
            try
            {
                // Example: "  YYYY:MM:DD hh:mm:ss" becomes "YYYY.MM.DD hh:mm:ss". Only the part
                // before the first separator has its colons replaced.
                date = date.TrimStart();

                // 冒頭が":"の文字列ははじく
                if (date.StartsWith(":") == true)
                {
                    // A string starting with ":" has no date part and yields null.
                    return null;
                }

                // " "までで切る
                int p = date.IndexOf(' ');
                // The date part ends at the first space or, when there is none, at the first
                // underscore; with neither, the result is null.
                if (p == -1)
                {
                    // "_"までで切る
                    p = date.IndexOf('_');
                    if (p == -1)
                    {
                        return null;
                    }
                }

                string sDate = date.Substring(0, p);
                // A one-character date part is rejected with null.
                if (p == 1)
                {
                    return null;
                }

                // 日付の":"を"."に置換
                sDate = sDate.Replace(":", ".");

                // 時間はそのまま
                string sTime = date.Substring(p + 1);
                // Whichever separator was found, space or underscore, is written back as a space.
                return (sDate + " " + sTime);
            }
            catch (Exception e)
            {
                CCommonLog.outimagelog.LogToMemory(LogMsg.Level.ERROR, "[OD4Publisher]MakeShootingDate() : " + e.Message + " : " + e.GetType());
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
                CCommonLog.outimagelog.FileOut();
                commonGlobal.ErrAttn15010Semaphore[9] = new Semaphore(0, 10, "ErrAttn15010Semaphore_9");
                CtrlCommon.DispErrorAttention(15010, 9);
                commonGlobal.ErrAttn15010Semaphore[9].WaitOne();

                return null;
            }
        }
        #endregion

        #region フォルダ作成
        // GUID名のフォルダを一時フォルダ下に作成する
        private string CreateFolder(string giudFolderName, string Order_No_Disp)
        {
            try
            {
                // Builds TempPath + separator + folder name. CreateDirectory does nothing when the
                // folder already exists. Returns the full path, or null after the error dialog.
                string toPath = ctrlConfig.PathReference.TempPath;

                String sypath = toPath + Path.DirectorySeparatorChar + giudFolderName;
                System.IO.Directory.CreateDirectory(sypath);
                String giuddir = Path.GetFullPath(sypath);

                CCommonLog.outimagelog.LogToMemory(LogMsg.Level.TRACE, string.Format("[OD4Publisher][{1}]XML保存フォルダ作成:{0}", giuddir, Order_No_Disp));
                return giuddir;
            }
            catch (Exception e)
            {
                CCommonLog.outimagelog.LogToMemory(LogMsg.Level.ERROR, "[OD4Publisher]CreateFolder() : " + e.Message + " : " + e.GetType());
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
                CCommonLog.outimagelog.FileOut();
                commonGlobal.ErrAttn15010Semaphore[9] = new Semaphore(0, 10, "ErrAttn15010Semaphore_9");
                CtrlCommon.DispErrorAttention(15010, 9);
                commonGlobal.ErrAttn15010Semaphore[9].WaitOne();
                return null;

            }
        }
        #endregion
    }
}
