using ZENROTIX.Controller.ManageQueue;

namespace ZENROTIX.Controller.ManageOrder
{
    // 管理オーダーの定数・列挙（オーダー／全体状態遷移、前処理、画像管理が使う値）

    #region 全体状態遷移

    /// <summary>終了時の応答管理表の位置（起動時の応答 0～7 と同じ表）</summary>
    public enum eGetResponceTable
    {
        INDEX_PRINTER1 = 2,
        INDEX_PRINTER2 = 3,
        INDEX_CDBURNER = 4,
        INDEX_DVDBURNER = 5,
        INDEX_LCM2 = 6,
        INDEX_BORQS2 = 7,
    }

    /// <summary>後端管理モジュール起動結果（0x3B00 Result）</summary>
    public enum CONFIG_MANAGEMENT_STARTING_RESULT : uint
    {
        OK = 0,
        ERR_NOTSTART_1 = 1,
        ERR_NOTSTART_2 = 2,
    }

    /// <summary>モニタコマンド応答（B307 status）</summary>
    public enum eMonitorCommand_status : uint
    {
        Suspend = 0,
        Running = 1,
    }

    /// <summary>B30F の要求タイミング</summary>
    public enum eRequestTiming : uint
    {
        BeforePan = 0,
        AfterError = 1,
    }

    /// <summary>簡易ユーザ</summary>
    public enum eAcc_bool
    {
        _false = 0,
        _true = 1,
    }

    #endregion

    #region オーダー状態遷移

    /// <summary>出力完了ジョブ（EVENT_OUTPUT_COMPLETE_JOB）の状態</summary>
    public enum eOutputComplete
    {
        NORMALEND = 0,
        ABORT = 1,
        PRINT_STOP = 2,
        PAPER_JAM = 3,
    }

    /// <summary>オーダー優先度（画面の優先度入力）</summary>
    public enum ePriority
    {
        NORMAL = 0,
        EXPRESS = 1,
        IMMEDIATELY = 2,
        SLOW = 3,
        HOLD = 4,
    }

    /// <summary>処理状態（orderData.ProcessStatus）</summary>
    public enum eOrderProcessStatus : uint
    {
        NON = 0,
        PROCESS = 1,
        PAUSE = 2,
    }

    /// <summary>処理状態（orderData.ProcessStatus）の終了値</summary>
    public enum ORDER_STATUS : uint
    {
        NORMAL = 0,
        COMPLETE = 3,
        REMOVE = 4,
    }

    /// <summary>処理状態（orderData.ProcessStatus）</summary>
    public enum PROCESS_STATUS : uint
    {
        NORMAL = 0,
    }

    /// <summary>パッケージ出力結果（A006）</summary>
    public enum ePackageErrorNG
    {
        OK = 0,
        NG = 1,
    }

    /// <summary>オーダー種別（Order_Register_Kind）</summary>
    public enum eOrderDataJudge_OrderKind : uint
    {
        NORMAL = 0,
        JUDGE = 1,
    }

    /// <summary>注文登録種別（Order_Register_Kind）</summary>
    public enum OpeScreenOrderRegisterKind : uint
    {
        Normal = 0,
        WriteGrabber = 2,
    }

    /// <summary>WG オーダー種別（WGOrderInfo.OrderType）</summary>
    public enum WriteGrabberOrderType : uint
    {
        NORMAL = 0,
        JOB_GRABBER = 1,
    }

    /// <summary>入力画像の利用（UseInputImage）</summary>
    public static class STATE_ON
    {
        public const uint Num = 1;
    }

    /// <summary>オーダーの印画種別（Printtype）</summary>
    public enum ePrinterType : uint
    {
        MOVIE = 7,
    }

    /// <summary>プリント種別（Print_Info.m_FPrint_Kind）</summary>
    public enum Order_Print_Kind : uint
    {
        KIND_NORMAL = 0,
        KIND_VARIETY_PAPER = 1,
    }

    /// <summary>プリント種別（Print_Info.m_FPrint_Kind）の証明写真</summary>
    public enum PRINT_KIND : uint
    {
        PRINT_CVP_PASSPORT = 4,
    }

    /// <summary>プリント種別（Print_Info.m_FPrint_Kind）</summary>
    public enum E_PRINT_KIND
    {
        PRINT = 0,
        PRINT_WMK = 1,
        PRINT_WMK_WIDE_BORDER = 2,
    }

    /// <summary>判定依頼種別（4302 Print_Kind）</summary>
    public enum eJudgeRequestType : uint
    {
        NORMAL = 0,
    }

    /// <summary>プリント枚数を求める種類（SelectPrint_Info_MaxPrintNo）</summary>
    public enum eCreatePJobHeaderMessage : uint
    {
        FOR_JUDGE_PRINT = 0,
        FOR_JUDGE_PRINT_BORDER = 1,
        FOR_ALBUM_PRINT = 2,
    }

    /// <summary>インデックス種類（m_FIndex_Kind）</summary>
    public enum EINDEXKIND : uint
    {
        NORMAL = 0,
        BETA = 1,
    }

    /// <summary>カートリッジ（m_FIndex_Kind）</summary>
    public enum PieceAttribute : uint
    {
        CARTRIDGE = 2,
    }

    /// <summary>長尺・短尺（m_VLong_Short_Type）</summary>
    public enum PieceType
    {
        SHORT = 0,
        LONG = 1,
    }

    /// <summary>プリントサイズ（判定の印画サイズ）</summary>
    public enum eOrderDataJudge_PrintSize
    {
        fOrderPrintSize_CType = 0,
        fOrderPrintSize_PType = 1,
        fOrderPrintSize_HType = 2,
    }

    /// <summary>印画サイズ（ラボ設定）</summary>
    public enum eCPHSizeSelect : uint
    {
        LABSIZE_C = 0,
        LABSIZE_P = 1,
        LABSIZE_H = 2,
    }

    /// <summary>プリントサイズ（m_Vprintsize）</summary>
    public enum PageSize : uint
    {
        TYPE_C = 0,
        TYPE_P = 1,
        TYPE_H = 2,
        TYPE_N = 3,
    }

    /// <summary>ロールの用紙種番号</summary>
    public enum ORDER_MEDIA_SIZE : uint
    {
        MEDIA_ROLL1 = 1,
        MEDIA_ROLL2 = 2,
        MEDIA_ROLL3 = 3,
    }

    /// <summary>パーツ写真サイズ</summary>
    public enum eParts_Photo_Size
    {
        PHOTO_SIZE_SMALL = 0,
        PHOTO_SIZE_PANA = 1,
        PHOTO_SIZE_HAGAKI = 2,
    }

    /// <summary>台紙サイズ</summary>
    public enum eBASE_PAPER_SIZE
    {
        NORMAL_PAPER_SIZE = 0,
        CVP_PAPER_SIZE = 1,
    }

    /// <summary>特殊プリント種類</summary>
    public enum ePRINTTYPE
    {
        IndexPrint = 1,
        ThreeBy4 = 2,
        FourBy5_1202 = 3,
        JoinMagnify = 4,
        BedSheet = 5,
    }

    /// <summary>印画種類（Print_Kind）</summary>
    public enum ePRINT_SIZE_INFO : byte
    {
        SIZE_INDEX = 2,
    }

    /// <summary>価格シートの印画種類（Print_Kind）</summary>
    public enum eSageType
    {
        NORMAL_PRICE = 0,
    }

    /// <summary>テンプレート種類</summary>
    public enum E_TEMPLATE_KIND
    {
        TEMPLATE_KODAK_FRAME = 1,
    }

    /// <summary>画像処理種類（m_FImageProcessType）</summary>
    public enum E_ImageProcessParam : uint
    {
        DIGITAL = 1,
        DIGITAL_NOR = 2,
    }

    /// <summary>編集モード（m_FEditModeNo）</summary>
    public enum NEditMode : uint
    {
        FileEdit = 0,
        SimpleCrop = 1,
        FrameCorrect = 2,
        Tiling = 3,
    }

    /// <summary>印画種別（m_FPrinttype）</summary>
    public enum NPrinttype : uint
    {
        TCompleteC = 1,
    }

    /// <summary>出力フォーム</summary>
    public enum eSystemForm
    {
        NORMAL_SYS = 0,
        PASSFRAME_SYSTEM = 1,
    }

    /// <summary>保存画像の種類</summary>
    public enum eSave_Image_Kind : uint
    {
        NORMAL = 0,
    }

    /// <summary>CVP 他データのオーダー種別</summary>
    public enum E_OrderType : uint
    {
        NORMAL = 0,
        ANOTHERPROCESS_USED_PRINTORDER = 1,
    }

    /// <summary>EZLab 出力先</summary>
    public enum eEzlabMemoryFlag : uint
    {
        Printer = 0,
        Memory = 1,
    }

    /// <summary>EZLab 画像のインデックス</summary>
    public enum eEzLabImagePrint : uint
    {
        NormalOrder = 0,
        IndexOrder = 1,
    }

    /// <summary>EZLab 画像保存</summary>
    public enum eEZLabImageSaveOperation : uint
    {
        Save = 0,
        NotSave = 1,
    }

    /// <summary>テンプレートの位置（入力の 2 面）</summary>
    public enum IMAGE_PLANE_TYPE_STATE
    {
        CHSID_SINGLE_SIDE = 0,
        CHSID_DOUBLE_SIDE = 1,
    }

    /// <summary>編集画像の読込</summary>
    public static class TableCtrl
    {
        public enum IsEditImageLoad_CONST : uint
        {
            NG_UsingOrgImage = 0,
            OK_UsingEditImage = 1,
        }
    }

    /// <summary>作業色空間</summary>
    public enum eWorkColorSpace : uint
    {
        WCS_RGB = 0,
    }

    /// <summary>フルスキャン画像</summary>
    public enum eFullScanImage : uint
    {
        NONE = 0,
        MIN_MAX = 1,
    }

    /// <summary>デジカメ RAW</summary>
    public enum eDigicameRawFile
    {
        OFF = 0,
        ON = 1,
    }

    /// <summary>画像キャッシュ</summary>
    public enum eCacheEnable
    {
        NONE = 0,
        ICCS_CACHE = 1,
    }

    /// <summary>画質補正 I/F の戻り方</summary>
    public static class Ctrl
    {
        public const int CTRL_RETURN_TYPE1 = 1;
        public const int CTRL_RETURN_TYPE2 = 2;
    }

    /// <summary>画質補正 I/F のエラー（DispErrorAttention の番号）</summary>
    public enum SrmCtrlErrCode : uint
    {
        EIW_E_IMAGE_CREATE_FAILED = 10005,
        EIW_E_DIS_INSUFFICIEN_SPACE = 10020,
        EIW_E_UNEXPECTED_ERROR = 10023,
    }

    /// <summary>HD 容量の警告</summary>
    public enum eHostErrList : uint
    {
        FREESIZE_INSUFFICIENCY = 10020,
        FILE_OVER_LIMIT = 10021,
    }

    /// <summary>内部アテンションの種類</summary>
    public enum eInternalAttentionList : uint
    {
        TYPE_F = 6,
    }

    /// <summary>画像削除のエラー（DispErrorAttention の番号）</summary>
    public enum eMSGID : uint
    {
        MSG_ID_FILE_ALREADY_EXIST = 10038,
        MSG_ID_DONWT_LOAD_FILE = 10039,
    }

    /// <summary>FAD フルのエラー</summary>
    public static class eErrorMessageKey
    {
        public const uint fadFullErrorWhole = 10036;
    }

    /// <summary>価格シート／媒体出力の取消</summary>
    public enum eErrCode
    {
        ERR_10011_NET_SHORTCUT_ORDER_RUNNING_CAN_NOT_STOP = 10011,
        ERR_15001_ATTN = 15001,
    }

    /// <summary>エラー表示の副番号</summary>
    public enum eServiceUnit
    {
        NET = 2,
    }

    /// <summary>ハードキー確認の種類（talmevexCore2_CheckHeadKey の ADType）</summary>
    public enum eHeadKeyType
    {
        CHECK_PRIECESHEET_AUTH = 7,
    }

    /// <summary>エラー表示の待ち合わせ（commonGlobal.ErrAttn15010Semaphore の添字）</summary>
    public enum eErrAttn15010
    {
        eJobNum1 = 0,
        eJobNum2 = 1,
        eJobNum3 = 2,
    }

    /// <summary>エラー表示の待ち合わせ（commonGlobal.ErrAttn15012Semaphore の添字）</summary>
    public enum eErrAttn15012
    {
        eJobNum1 = 0,
    }

    /// <summary>はい・いいえ（画像の有無など）</summary>
    public enum YES_NO : uint
    {
        NO = 0,
        YES = 1,
    }

    /// <summary>EZOM 状態ファイルの受付状態</summary>
    public enum enumOrderStatus : uint
    {
        ORDER_START = 0,
        ORDER_ING = 1,
        ORDER_OPERATION = 2,
        ORDER_CHASETE = 3,
        ORDER_NO2 = 4,
        ORDER_END = 5,
        ORDER_END_NON = 6,
        ORDER_END_FIN = 7,
    }

    /// <summary>EZOM 状態ファイルの優先度</summary>
    public enum enumOrderPriority : uint
    {
        NORMAL = 0,
        FAST = 1,
        RUSH = 2,
        PEND = 3,
        STOP = 4,
    }

    /// <summary>EZOM 状態ファイルの FAS 出力</summary>
    public enum enumFFASoutput : uint
    {
        NOOUTPUT = 0,
        FFASOUTPUT = 1,
    }

    /// <summary>EZOM 状態ファイルの出力対象</summary>
    public enum enumDevAll : uint
    {
        EACH = 0,
        ALL = 1,
    }

    /// <summary>EZOM 状態ファイルの支払い状態</summary>
    public enum enumPayStatus : uint
    {
        PAYMENT_NONE = 0,
        PAYMENT_END = 1,
    }

    /// <summary>オーダー操作（m_VOrder_Operation）</summary>
    public enum eOrderOpelation : uint
    {
        UNUSED = 0,
        USED = 1,
    }

    /// <summary>オーダー状態通知（OrderStateAdvice）の状態</summary>
    public enum BCOrderStatus : uint
    {
        OSA_ORDER_ACCEPT = 0,
        OSA_ORDER_COMPLETE = 1,
        OSA_ORDER_ACCEPT_CANCEL = 2,
    }

    /// <summary>予約スキャンの状態</summary>
    public enum eReserveScan
    {
        reorderCompletion = 0,
        reorderEnd = 1,
    }

    /// <summary>料金計算の受付結果</summary>
    public static class CalcPrice4TalmevexPrinter
    {
        public enum eReciptResult
        {
            priceSystemOne = 1,
            priceSystemTwo = 2,
        }
    }

    #endregion

    #region 入力媒体・フレーム

    /// <summary>スキャナ入力ソース ID（m_FInput_Src_ID）</summary>
    public enum eINPUT_SRC_ID : uint
    {
        _12G_135 = 1,
        _16_135 = 2,
        _16_135_ALL = 3,
        SUPER135 = 4,
        HOSIDEGREE35_65 = 5,
        HOSIDEGREE62_115 = 6,
        LINK_READER_124_240 = 7,
        RECORD_LESS = 8,
    }

    /// <summary>入力ソース（m_FInput_Src_ID）</summary>
    public enum SRC : uint
    {
        GMCSRC_BRIDGE = 9,
    }

    /// <summary>APS 入力ソース（m_FInput_Src_ID）</summary>
    public enum eApsInputSrcID : uint
    {
        Aps_InputSrcId_Dri = 10,
    }

    /// <summary>APS 入力媒体（m_FInput_Media_CHSID）</summary>
    public enum eApsInMediaType : uint
    {
        Aps_Input_610_Type_UKNWN = 0,
        Aps_Input_610_Type_LSREF = 1,
    }

    /// <summary>ドライブ属性</summary>
    public enum eMEDI_DRV_ATTRIBUTE : uint
    {
        ATTR_DOSMODE = 1,
    }

    /// <summary>注文元ホスト（m_VSrc_Host_Type）</summary>
    public enum eOrderInfo_Src_Host_Type : uint
    {
        HostTypeDS = 2,
    }

    /// <summary>注文元ホスト（m_VSrc_Host_Type）</summary>
    public enum eFSrc_Host_Type : uint
    {
        WAGTower = 3,
    }

    /// <summary>フィルム属性（m_VInput_Media_FilmAttribute）</summary>
    public enum GMediaFilmAttribute : uint
    {
        GMEDIA_FILM_N = 0,
        GMEDIA_FILM_P = 1,
        GMEDIA_FILM_T = 2,
    }

    /// <summary>スキャン補正の種類（m_VScnAdjKind）</summary>
    public enum NScnKind : uint
    {
        SCN_KIND_NONE = 0,
        SCN_KIND_CURVE = 1,
        SCN_KIND_LEFT = 2,
        SCN_KIND_RIGHT = 3,
        SCN_KIND_OVER = 4,
        SCN_KIND_AF = 5,
        SCN_KIND_COLIMA = 6,
        SCN_KIND_170 = 7,
        SCN_KIND_IX_POS = 8,
        SCN_KIND_APSC_LEFT = 9,
        SCN_KIND_APSC_RIGHT = 10,
    }

    /// <summary>APS IX データのビット（m_FScnDatIX）</summary>
    public enum NScnDat : uint
    {
        SCN_DAT_BIT_IX_APSC_LEFT = 0x01,
        SCN_DAT_BIT_IX_APSC_RIGHT = 0x02,
    }

    /// <summary>DPOF 情報の有無（m_VDPOF_Valid）</summary>
    public enum NScnDpofSt : uint
    {
        SCN_DPOF_NONE = 0,
        SCN_DPOF_INF = 1,
    }

    /// <summary>ソフト補正フィルタ種類（m_VFilType）</summary>
    public enum HMSOFRV_COD : uint
    {
        GMSOFRV_FILTYPE_NONE = 0,
        GMSOFRV_FILTYPE_FOGY = 1,
        GMSOFRV_FILTYPE_DUFY = 2,
    }

    /// <summary>CMS スイッチ</summary>
    public enum eCmsSw
    {
        OFF = 0,
        ON = 1,
    }

    /// <summary>CMS データのフラグ</summary>
    public enum eCmsDatFlg
    {
        OFF = 0,
        ON = 1,
    }

    #endregion

    #region 前処理（POS）

    /// <summary>WG オーダーの種別</summary>
    public enum eNKWGORDER_TYPE : uint
    {
        NORMAL = 0,
        KIOSK = 1,
    }

    /// <summary>WG オーダー情報（3C55 Order_Type）</summary>
    public enum eNKWGOrderInfoOrderType : uint
    {
        NORMAL = 0,
        DEVONLY = 1,
    }

    /// <summary>WG オーダー情報のビューア種別</summary>
    public enum eNKWGOrderInfoViewerType : uint
    {
        NONE = 0,
        PICTURE_CD = 1,
        DVD = 2,
        WG_DVD = 3,
        EXPORT = 4,
    }

    /// <summary>T15 チャネル（3C54 Print_Channel_Number）</summary>
    public enum CT15ChannelID : uint
    {
        NO_PRINT = 0,
        SND_PRINT = 1,
    }

    /// <summary>2351 の要求</summary>
    public enum eWGipc2351_Request : uint
    {
        NORMAL = 0,
        PHOTOCHECK = 1,
    }

    /// <summary>3251 の結果</summary>
    public enum eWGipc3251_Result : uint
    {
        OK = 0,
        ORDER_ERROR = 1,
        OPTION_ERROR = 2,
        COLLECT_ERROR = 3,
    }

    /// <summary>3C58 の判定方法</summary>
    public enum eWGipc3C58_Method : uint
    {
        NORMAL = 0,
        INPUT = 1,
        VISUAL = 2,
    }

    /// <summary>3C58 の結果</summary>
    public enum eWGipc3C58_Result : uint
    {
        ACC_OK = 0,
        ACC_ERROR = 1,
    }

    /// <summary>3C5A の結果</summary>
    public enum eWGipc3C5A_Result : uint
    {
        OK = 0,
        ERROR = 1,
        UPDATE_ERROR = 2,
    }

    /// <summary>3C5C の結果</summary>
    public enum eWGipc3C5C_Result : uint
    {
        ACC_OK = 0,
        ACC_ERROR = 1,
    }

    /// <summary>3C5C の T15 結果</summary>
    public enum eWGipc3C5C_ResultT15 : uint
    {
        OK = 0,
        NO_TOTAL_T15 = 1,
        TIME_OUT = 2,
    }

    /// <summary>ミニラボのプリンタ状態</summary>
    public enum eNKPrinter
    {
        READY = 0,
        WAIT = 1,
    }

    /// <summary>ミニラボのプロセッサ状態</summary>
    public enum eNKPrc
    {
        ST_STANDBY = 0,
        ST_STANDBY_PRNSTOP = 1,
    }

    /// <summary>入力媒体の接続</summary>
    public enum eInput_Media_Connect : uint
    {
        NORMAL_CONNECT = 0,
    }

    /// <summary>注文元（予約注文）</summary>
    public enum eSrcHost : uint
    {
        INTERNET = 1,
    }

    /// <summary>予約の中間排出理由</summary>
    public enum eRSVReason : uint
    {
        FORWARD_ORDER = 1,
    }

    /// <summary>前処理の注文情報エラー（DispErrorAttention の番号）</summary>
    public enum eERR_ATTENTION : uint
    {
        E6407_ORD_FORWARD = 6407,
    }

    /// <summary>前処理（POS 連携）のイベント：IPC と時間切れ</summary>
    public enum eMESSAGE_FEP_CTRL
    {
        MSG_ON_POSCON_DISPERR_3C5EH = EvtMsg.EVT_IPC_MSG_3C5E,
        MSG_ON_POSCON_PRINT_3C58H = EvtMsg.EVT_IPC_MSG_3C58,
        MSG_ON_POSCON_ORDERINFO_3251H = EvtMsg.EVT_IPC_MSG_2351,
        MSG_ON_POSCON_ORDERINFO_RESP = EvtMsg.EVT_IPC_MSG_3C54,
        MSG_ON_POSCON_ORDERINFO_TIMEOUT = EvtMsg.TIMEOUT_IPC_3C54H,
        MSG_ON_POSCON_ORDERINFO_3252H = EvtMsg.EVT_IPC_MSG_3C5A,
        MSG_ON_POSCON_ORDERSET_RESP = EvtMsg.EVT_IPC_MSG_2352,
        MSG_ON_POSCON_ORDERSET_TIMEOUT = EvtMsg.TIMEOUT_IPC_2352H,
        MSG_ON_POSCON_TOTAL_3C5CH = EvtMsg.EVT_IPC_MSG_3C5C,
        MSG_ON_QFT_FILM_TOTAL_RESP = EvtMsg.EVT_IPC_MSG_3804,
        MSG_ON_QFT_FILM_TOTAL_TIMEOUT = EvtMsg.TIMEOUT_IPC_3804H,
        MSG_ON_POSCON_ORDER_END = EvtMsg.EVENT_3084,
    }

    /// <summary>前処理（ミニラボ状態）のイベント（0x7Fxx：送り手がまだない前処理内のイベント）</summary>
    public enum eMESSAGE_EX_CTRL
    {
        MSG_ON_VIDEOSEND = 0x7F01,
        MSG_ON_00001 = 0x7F02,
        MSG_SEND_STATES_NTF = EvtMsg.EVT_IPC_MSG_8006,
        MSG_ON_A002 = EvtMsg.EVENT_PRINTER_STATUS,
        MSG_ON_3C56_TIMEOUT = EvtMsg.TIMER_WGPOS_SEND_3C56H_CHECK,
        MSG_ON_3801_FDEV_READY = EvtMsg.EVT_IPC_MSG_3801,
        MSG_2003H_TIMER_PROC_NOT_RER = 0x7F03,
        MSG_ON_RSVORDER_UPDATE_SCREEN = EvtMsg.EVENT_RSV_ORDER_UPDATE_SCREEN,
    }

    /// <summary>前処理（注文情報）のイベント</summary>
    public enum eMESSAGE_EX
    {
        MSG_ON_OPEN_ORDERINFO = EvtMsg.MsgNHF_Plus_NewOrderReceived,
    }

    /// <summary>前処理（受付）のイベント</summary>
    public enum eMESSAGE_RECEPT
    {
        MSG_ON_OPEN_ORDERINFO = 0x7F04,
        MSG_ON_RECEPT_END = 0x7F05,
        MSG_ON_RESNAP_FLAG = 0x7F06,
    }

    /// <summary>前処理（画面操作）のイベント</summary>
    public enum eMESSAGE_GUI_CTRL
    {
        MSG_ON_OPESCP = 0x7F07,
        MSG_ON_OPESCP_BUTTON_DELETE = 0x7F08,
    }

    /// <summary>前処理（画面）のイベント</summary>
    public enum eMESSAGE_SCREEN_CTRL
    {
        MSG_ON_OPESCP_STARTORDER = 0x7F09,
    }

    #endregion

    #region 設定値・装置値

    /// <summary>判定方法（3C58 Judge_Method）</summary>
    public static class CcommonOpeScreen
    {
        public enum eOpeScreenJudgeMethod : uint
        {
            nomal = 0,
            light = 1,
            after = 2,
        }
    }

    /// <summary>お知らせ番号</summary>
    public static class CommonValue
    {
        public enum errorAttentionNumber : uint
        {
            TP_BrkSts_STOP10034 = 10034,
        }
    }

    /// <summary>両面印刷の丁合</summary>
    public static class CommonDefinitions
    {
        public const uint Sorting_0 = 0;
        public const bool Collate_Off = false;
        public const bool Collate_On = true;
    }

    /// <summary>予約 IPC、出力可否</summary>
    public static class GlobalDefine
    {
        public static class RESERVE
        {
            public const uint NKRSV_MSGID_SCANSTAUS = 0x8006;
        }

        public enum TALMEVEXEnableDiv
        {
            Disable = 0,
            Enable = 1,
        }
    }

    /// <summary>設定の有効値</summary>
    public static class InitSettingXml
    {
        public enum InitSettingData : uint
        {
            INVALID = 0,
            VALID = 1,
        }
    }

    /// <summary>EZOM 状態ファイルの注文状態</summary>
    public enum TM_ORDER_CTRL_MSG : uint
    {
        TM_ORDER_CTRL_MSG_NONE = 0,
        TM_ORDER_CTRL_MSG_START_ORDER = 1,
    }

    /// <summary>元画像の作業色空間</summary>
    public static class AstraClassData
    {
        public static class addedLastUpdate
        {
            public static class eEvent_ID_930
            {
                public enum AstraColorSpaceKind : uint
                {
                    SYS_FILE_COLOR_SPACE = 0,
                }
            }
        }
    }

    /// <summary>プリンタの状態（MultiPrnInf.prnState）</summary>
    public static class OutDeviceRenveRexDef
    {
        public enum PrinterIFPrinterStatus : uint
        {
            PRINTER_STATUS_OFFLINE = 0,
            PRINTER_STATUS_ADJUSTING = 1,
            PRINTER_STATUS_IDLE = 2,
            PRINTER_STATUS_PRINTING = 3,
            PRINTER_STATUS_NOTICE = 4,
            PRINTER_STATUS_ERROR = 5,
        }
    }

    /// <summary>マガジンの給紙（Out_Magagine.m_FFeed）</summary>
    public static class Paper_DevDef
    {
        public enum Paper_Dev_Info : uint
        {
            ROLL = 0,
            FEEDER_UP = 1,
        }
    }

    /// <summary>出力単位（m_FDistribution_Unit）</summary>
    public static class OpeSels_OrderContlDef
    {
        public enum OpeSels_OrderContl : uint
        {
            FRAME = 0,
            PIECE = 1,
            DISTRIBUTION_ORDER = 2,
        }
    }

    /// <summary>テンプレート種類（m_VTemplete_Kind）: ラベルインデックスは 024 のインデックス合成（種類 4）で作る</summary>
    public static class PrintMethodCompInfo
    {
        public enum TempleteWbInfo : uint
        {
            WCODE_ID = 4,
        }
    }

    /// <summary>FAS の状態（wholeData.printer.FasState）</summary>
    public enum DEFINE_FAS_STATE : uint
    {
        IDLING = 0,
        HEATUP = 1,
    }

    /// <summary>プリンタの状態（Printer_Status）</summary>
    public enum e_READY_BUSY : uint
    {
        eReady = 0,
        eBusy = 1,
    }

    /// <summary>画像削除のエラー（DispErrorAttention の番号）</summary>
    public enum eMessage : uint
    {
        ORDER_ERR_IMAGE_DEL_NO_DEVELOPED = 10040,
        ORDER_ERR_IMAGE_DEL_CAPACITY_OVER = 10041,
    }

    /// <summary>媒体コピー（案分）の結果（送り手がまだないイベント）</summary>
    public enum MessageID
    {
        PRICEPRINT_COPY_RESULT_OK = 0x7F10,
        PRICEPRINT_COPY_RESULT_NG = 0x7F11,
    }

    /// <summary>価格シートのプリントサイズ・価格・用紙名</summary>
    public class PrintSizeInfo
    {
        public System.Collections.Generic.List<int> PrintSize_C = new System.Collections.Generic.List<int>();
        public System.Collections.Generic.List<int> PrintSize_P = new System.Collections.Generic.List<int>();
        public System.Collections.Generic.List<int> PrintSize_H = new System.Collections.Generic.List<int>();
        public System.Collections.Generic.List<uint> PrintPrice_C = new System.Collections.Generic.List<uint>();
        public System.Collections.Generic.List<uint> PrintPrice_P = new System.Collections.Generic.List<uint>();
        public System.Collections.Generic.List<uint> PrintPrice_H = new System.Collections.Generic.List<uint>();
        public System.Collections.Generic.List<string> PaperName_C = new System.Collections.Generic.List<string>();
        public System.Collections.Generic.List<string> PaperName_P = new System.Collections.Generic.List<string>();
        public System.Collections.Generic.List<string> PaperName_H = new System.Collections.Generic.List<string>();
    }

    /// <summary>媒体出力装置（orderData.MediaOutDevice）</summary>
    public enum eMediaOutDevice : uint
    {
        NONE = 0,
        MiBOX = 14,
    }

    /// <summary>両面印刷（m_FDuplex_Printing）</summary>
    public enum eDuplex
    {
        Single = 0,
        Duplex = 1,
    }

    /// <summary>終業点検通知（C301 Type）</summary>
    public static class CCommonLogEvent
    {
        public enum eSoftEndCheckType : uint
        {
            NOTIFY_END_CHECK = 0,
            NOTIFY_WRIT_STATUS = 9,
        }
    }

    #endregion
}
