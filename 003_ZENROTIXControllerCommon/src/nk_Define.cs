namespace ZENROTIX.Controller.Common
{
	public enum eFilmType
	{
		/// <summary>ネガ</summary>
		FILM_NEGA = 0,
		/// <summary>ポジ</summary>
		FILM_POSI,
		/// <summary>白黒ネガ</summary>
		FILM_BWNEGA,
		/// <summary>その他/風景/人物</summary>
		OTHER,
		// Names other parts use for these values: Dpd film takes no colour correction like a
		// black-and-white negative, E6 is the positive process; FILM_TYPE_110 is compared with the
		// reserve film type (eNKRSVFilmType, 110 = 3).
		eDpd = FILM_BWNEGA,
		eE6 = FILM_POSI,
		FILM_TYPE_110 = (int)eNKRSVFilmType.NKRSV_FilmType_110,
	}


	//注文時刻表示での状態種別（SRC_OPESCREEN_ORDER_START にてセット）
	public enum eFinishTimeState
	{
		/// <summary>
		/// NONE and NORMAL share the value 0, so a stored 0 cannot tell them apart, and ToString on
		/// 0 may return either name.
		/// </summary>
		NONE		= 0,
		NORMAL		= 0,	//	0:「通常」画面表示処理用(注文情報の「仕上希望時刻」使用)
		NOTDISP		= 1,	//	1:「表示を行わない」
		ALARM		= 2,	//	2:「強調表示を行う」
		/// <summary>
		/// MAX_SIZE takes the next value after ALARM, which is 3, so it can serve as a count of the
		/// distinct states 0 to 2.
		/// </summary>
		MAX_SIZE,
		// Names the operation screen (part 022) uses for these values.
		Normal = NORMAL,
		Acquired = NORMAL,
		NotAcquired = NOTDISP,
		ShowRunout = ALARM,
		// Names the order manager (part 016) uses for these values.
		FIRST = NONE,
		STOP = NOTDISP,
	}

	// 選択・未選択
	public enum eOpeScreenSelectFlg
	{
		SELECTION	= 0,
		UNSELECTION	= 1,
		COUNT
	}

	public enum eRegAcc_MODULE
	{
		CONTROLLER	= 0,
		INP_C		= 1,
		PUBLISHER	= 2,
		SETTING		= 3,
		PRM			= 4,
		POM			= 5,
		ERRATTN		= 6,
		HELPER		= 7,
		WGPOS		= 8,
		/// <summary>
		/// COUNT is implicitly 9 and covers only CONTROLLER through WGPOS. PIXOLOGY sits at 10,
		/// outside that range, so a loop or array sized by COUNT never reaches it.
		/// </summary>
		COUNT,
		PIXOLOGY	= 10,
		// Names the operation screen (part 022) uses for these values.
		BrilanixLinkerExe = 30,
		CTRLPRINTQUEMANAGECONTROLLER = 31,
		// Names other parts use for these modules (same registry keys).
		IMG_CONTROLLER = INP_C,
		INPUT_CONTROLLER = INP_C,
		CH1 = INP_C,
		PRM_CONTROLLER = PRM,
		MODULE_PRM_NO = PRM,
		MAIN_SETUP = SETTING,
		enOrderComtrol = SETTING,
		TALMEVEX_POS = WGPOS,
		WGPOS_INFO_IF = WGPOS,
		POS_CONNECTOR = WGPOS,
		CAREPLUS_MODULE = WGPOS,
		ePOM = POM,
		MESSAGE_SYSTEM = ERRATTN,
		ERR_ATTN_LAUNCHER = ERRATTN,
		ZENROTIX_HELPER = HELPER,
		MAIN_CONTROLLER = HELPER,
		MANAGE_ORDER = CONTROLLER,
		// 0x3253 (016 CountCPH, an order's print counts) goes to the receiver of 0x3254 (022, the print counts).
		manageOrder = CTRLPRINTQUEMANAGECONTROLLER,
		eRegAcc_Controller = SETTING,
		F_PIXOLOGY_ORDER = PIXOLOGY,
		/// <summary>
		/// Slot 2 of the order manager's moduleProcess table (part 016 MainControl), where the POS
		/// connector's process is kept; only used as that index.
		/// </summary>
		ePOSCONECTOR = 2,
		// Modules with keys of their own (CRegAcc.getIpcName/getExeName).
		SCREEN = 11,
		eRegAcc_Operation = SCREEN,
		OPE = 12,
		OUTWATCH = 13,
		OUTPUTPRN = 14,
		MODULE_FEP = 15,
		NKCONTROL = 16,
		NKPRINT = 17,
		IPCSERVER_RECV = 18,
		MAIN_WORKFLOW_SERVICE = 19,
		MESSAGE_SERVICE = 20,
		BIM_EBCOM = 21,
		REGACC_PRINT = 22,
		cMDL_JOG = 23,
		eREG_MODCODE_NHF_STATUS = 24,
	}

	//フィルムコード
	public enum FilmeCode
	{
		nNONE			= 0,
		n135F			= 1,
		n135P			= 2,
		n135H			= 3,
		n135HD			= 4,
		n135FP			= 5,
		n240C			= 6,
		n240P			= 7,
		n240H			= 8,
		n2B6X45			= 9,
		n2B6X6			= 10,
		n2B6X7			= 11,
		n2B6X8			= 12,
		n2B6X9			= 13,
		n110			= 14,
		nMOUNT135F		= 15,
		nMOUNT135P		= 16,
		nMOUNT135H		= 17,
		nMOUNT135HD		= 18,
		nMOUNT135FP		= 19,
		nMOUNT240C		= 20,
		nMOUNT240P		= 21,
		nMOUNT240H		= 22,
		n2B6X6V			= 23,
		n2B6X6H			= 24,
		n2B6X45_W		= 25,
		n2B6X6_W		= 26,
		n2B6X7_W		= 27,
		n2B6X8_W		= 28,
		n2B6X9_W		= 29,
		nMOUNT135F_W	= 30,
		nMOUNT135P_W	= 31,
		nMOUNT135H_W	= 32,
		nMOUNT135HD_W	= 33,
		nMOUNT135FP_W	= 34,
		nMOUNT240C_W	= 35,
		nMOUNT240P_W	= 36,
		nMOUNT240H_W	= 37,
		n2B6X6V_W		= 38,
		n2B6X6H_W		= 39,
		n2B135FP2		= 40,
		n2B6X12			= 41,
		n2B6X12_W		= 42,
		/// <summary>
		/// The MFC codes repeat the plain codes plus 100. For example, n2B6X45 is 9 and nMFC_2B6X45
		/// is 109. Values 15 to 22 and 40 to 42 have no matching MFC entry here.
		/// </summary>
		nMFC_NONE		= 100,
		nMFC_135F		= 101,
		nMFC_135P		= 102,
		nMFC_135H		= 103,
		nMFC_135HD		= 104,
		nMFC_135FP		= 105,
		nMFC_240C		= 106,
		nMFC_240P		= 107,
		nMFC_240H		= 108,
		nMFC_2B6X45		= 109,
		nMFC_2B6X6		= 110,
		nMFC_2B6X7		= 111,
		nMFC_2B6X8		= 112,
		nMFC_2B6X9		= 113,
		nMFC_110		= 114,
		nMFC_2B6X6V		= 123,
		nMFC_2B6X6H		= 124,
		nMFC_2B6X45_W	= 125,
		nMFC_2B6X6_W	= 126,
		nMFC_2B6X7_W	= 127,
		nMFC_2B6X8_W	= 128,
		nMFC_2B6X9_W	= 129,
		nMFC_135F_W		= 130,
		nMFC_135P_W		= 131,
		nMFC_135H_W		= 132,
		nMFC_135HD_W	= 133,
		nMFC_135FP_W	= 134,
		nMFC_240C_W		= 135,
		nMFC_240P_W		= 136,
		nMFC_240H_W		= 137,
		nMFC_2B6X6V_W	= 138,
		nMFC_2B6X6H_W	= 139,
		nMFC_135FP2		= 140,
		/// <summary>
		/// Crop codes start at 200, so the numeric range alone separates plain, MFC and crop film
		/// codes.
		/// </summary>
		nCRP_NONE		= 200,
		nCRP_A			= 201,
		nCRP_B			= 202,
		nCRP_BSQ		= 203,
		nCRP_C			= 204,
		nCRP_CSQ		= 205,
		nCRP_D			= 206,
		nCRP_DSQ		= 207,
		nCRP_E			= 208,
		nCRP_ESQ		= 209,
		nCRP_F			= 210,
		nCRP_G			= 211,
	}

	//フィルム種別
	public enum FilmeType
	{
		eOther	= 0,
		/// <summary>
		/// FilmeType puts 135H before 135P, while FilmeCode puts 135P before 135H. Converting
		/// between the two enums by numeric cast therefore gives the wrong member.
		/// </summary>
		e135F,
		e135H,
		e135P,
		e135HD,
		e240,
		e110,
		e6x4_5,
		e6x6,
		e6x7,
		e6x8,
		e6x9,
		e6x12,
		eCROP,
		e135FP,
		e135FPS,
		e6x6V,
		e6x6H,
		// Names other parts use for these values.
		APS = e240,
		APS240 = e240,
		APSFilm = e240,
		FILMTP_240 = e240,
		FILM_TYPE240 = e240,
		FILM_F240 = e240,
		IS_240CARTRIDGE = e240,
		_240 = e240,
		e240Film = e240,
		film_240 = e240,
		film_APS_SIZE_FILM = e240,
		N_CODE = e240,
		FilmCode = e240,
		Film = e240,
		ADVANCE = e240,
		APSC110 = e110,
		FilmType_110 = e110,
		eFilm_135 = e135F,
		ePanorama = e135P,
		FILMTP_135_PANO = e135P,
		FILMTP_135_PANO_POSI = e135P,
		FILM_135_36_FULL_PAN = e135FP,
		FILM_135_24_FULL_PAN = e135FPS,
		FILM_TYPE135_6F_H = e135FP,
		FILM_TYPE135_28F_H = e135FPS,
		_135H_PAN = e135FP,
		_135HB_PAN = e135FPS,
		IS_FULLPANORAMA_COM = e135FP,
		IS_FULLPANORAMA_REJ = e135FPS,
		// Names with no counterpart above: FilmCodeAnalysis never returns them.
		FilmType_AS_110 = 18,
		AGFA_1,
		AGFA_2,
		CP32PV32,
		FFT_20x25,
		Film60x65,
		FILMTP_135_NEGA,
		FILMTP_135_POSI,
		FILMTP_135_SEPIA,
		FILMTP_135_BW,
		IX240_SILVER,
		IX240_COLOR,
		IX240_B_AND_W,
		IX240_PRINT,
		IX240_C120_COLOR,
		KODAK135,
		KODAK135B,
		TWIN_VISION_KALER_ALL,
		TWIN_VISION_KALER_80,
		TWIN_VISION_KALER_ALL_MASTER,
		TWIN_VISION_KALER_80_MASTER,
		TWIN_VISION_KALER_ALL_SCANNER,
		TWIN_VISION_KALER_80_SCANNER,
		TWIN_VISION_KALER_OTHER,
		e_ZenrotixPrint,
		e_IX_ADV135_APC,
		e_IX_ADV135_APC_H,
		e_IX_ADV135_APC_P,
		e_IX_ADV135_PC80,
		e_IX_ADV135_PC140,
		e_IX_ADV135_180,
		e_IX_ADV135_240,
		eFilm_HDNSntFX,
		eFilm_HDNSntPX,
		eFilm_HDPrnFX,
		eFilm_APXXX,
		eFilm_XPXXX,
		eFilm_120TLR,
	}

	public enum ePrintStyle
	{
		/// <summary>通常印刷</summary>
		NORMAL_PRINT = 0,
		/// <summary>インデックス印刷</summary>
		INDEX_PRINT,
		/// <summary>
		/// インデックスラベル印刷
		/// 注意：本設計書での用語とアプリソース中での用語が異なる模様
		///				 LABELINDEX_PRINT = 本設計書での用語 = アプリソース中では単一オーダーの場合
		///				PL_LABEL_INDEX_PRINT = 本設計書での用語 = アプリソース中ではプルーラルオーダーの場合
		/// </summary>
		LABELINDEX_PRINT,
		/// <summary>プライス印刷</summary>
		PRICESHEET_PRINT,
		/// <summary>テスト印刷</summary>
		TESTPRINT,

		/// <summary>
		/// COUNT equals 5, the number of print styles, and is meant for sizing tables indexed by
		/// ePrintStyle.
		/// </summary>
		COUNT
	}

	// eHist-Status DB complete_status field & disp "decesion status"
	public enum eOpeScreenOrderResultReason
	{
		/// <summary>
		/// The numeric values 0 to 2 differ from the stored codes in the comments (" 0", "-1", " 1"
		/// and "01" to "03"), so mapping to the database strings must be done explicitly, never by
		/// cast.
		/// </summary>
		COMPLETION = 0,		// " 0"    "01"		綺麗に出力できた
		INCOMPLETION,		// "-1"    "02"		QTY組違反、色組違反などにより、カスタマがヤメと言って注文がDELなみに捨てられた
		DELETE,				// " 1"    "03"		ディスク取込みエラー/管理員が"削除設定"で捨てた
		COUNT,
		// Names the operation screen (part 022) uses for these values.
		OpeScreenOrderResultReasonNormalFinish = COMPLETION,
		OpeScreenOrderResultReasonError = INCOMPLETION,
		NOTHING = COMPLETION,
		OpeScreenOrderResultReasonSave = COUNT + 1,
		// Names the order manager (part 016) uses for these values.
		NORMAL = COMPLETION,
		NONE = COMPLETION,
		COMPLETE = COMPLETION,
		ORDER_COMPLETE_NONE = COMPLETION,
		CANCEL = INCOMPLETION,
		CANCEL_PRINTOUT = INCOMPLETION,
		OPNSCRN_ORDER_R_REASON_CANCEL = INCOMPLETION,
		REMOVE = DELETE,
		OUT_MEDIA = COUNT + 2,
	}

	// eHist-End-Result DB complete_status field & disp "finished?"
	public enum eOpeScreenOrderResultProcessing
	{
		/// <summary>
		/// Here too the members are numbered 0 to 3 while the stored codes are 1, 0, 2 and 4.
		/// COMPLETION is 0 in the enum but " 1" in the field.
		/// </summary>
		COMPLETION = 0,				// " 1"		完了
		INCOMPLETION,				// " 0"		未完了
		POSSIBLE_TO_RESTART,		// " 2"		完了だけど、NG時にそのプリント単位で再処理可能
		LOW_RESTART_POSSIBILITY,	// " 4"		完了だけど、NG時の救済手段で全再処理かキャンセルしかない（ジャム詰まりとか）
		COUNT,
		// Names the order manager (part 016) uses for these values. The screen draws its icon from a
		// table indexed by this value (4 rows), so every name stays within 0 to 3.
		CUSTOMER = COMPLETION,
		SHOP = COMPLETION,
		SUSPEND = INCOMPLETION,
		MANAGE = POSSIBLE_TO_RESTART,
		OPNSCRN_ORDER_OPE_ROUTE_COMPLITE = POSSIBLE_TO_RESTART,
	}

	//注文、検索共用かメッセージID0xEF95注文結果の注文状態の情報です。
	public enum eOpeScreenOrderResultDispMode
	{
		RESULT	= 0,
		SEARCH,
		COUNT,
		// Names the operation screen (part 022) uses for these values.
		ORDER_RESULT = RESULT,
		Result = RESULT,
		RCM_DEFAULT = RESULT,
		IN_PROCESS = RESULT,
		SEARCH_ORDER = SEARCH,
		RCM_SEARCH = SEARCH,
	}

	//印刷ロック状態
	public enum eIsPrintLockEnabled
	{
		NONE = 0,
		ENABLE,
		DISABLE,
		COUNT,
		// Names the operation screen (part 022) uses for these values.
		Enabled = ENABLE,
		Yes = ENABLE,
		ON = ENABLE,
		OperatorLock = ENABLE,
		Disable = DISABLE,
		No = DISABLE,
		// Names the order manager (part 016) uses for these values.
		LOCK = ENABLE,
		IS_ENABLED = ENABLE,
		UNLOCK = DISABLE,
		OFF = NONE,
	}

	//プライス・シート状態
	public enum eIsPriceSheetEnabled
	{
		NONE	= 0,
		ENABLE,
		DISABLE,
		COUNT,
		// Names the operation screen (part 022) uses for these values.
		None = NONE,
		Enabled = ENABLE,
		ON = ENABLE,
		OFF = DISABLE,
		// Names the order manager (part 016) uses for these values.
		ENABLED = ENABLE,
	}

	//インデックス印刷状態
	public enum eIsIndexPrintEnabled
	{
		NONE	= 0,
		ENABLE,
		DISABLE,
		COUNT,
		// Names the operation screen (part 022) uses for these values.
		None = NONE,
		Enabled = ENABLE,
		ON = ENABLE,
		OFF = DISABLE,
		// Names the order manager (part 016) uses for these values.
		ENABLED = ENABLE,
		WANT = ENABLE,
		DISPLAY = ENABLE,
		DONT_TOUCH = NONE,
	}

	// MIT用状態リスト
	public enum eOpeScreenOrderStatus
	{
		ACCEPT			= 0,	//受付	C_UKETUKE1	MIT用状態リストの内容はドキュメントを参照
		WAITING			= 1,	//待ち0	C_MATI01	( CONTROLLER.XLSを参照 )
		PROCESSING		= 2,	//処理中 C_SYORITYUU
		TEMP_STOP		= 3,	//一時停止	C_ITIZI_STOP
		ERROR			= 4,	//エラー状態	C_ERROR_JOUTAI
		DEVELOPPING		= 5,	//現像中
		ERROR_PAUSE		= 6,	//エラー一時停止状態
		COUNT,
		// Names the operation screen (part 022) uses for these values.
		OpeScreenStatus_Ready = ACCEPT,
		OpeScreenStatus_Wait = WAITING,
		OpeScreenStatus_BusyForExec = PROCESSING,
		Processing = PROCESSING,
		OPEORDER_PROC = PROCESSING,
		OpeScreenStatus_Pause = TEMP_STOP,
		OrderStatus_Pause = TEMP_STOP,
		OpeScreenStatus_Error = ERROR,
		FatalError = ERROR,
		OpeScreenStatus_Complete = DEVELOPPING,
		JobFinish = DEVELOPPING,
		PROCESSED_ORDER = DEVELOPPING,
		PROCESSED_MEDIAOUT = DEVELOPPING,
		OpeScreenStatus_Deleting = ERROR_PAUSE,
		DardError = ERROR_PAUSE,
		ERROR_STOPPED = ERROR_PAUSE,
		// Names the order manager (part 016) uses for these values.
		SYSTEM_ERROR = ERROR,
		DISTRIBUTION_ERROR = ERROR,
		PRINT_ERROR = ERROR,
		OPNSCRR_ORDER_ST_ERROR = ERROR,
		Error = ERROR,
		normal = PROCESSING,
		STS_PRINTING = PROCESSING,
		ORDER_PROC = PROCESSING,
		PENDING = PROCESSING,
		ACQUIRE_IMAGE_PROCEEDING = PROCESSING,
		STOP = TEMP_STOP,
		JUDGE_WAIT = TEMP_STOP,
		PAUSE = TEMP_STOP,
		TMPE_STOP = TEMP_STOP,
		ACQUIRE_IMAGE_STOPPING = TEMP_STOP,
		INCOMPLETION = TEMP_STOP,
		DELETING = ERROR_PAUSE,
		ERROR_STOP = ERROR_PAUSE,
		OPEORDERSTATE_DELETE = ERROR_PAUSE,
		ORDER_STANDP = ACCEPT,
		ORDER_PHASEIN = WAITING,
		ORD_WAIT4PRINT_OUT = WAITING,
		PRINT_WAITING = WAITING,
		RESERVE = WAITING,
		ORDER_COMP = DEVELOPPING,
		ORDER_PROCESS_END = DEVELOPPING,
		// States with no counterpart above.
		NONE = COUNT + 1,
		PRE_ORDER,
		PRE_PAYMENT,
		DATA_ACQUISITION,
		TENPONAIDENSAN,
		TENPONAIRYOSYUUKYU,
		SAGYOU,
		sINTERRUPTION,
		STATUS_MEDIAED,
		OPNSCRR_ORDER_ST_UNCORRECTED,
		OPNSCRR_ORDER_ST_CORRECTED,
		OPNSCRR_ORDER_ST_CORRECT_AFTER_CORRECTED,
		OPNSCRR_ORDER_ST_CORRECT_END,
		WaitNet,
		Dispenser,
		ORDER_CHASETE,
		ORDER_NONCOL,
		ORDER_NONPRI,
		WGORDER,
		ACQUIRE_IMAGE_ABORT,
		ORDER_PROCESS_STOP_UNPRINTABLE,
		Normal,
		Abnormal,
		AbnormalAndCheckIsolation,
		RESERVED = RESERVE,
		WGORDER_NONE = PRE_ORDER,
	}

	public enum eOpeScreenPrinterStatus
	{
		OFF_LINE	= 0,
		ADJUSTING	= 1,
		IDLING		= 2,
		PRINTING	= 3,
		ATTN		= 4,	//警告
		ERROR		= 5,	//エラー
		PROGRAM_TIMER	= 6,

		COUNT,
		// Names the operation screen (part 022) uses for these values.
		ATTENTION = ATTN,
		Error = ERROR,
		Off_Line = OFF_LINE,
		Printing = PRINTING,
		Standby = IDLING,
		Online = IDLING,
		NORMAL = IDLING,
		INLINE = 16,
		INLINE_STOP = 17,
		DIFFERENT_LABMODE = 18,
		NO_CONNECTION = 19,
		Unknown = 20,
		StockOut = 21,
		NearStockOut = 22,
		DuringWarmUp = 23,
		HotWait = 24,
		Start3310 = 25,
		StartPrinting = 26,
		Disable = 27,
		OpeScreenPrinter_NotConnect = NO_CONNECTION,
		// Names the order manager (part 016) uses for these values.
		PRN_UNDEFINED = Unknown,
		PRN_READY = IDLING,
		PRN_BUSY = PRINTING,
		PRN_ERROR = ERROR,
		PRN_WARNING = ATTN,
		PRN_DISCONNECTED = NO_CONNECTION,
		SLEEP = 28,
	}

	public enum eOpeScreenScannerStatus
	{
		/// <summary>
		/// Each value is a bit position, not a mask. A status word is tested with 1 &lt;&lt; value,
		/// so for example SCAN (14) corresponds to 0x4000.
		/// </summary>
		SCAN_OK			= 0,	// 0x00000001 - Bit 0
		SCAN_NG			= 1,	// 0x00000002 - Bit 1
		PRE_SCAN		= 11,	// 0x00000800 - Bit 11
		DSP_DATA_ANALISYS	= 12,	// 0x00001000 - Bit 12
		WAITE_INFO			= 13,	// 0x00002000 - Bit 13
		SCAN					= 14,	// 0x00004000 - Bit 14
		END_SCAN			= 15,	// 0x00008000 - Bit 15
		ERROR				= 16,	// 0x00010000 - Bit 16
		/// <summary>
		/// POWER_OFF (255) is outside the 0 to 31 bit range, so it cannot be tested as a bit of a
		/// 32-bit status word.
		/// </summary>
		POWER_OFF			= 255,
		// Status not reported by the scanner: GetScannerStatusMessageID gives its default text.
		UNDEFINED = -1
	}

	public enum eExitResult
	{
		EXIT_RESULT_BEGIN = 0,
		/// <summary>
		/// SUCCESS is aliased to BEGIN (0), and END is 2, so BEGIN &lt;= x &lt; END spans exactly
		/// SUCCESS and FAIL.
		/// </summary>
		EXIT_RESULT_SUCCESS = EXIT_RESULT_BEGIN,	/* 正常終了					*/
		EXIT_RESULT_FAIL,							/* 異常終了					*/
		EXIT_RESULT_END,
	}

	public enum eMachineState
	{
		MACHINE_STATE_BEGIN			= 1,
		/// <summary>
		/// This range starts at 1, not 0, so default(eMachineState) is 0 and is neither ONLINE nor
		/// OFFLINE.
		/// </summary>
		MACHINE_STATE_ONLINE		= MACHINE_STATE_BEGIN,	/* オンライン(CONNECT)		*/
		MACHINE_STATE_OFFLINE,								/* オフライン(DISCONNECT)	*/
		MACHINE_STATE_END
	};

	public enum eSaveResult
	{
		SAVE_RESULT_BEGIN			= 0,
		/// <summary>
		/// Every failure value is greater than SUCCESS (0), so a nonzero result means a failed
		/// save.
		/// </summary>
		SAVE_RESULT_SUCCESS			= SAVE_RESULT_BEGIN,
		SAVE_RESULT_FAIL_DEFAULT,
		SAVE_RESULT_FAIL_NO_MEDIA,
		SAVE_RESULT_FAIL_READONLY,
		SAVE_RESULT_FAIL_DISK_FULL,
		SAVE_RESULT_FAIL,
		SAVE_RESULT_END,
		// Results of the backup save (IPC 0xC302) use the positions of the order manager's error table
		// (SaveResult2ErrorTableIndex: 0 undefined, 1 OK, 2 to 5 failures); DEFRAG_NG follows them.
		Undefined = 0,
		COMPLETE = 1,
		Bcngj_SaveBad = 5,
		DEFRAG_NG = 6,
	};

	//前サブ処理再生モード
	public enum eProcPattern
	{
		/// <summary>
		/// PATTERN_2 is 0 and PATTERN_1 is 1. The numeric value is the reverse of the digit in the
		/// name.
		/// </summary>
		PATTERN_2	= 0,	//フィルムオーダー現像機能が有効になっている場合に、
		PATTERN_1,			//定常稼動と同じ指示順でオーダーを処理するとき	

		COUNT
	}


	//印刷カテゴリー
	public enum ePrintCategory
	{
		NONE		= 0,
		NORMAL		= 1,
		EDIT		= 2,
		PACKAGE		= 3,
		ALBUM		= 4,
		LONG		= 5,
		SPC			= 6,
	}

	public enum ePCH_ImageProcessType
	{
		PCH_IMGPROCESSTYPE_NORMAL	= 0,
		PCH_IMGPROCESSTYPE_NORMAL_SGS,
		PCH_IMGPROCESSTYPE_HIGH,
		PCH_IMGPROCESSTYPE_HIGH_SGS,
		// Names the operation screen (part 022) uses for these values.
		ePCH_IMG_PROC_NOT = PCH_IMGPROCESSTYPE_NORMAL,
		ePCH_IMG_PROC_EP = PCH_IMGPROCESSTYPE_NORMAL_SGS,
		ePCH_IMG_PROC_SLH = PCH_IMGPROCESSTYPE_HIGH,
		ePCH_IMG_PROC_SRG = PCH_IMGPROCESSTYPE_HIGH_SGS,
	}

	public enum ePCH_PrintType
	{
		/// <summary>
		/// These values line up with ePrintCategory, both running from 0 to 6, so a numeric cast
		/// between the two keeps the meaning.
		/// </summary>
		PCH_PRTYPE_NONE		= 0,
		PCH_PRTYPE_NORMAL,
		PCH_PRTYPE_EDIT,
		PCH_PRTYPE_PACKAGE,
		PCH_PRTYPE_ALBUM,
		PCH_PRTYPE_LONG,
		PCH_PRTYPE_SPC,
		// Names the operation screen (part 022) uses for these values.
		NORM = PCH_PRTYPE_NORMAL,
		Normal = PCH_PRTYPE_NORMAL,
		ePCH_Normal = PCH_PRTYPE_NORMAL,
		EDIT = PCH_PRTYPE_EDIT,
		Edit = PCH_PRTYPE_EDIT,
		ePCH_Edit = PCH_PRTYPE_EDIT,
		PACKAGE = PCH_PRTYPE_PACKAGE,
		Package = PCH_PRTYPE_PACKAGE,
		ePCH_Package = PCH_PRTYPE_PACKAGE,
		ALBUM = PCH_PRTYPE_ALBUM,
		Album = PCH_PRTYPE_ALBUM,
		ePCH_Album = PCH_PRTYPE_ALBUM,
		SPC = PCH_PRTYPE_SPC,
		ePCH_SPC = PCH_PRTYPE_SPC,
		SINGLE_PRINT = PCH_PRTYPE_SPC,
		PrintType_Print = 100,
	}

	public enum ePCH_EditType
	{
		PCH_EDITTYPE_NONE		= 0,
		PCH_EDITTYPE_POST_CARD,
		PCH_EDITTYPE_BUSINESS,
		PCH_EDITTYPE_ID_PHOTO,
		PCH_EDITTYPE_MULTI,
		PCH_EDITTYPE_TILING,
		// Names the operation screen (part 022) uses for these values.
		ePCH_ET_NONE = PCH_EDITTYPE_NONE,
		ePCH_ET_Manual = 10,
		ePCH_ET_PrintByPrint = 11,
		ePCH_ET_SomhirolabMask1 = 12,
		ePCH_ET_Closeup = 13,
		ePCH_ET_Mask = 14,
		// Names the order manager (part 016) uses for these values.
		EditNoEdit = PCH_EDITTYPE_NONE,
		EditTwoUp = PCH_EDITTYPE_MULTI,
		EditTrimming = 15,
		EditUnsharpMask = 16,
	}

	public enum ePCH_BindingDirection
	{
		PCH_BINDING_LANDSCAPE	= 0,
		PCH_BINDING_PORTRATE	= 1,
		// Names the operation screen (part 022) uses for these values.
		ePCH_BindingDir_Right = 2,
		ePCH_BindingDir_Left = 3,
		ePCH_BindingDir_Upper = 4,
		ePCH_BindingDir_Lower = 5,
	}

	public enum ePCH_InputMediaCHSID
	{
		PCH_CHSID_NONE		= 0,
		PCH_CHSID_CL_NEGA	= 1,
		PCH_CHSID_BW_NEGA,
		PCH_CHSID_CL_POSI,
		PCH_CHSID_BW_POSI,
		PCH_CHSID_PRN_PHOTO,
		PCH_CHSID_DEZICAME,
		PCH_CHSID_MO,
		PCH_CHSID_FD,
		PCH_CHSID_DVD,
		PCH_CHSID_CD,
		PCH_CHSID_ZIP,
		PCH_CHSID_SM,
		PCH_CHSID_CF,
		PCH_CHSID_PCCARD,
		PCH_CHSID_NET,
		PCH_CHSID_HD,
		PCH_CHSID_SEPIA,
		PCH_CHSID_BW_OB,
		PCH_CHSID_CTERM,
		PCH_CHSID_RDS,
		PCH_CHSID_SD,
		PCH_CHSID_MS,
		PCH_CHSID_STORAGE,
		PCH_CHSID_USB,
		PCH_CHSID_DP_EGG,
		PCH_CHSID_XD_CARD,
		PCH_CHSID_MINI_SD,
		PCH_CHSID_MS_DUO,
		PCH_CHSID_DVD_ROM,
		PCH_CHSID_EZLAB,
		PCH_CHSID_TWAIN,
		PCH_CHSID_RSMMC,
		/// <summary>
		/// IMG_LOAD (0x64 = 100) and the values from 10001 upward break the contiguous run 0 to 31.
		/// </summary>
		PCH_CHSID_IMG_LOAD	= 0x64,
		PCH_CHSID_FUTURE_FILM           = 10001,
		PCH_CHSID_FUTURE_MEMORY_MEDIA    = 10002,
		PCH_CHSID_FUTURE_FIXED_MEDIA     = 10003,
		PCH_CHSID_FUTURE_NETWORK_MEDIA   = 10004,
		// Paper channels of the print channel master (part 016 ConvertInputSource), in a block of
		// their own after the media channels.
		PPC1 = 200,
		PPC2,
		PPH3,
		PPC4,
		COMPUTER,
		PP1,
		HD1,
		HD2,
		USER_PAPER,
		BWSC1,
		BWSC2,
		BWADDPPC2_7MM,
		_50MM_ADD_SLOT_1,
		_50MM_ADD_SLOT_2,
		_65MM_ADD_SLOT_1,
		_65MM_ADD_SLOT_2,
		_70MM_ADD_SLOT,
		_70MM_ADD_SLOT_2,
		NPPC1,
		NPPC2,
		NPPC4,
		NPPH3,
		NPPF5,
		NPPP1,
		NPPP2,
		NPPP3,
		NPPP4,
		TCADD38_PPC1,
	}

	public enum ePCH_PaperFitting
	{
		PCH_PAPERFIT_CUT	= 0,
		PCH_PAPERFIT_OVERALL,
		PCH_PAPERFIT_REAL,
		PCH_PAPERFIT_SHORT_EDGE,
		PCH_PAPERFIT_LONG_EDGE,
	}

	public enum eNKRSVResult
	{
		NKRSV_Result_Ok						= 0,
		NKRSV_Result_NotInitialized			= 1,
		NKRSV_Result_NowInitializing		= 2,
		NKRSV_Result_NotConnectedT15		= 3,
		NKRSV_Result_XMLFileNone			= 4,
		NKRSV_Result_XMLFileError			= 5,
		NKRSV_Result_OrderIDError			= 6,
		NKRSV_Result_MessageIDError			= 7,
		NKRSV_Result_Insufficient_buffer	= 8,
		NKRSV_Result_OtherError				= 0xFF,
		// Name the order manager (part 016) uses for this value.
		eNKRSV_SUCCESS = NKRSV_Result_Ok,
	}

	public enum eNKRSVOrderRegKind
	{
		NKRSV_OrderKind_NonReserve			= 0,
		NKRSV_OrderKind_ReserveFirst		= 1,
		NKRSV_OrderKind_ReserveSecond		= 2,
		NKRSV_OrderKind_DevOnly				= 3,
		NKRSV_OrderKind_Count				= 4,
		// Reorder kinds of Order_Register_Kind after the reserve kinds.
		API_REORDERING = 5,
		ZONE_REORDERING = 6,
	}

	public enum eNKRSVOrderStatus
	{
		NKRSV_OrderStatus_Ready				= 0,
		NKRSV_OrderStatus_WaitInsert		= 1,
		NKRSV_OrderStatus_WaitDevelop		= 2,
		NKRSV_OrderStatus_Loading			= 3,
		NKRSV_OrderStatus_Development		= 4,
		NKRSV_OrderStatus_CheckAutoScan		= 5,
		NKRSV_OrderStatus_Inserting			= 6,
		NKRSV_OrderStatus_Exhausting		= 7,
		NKRSV_OrderStatus_WaitSelect		= 8,
		NKRSV_OrderStatus_WaitDevEnd		= 9,
		NKRSV_OrderStatus_CheckManualScan	= 10,
		NKRSV_OrderStatus_Scaning			= 11,
		NKRSV_OrderStatus_Done				= 12,
		NKRSV_OrderStatus_Aborting			= 13,
		NKRSV_OrderStatus_Deleted			= 14,
		NKRSV_OrderStatus_Error				= 15,
		// Names the operation screen (part 022) uses for these values.
		WAITING_MEDIA_IN = 256,
		MEDIA_IN = 257,
		ORDER_PROCESSING = 258,
		HOLD_ON_CANCEL_IN_PROGRESS = 259,
		HOLD_ON_SAVE_DONE = 260,
		CONFIRM_CANCEL_END = 261,
		TAGREAD_DONE = 262,
		TAGREAD_RETRY = 263,
		CONFIRM_SETTING = 264,
		ORDER_CANCEL = 265,
		CONFIRM_CANCEL = 266,
		HOLD_ON_SAVE_IN_PROGRESS = 267,
		HOLD_ON_SAVED = 268,
		ORDER_START = 269,
		ORDER_PAUSE = 270,
		CHANGE_SETTING = 271,
		PreScanClean = 272,
		Pause_PreScanClean = 273,
		RequestScan = 274,
		Pause_OrderChange = 275,
		WaitContinue = 276,
		Pause_ScanClean = 277,
		ScanCheckIO_LDTableAfterPause = 278,
		Pause_ScanCheckIO_LDTable = 279,
		Pause_ScanCheckWait = 280,
		Pause_ScanEditWait = 281,
		ScanCheckIO_LDTable = 282,
		ManualScanPause = 283,
		PreProc = 284,
		Pause_PreTransferClean = 285,
		// Names the order manager (part 016) uses for these values: the screen messages of its
		// message table equal those of CtrlCommon.GetReserveStatusMessageID for the same value.
		eNKRSVOrderStatus_NoProcess = NKRSV_OrderStatus_Ready,
		eNKRSVOrderStatus_Scaning = NKRSV_OrderStatus_WaitInsert,
		eNKRSVOrderStatus_WaitPrint = NKRSV_OrderStatus_WaitDevelop,
		eNKRSVOrderStatus_Print = NKRSV_OrderStatus_Loading,
		eNKRSVOrderStatus_Edit = NKRSV_OrderStatus_Development,
		eNKRSVOrderStatus_Sepiaisation = NKRSV_OrderStatus_CheckAutoScan,
		eNKRSVOrderStatus_WaitOperation = NKRSV_OrderStatus_Inserting,
		eNKRSVOrderStatus_StopOrder = NKRSV_OrderStatus_Exhausting,
		eNKRSVOrderStatus_Finished = NKRSV_OrderStatus_WaitSelect,
		eNKRSVOrderStatus_WaitEject = NKRSV_OrderStatus_WaitDevEnd,
		eNKRSVOrderStatus_Discard = NKRSV_OrderStatus_CheckManualScan,
		eNKRSVOrderStatus_ReScan = NKRSV_OrderStatus_Scaning,
		eNKRSVOrderStatus_AccountAdj = NKRSV_OrderStatus_Done,
		NK_RSV_FILM_WAIT = NKRSV_OrderStatus_WaitInsert,
		NK_RSV_FILM_INSERTED = NKRSV_OrderStatus_Inserting,
		NK_RSV_RELEASE = NKRSV_OrderStatus_Done,
		NK_RSV_CANCEL = NKRSV_OrderStatus_Aborting,
		NK_RSV_DELETE = NKRSV_OrderStatus_Deleted,
		// Payment states of a reserve order (POS connector).
		CASH = 16,
		CANCELLED = 17,
		CREDIT_PAY = 18,
		CODE = 19,
	}

	public enum eNKRSVReason
	{
		NKRSV_Reason_None					=  0,
		NKRSV_Reason_Unit_Remove			=  1,
		NKRSV_Reason_Film_Not_135F			=  2,
		NKRSV_Reason_Size_Not_135F			=  3,
		NKRSV_Reason_Dev_Only				=  4,
		NKRSV_Reason_Psize_Large			=  5,
		NKRSV_Reason_Bad_Film_Length		=  6,
		NKRSV_Reason_Not_ResMode			=  7,
		NKRSV_Reason_Err_Occur				=  8,
		NKRSV_Reason_Scn_Not_Ready			=  9,
		NKRSV_Reason_Over_Oder_Cnt			= 10,
		NKRSV_Reason_Mode_Chg_Wait			= 11,
		NKRSV_Reason_Scn_Proc_Wait			= 12,
		NKRSV_Reason_Oprate_Stop			= 13,
		NKRSV_Reason_Koma_Stop_Judge		= 14,
		NKRSV_Reason_Inv_PrintMenuNo		= 15,
		// Names the order manager (part 016) uses for these values (same screen messages as
		// CtrlCommon.GetReserveEjectReasonMessageID).
		Normal = NKRSV_Reason_None,
		NG = NKRSV_Reason_Unit_Remove,
		DevLogicError = NKRSV_Reason_Film_Not_135F,
		RetryOver = NKRSV_Reason_Size_Not_135F,
		BeginOrder = NKRSV_Reason_Dev_Only,
		NoFilm = NKRSV_Reason_Psize_Large,
		object_stacking = NKRSV_Reason_Bad_Film_Length,
		stopScan = NKRSV_Reason_Not_ResMode,
		stacking = NKRSV_Reason_Err_Occur,
		eNKRSV_REASON_ERROR_ABORT = NKRSV_Reason_Err_Occur,
		jammedFilm = NKRSV_Reason_Scn_Not_Ready,
		AccessSaturation = NKRSV_Reason_Over_Oder_Cnt,
		DevCreateOrderError = NKRSV_Reason_Mode_Chg_Wait,
		NotEnoughAcqImage = NKRSV_Reason_Scn_Proc_Wait,
		CriticalLeader = NKRSV_Reason_Oprate_Stop,
		DHMotorAbnormality = NKRSV_Reason_Koma_Stop_Judge,
		EditError = NKRSV_Reason_Inv_PrintMenuNo,
	}

	public enum eNKRSVScanStatus
	{
		NKRSV_ScanStatus_None				= 0x00,
		NKRSV_ScanStatus_PreScaning			= 0x01,
		NKRSV_ScanStatus_Scaning			= 0x02,
		NKRSV_ScanStatus_Completed			= 0x03,
		/// <summary>
		/// Aborted is 0x100, separate from the low values 0 to 3, so it can be tested as a flag
		/// alongside them.
		/// </summary>
		NKRSV_ScanStatus_Aborted			= 0x100
	}

	public enum eNKRSVFilmPos
	{
		NKRSV_FilmPos_None					= 0,
		NKRSV_FilmPos_CD					= 1,
		NKRSV_FilmPos_BL					= 2,
		NKRSV_FilmPos_FIX1					= 3,
		NKRSV_FilmPos_FIX2					= 4,
		NKRSV_FilmPos_STB1					= 5,
		NKRSV_FilmPos_STB2					= 6,
		NKRSV_FilmPos_STB3					= 7,
		NKRSV_FilmPos_DRY					= 8,
		NKRSV_FilmPos_Count					= 9
	}

	public enum eNKRSVFilmType
	{
		NKRSV_FilmType_None					= 0,
		NKRSV_FilmType_135					= 1,
		NKRSV_FilmType_240					= 2,
		NKRSV_FilmType_110					= 3,
		NKRSV_FilmType_Leader				= 4,
		NKRSV_FilmType_Other				= 5,
		// Names the order manager (part 016) uses for these values (same screen messages as
		// CtrlCommon.GetReserveFilmTypeMessageID).
		_135APSClassic = NKRSV_FilmType_135,
		_135APSHiVision = NKRSV_FilmType_240,
		_135APSCinemaVision = NKRSV_FilmType_110,
		_RegularFilmSize = NKRSV_FilmType_Leader,
		_Media = NKRSV_FilmType_Other,
	}

	public enum eNKRSVFilmKomaType
	{
		NKRSV_FilmKomaType_None				= 0,
		NKRSV_FilmKomaType_135_12			= 1,
		NKRSV_FilmKomaType_135_18			= 2,
		NKRSV_FilmKomaType_135_24			= 3,
		NKRSV_FilmKomaType_135_36			= 4,
		NKRSV_FilmKomaType_240_15			= 5,
		NKRSV_FilmKomaType_240_25			= 6,
		NKRSV_FilmKomaType_240_40			= 7,
		NKRSV_FilmKomaType_110_12			= 8,
		NKRSV_FilmKomaType_110_24			= 9
	}

	public enum ePrintSide
	{
		ONE			= 0,	//片面
		BOTH		= 1	//両面
	}
	public enum ePCH_FrontPrint
	{
		PCH_FP_OFF			= 0,
		PCH_FP_RIGHT		= 1,
		PCH_FP_LEFT			= 2,
		PCH_FP_CENTER		= 3
	}

	public enum ePAPERSIZE
	{
		L_SIZE				= 0,
		SIX_CUT_SIZE,
		LONG_SIZE,
		MAX_SIZE,
		// Names the order manager (part 016) uses for these values.
		PAPER_STD = L_SIZE,
		PAPER_MIDIUM = SIX_CUT_SIZE,
		PAPER_LARGE = LONG_SIZE,
		NORMAL = L_SIZE,
		N1 = SIX_CUT_SIZE,
		N6 = LONG_SIZE,
	}

	public enum ePaperSupply
	{
		ROLL	= 0,
		SHEET	= 1
	}

	public enum ePaymentComplite
	{
		NON_PAY_CHANGE	= 0,
		PAY_CHANGE	= 1
	}

	public enum eOnOff
	{
		OFF	= 0,
		ON	= 1,
		NONE,
		COUNT,
		// Names other parts use for these values.
		eON = ON,
		On = ON,
		Change = ON,
		eOFF = OFF,
		NotChange = OFF,
		UNKNOWN = NONE,
		// Mark of a price sheet removed by a media-copy cancel (reset to OFF once reported).
		FORCIBLY_DELETED = COUNT + 1,
	}

	//正常確認メッセージ
	public enum eOpeScrnMessage
	{
		/// <summary>
		/// Member names carry their own numeric value. The list is sparse, for example 0x0005,
		/// 0x0006 and 0x0016 are absent, so sequential iteration hits undefined values.
		/// </summary>
		MESSAGE_0x0000	= 0x0000,	/* システム（システム状態表示）		<-	*/
		MESSAGE_0x0001	= 0x0001,	/* システム（機械状態表示）			<-	*/
		MESSAGE_0x0002	= 0x0002,	/* システム（コンソールの状態表示）	<-	*/
		MESSAGE_0x0003	= 0x0003,	/* システム（コンスームの状態表示）	<-	*/
		MESSAGE_0x0004	= 0x0004,	/* システム（自動取し込みON／OFF）	<-	*/
		
		MESSAGE_0x0007	= 0x0007,	/* システム（データ件数カウントのクリア）<-	*/
		
		MESSAGE_0x0008	= 0x0008,	/* システム（プリントの濃度と集計カウンタのクリア） <-	*/
		MESSAGE_0x0009	= 0x0009,	/* システム（補正値反映依頼通知）	<-	*/
		MESSAGE_0x000A	= 0x000A,	/* システム（ハード構成依頼）		<-	*/
		MESSAGE_0x000B	= 0x000B,	/* システム（印刷ロック状態設定通知）				*/
		MESSAGE_0x000C	= 0x000C,	/* システム（印刷ロック状態解除通知）				*/
		MESSAGE_0x000D	= 0x000D,	/* システム（テストプリント確認依頼）				*/
		MESSAGE_0x000E	= 0x000E,	/* システム（ハードウェア構成通知）	->	*/
		MESSAGE_0x000F	= 0x000F,	/* システム（エンデバーの状態表示）	<-	*/
		MESSAGE_0x0010	= 0x0010,	/* システム（反射型スキャナ故障高速ま再開操作）			*/
		MESSAGE_0x0011	= 0x0011,	/* システム（反射型スキャナ故障時高速ま取キャンセル）	*/
		MESSAGE_0x0012	= 0x0012,	/* システム（故障集計結果の取得依頼）					*/
		MESSAGE_0x0013	= 0x0013,	/* システム（故障集計結果通知）				->	*/
		MESSAGE_0x0014	= 0x0014,	/* システム（INPU←Controllerのバージョン要求）			*/
		MESSAGE_0x0015	= 0x0015,	/* システム（INPU←Controller のバージョン通知）		*/
		
		/// <summary>
		/// The text refers to 0xEF17, while the enum value is 0x0017, which suggests the enum holds
		/// only the low byte of the message ID.
		/// </summary>
		MESSAGE_0x0017	= 0x0017,	/*０ｘＥＦ１７ (Controller -> OpeScreen ) ソフトウェアバージョン情報*/
		MESSAGE_0x0020	= 0x0020,	/* システム（NHF通信状態の通知 PublisherThread->0xEF20->OpeScreenThread）	*/
		MESSAGE_0x0021	= 0x0021,	/* システム（待ち状態の通知、解除の依頼 CPublisher -> OpeScreenThread）*/
		MESSAGE_0x0022	= 0x0022,	/* システム（待ち状態の通知、解除の依頼 OpeScreenThread -> CPublisher）*/
		MESSAGE_0x0024	= 0x0024,	/* システム（ライン再編集完了連絡）			->	*/
		MESSAGE_0x0025	= 0x0025,	/* システム（ライン再編集依頼）				<-	*/

		MESSAGE_0x0030	= 0x0030,	/* スキャナプリンタ調整値通知受取り 		<-  */

		/* デバイス状態・故障系 */
		MESSAGE_0x0040	= 0x0040,	/* デバイス状態・故障系 ->  */
		
		/* ＭＩＴ系 */
		MESSAGE_0x0100	= 0x0100,	/* 注文内容表示（多重オーダー状態）			<-	*/
		MESSAGE_0x0101	= 0x0101,	/* 拡張注文情報表示（実画像）				<-	*/
		MESSAGE_0x0102	= 0x0102,	/* 注文登録通知（MITの指定による印刷依頼）	<-	*/
		MESSAGE_0x0110	= 0x0110,	/* オーダーID指定注文状態連絡（印刷、地下編集、現像除く制御状態通知 ->	*/
		MESSAGE_0x0111	= 0x0111,	/* タイムオーバー・ページオーバー警告		->	*/

		/* RSV系 */
		MESSAGE_0x0200	= 0x0200,	/* 現像注文登録（7･8 Ver ＲＳＶ利用）		<-	*/
		MESSAGE_0x0201	= 0x0201,	/* 現像注文削除（7･8 Ver ＲＳＶ利用）		<-	*/

		/* GSM系 */
		MESSAGE_0x0300	= 0x0300,	/* オートチェック要求						<-	*/

		/* 清掃系 */
		MESSAGE_0x0400	= 0x0400,	/* プリンタモーニング要求(開始)				<-	*/
		MESSAGE_0x0401	= 0x0401,	/* プリンタモーニング要求(中断)				<-	*/
		MESSAGE_0x0402	= 0x0402,	/* プリンタモーニング要求(再開)				<-	*/

		/* シンドロ系 */
		MESSAGE_0x0500	= 0x0500,	/* シンドロ判定結果通知						->	*/

		/* Ｇ面系 */
		MESSAGE_0x0600	= 0x0600,	/* G面動作要求								<-	*/

		/* 水系 */
		MESSAGE_0x0700	= 0x0700,	/* 水待機開始								<-	*/
		MESSAGE_0xFFFF	= 0xFFFF,
		/// <summary>
		/// COUNT is 65536, one past 0xFFFF, and covers the whole 16-bit ID space rather than the
		/// number of members.
		/// </summary>
		COUNT	= 65536,
		// Names the operation screen (part 022) uses for these values.
		Message_Unknown = MESSAGE_0xFFFF,
		OPESCREEN_MSGID_SCREEN_LOCK = MESSAGE_0x0002,
		OPESCREEN_MSGID_STARTSTOP_ALL_FLAG = MESSAGE_0x0003,
		OPESCREEN_MSGID_ALL_STOP_BY_USHK_UNDETECTED = MESSAGE_0x0007,
		OPESCREEN_MSGID_OPERATIONFUNC_SAVEDATA = MESSAGE_0x000D,
		OPESCREEN_MSGID_SCREEN_CLOSE_ALL = MESSAGE_0x000E,
		OPESCREEN_MSGID_ADD_ORDERITEM = MESSAGE_0x0010,
		OPESCREEN_MSGID_DELETE_ORDERITEM = MESSAGE_0x0011,
		OPESCREEN_MSGID_END_ORDERITEM = MESSAGE_0x0012,
		OPESCREEN_MSGID_CHANGESTLIST_ORDERITEM = MESSAGE_0x0013,
		OpeScreen_MSGID_DISABLE_BTNCHANGE = MESSAGE_0x0014,
		OpeScreen_MSGID_ENABLE_BTNCHANGE = MESSAGE_0x0015,
		OPESCREEN_MSGID_UPDATE_VIRTUAL_PRINT_ORDER = MESSAGE_0x0017,
		OPESCREEN_MSGID_ADD_RESULT_ORDERITEM = MESSAGE_0x0020,
		OPESCREEN_MSGID_DELETE_RESULT_ORDERITEM = MESSAGE_0x0021,
		OPESCREEN_MSGID_ORDERRETRY = MESSAGE_0x0022,
		EAPI_MSGID_DELETE_ORDERITEM = MESSAGE_0x0024,
		EAPI_MSGID_CANCEL_DELETE_ORDERITEM = MESSAGE_0x0025,
		OPESCREEN_MSGID_DAILY_COUNTER = MESSAGE_0x0030,
		OPESCREEN_MSGID_ADD_ORDERITEM_FOR_ORDERS = MESSAGE_0x0040,
		OPESCREEN_MSGID_ADD_PRINTERITEM = MESSAGE_0x0100,
		OPESCREEN_MSGID_ALIVE_CHECK_RESULT = MESSAGE_0x0101,
		OPESCREEN_MSGID_DELETE_PRINTERITEM = MESSAGE_0x0102,
		OPESCREEN_MSGID_SCANNER = MESSAGE_0x0110,
		OPESCREEN_MSGID_MODECHANGE = MESSAGE_0x0111,
		OPESCREEN_MSGID_ENDINGCHECK = MESSAGE_0x0200,
		OPESCREEN_USH_MSGID_ENDINGCHECK = MESSAGE_0x0201,
		OPESCREEN_MSGID_STARTING_CHECK_SCREEN = MESSAGE_0x0300,
		OPESCREEN_MSGID_PRICE_CHECK_SCREEN = MESSAGE_0x0400,
		OPESCREEN_MSGID_MCOPY_PRICE_CHECK_SCREEN = MESSAGE_0x0401,
		OPESCREEN_MSGID_PRICE_CHECK_SCREEN_CLS = MESSAGE_0x0402,
		OPESCREEN_MSGID_TEST_PRINT_RESULT = MESSAGE_0x0500,
		OPESCREEN_MSGID_UPDATE_FINISH_TIME = MESSAGE_0x0600,
		OPESCREEN_REFLECT_LEFT_AREA = MESSAGE_0x0700,
		OPESCREEN_MSGID_OPERATIONFUNC_END = 0x1000,
		OPESCREEN_MSGID_STARTSTOP_ALL_FLAG_START = 0x1001,
		OPESCREEN_MSGID_ALL_START_BY_USHK_DETECTED = 0x1002,
		OPESCREEN_MSGID_ORDERSTOP_LINK_TO_PRICECHEKCSCREEN = 0x1003,
		OPESCREEN_MSGID_ORDERSTOP_LINK_TO_PRICECHEKCSCREEN_CLS = 0x1004,
		OPESCREEN_MSGID_ORDERSTOP_LINK_TO_PRICECHEKCSCREEN_MAIN_ACTIVE = 0x1005,
		OPESCREEN_MSGID_ORDERSTOP_LINK_TO_PRICECHEKCSCREEN_MAIN_DEACTIVATE = 0x1006,
		OPESCREEN_MSGID_MEDIA_DESTINATION_CHANGE = 0x1007,
		SCR_MESSAGE_ONLY = MESSAGE_0x0002,
		SCR_M_ORDER_ITEM = MESSAGE_0x0010,
		SCR_M_DELETE_ORDER_ITEM = MESSAGE_0x0011,
		SC_DELETE_MESSAGE_ACCESS = MESSAGE_0x0014,
		SC_RELEASE_MESSAGE_ACCESS = MESSAGE_0x0015,
		SCR_M_ORDER_ITEM_RESULT = MESSAGE_0x0020,
		SCR_M_DELETE_ORDER_ITEM_RESULT = MESSAGE_0x0021,
		SC_DELETE_MESSAGE_RESULT_ACCESS = MESSAGE_0x0024,
		SC_RELEASE_MESSAGE_RESULT_ACCESS = MESSAGE_0x0025,
		SCR_M_PRINTER_INFO = MESSAGE_0x0100,
		SCR_M_DELETE_PRINTER_INFO = MESSAGE_0x0102,
		SCR_M_PRICE_CHECK = MESSAGE_0x0400,
		SCR_M_MC_PRICE_CHECK = MESSAGE_0x0401,
		// Names the order engine (part 016) sends to the operation screen, by the consumer's
		// dispatch (022 OperationScreen) for the event type each one carries.
		A17_ORDER_DELETE = MESSAGE_0x0011,
		A21_ENABLE_ACTIVE_ORDER = MESSAGE_0x0015,
		ACQUIRE_OPERATION_COUNTER_FOR_PRINT = MESSAGE_0x0013,
		BACKUP_QT_Request = MESSAGE_0x000D,
		BUTTON_ALL_STOP = OPESCREEN_MSGID_STARTSTOP_ALL_FLAG_START,
		CHANGE_LANGUAGE = MESSAGE_0x0002,
		CHANGE_PRINTER_CLOSEDRQ = MESSAGE_0x0002,
		CloseDown_Finish = GAMEN_POSITION_INFO,
		DELETE_ORDER = MESSAGE_0x0011,
		DISK_MANAGEMENT_ORDER_RESULT_DEL = MESSAGE_0x0021,
		END_MAINTASK_MSG = 0x1008,
		EVENT_PRINTER_SETTING = MESSAGE_0x0100,
		EVT_OPERATION_PERMISSION = MESSAGE_0x0015,
		EVT_SCRN_TESTPRINT_ETRCTRLPRNT = MESSAGE_0x0500,
		EV_ALL_STOP_CANCEL = OPESCREEN_MSGID_STARTSTOP_ALL_FLAG_START,
		EV_ORDER_STOP_CANCEL = MESSAGE_0x0015,
		GAMEN_POSITION_INFO = MESSAGE_0x0001,
		ID_ORDER_DEL = MESSAGE_0x0021,
		INFO_DELETE_FINISH = MESSAGE_0x0011,
		MANAGEORDER_DP_ORDER_NO_EXIST = MESSAGE_0x0015,
		MANAGE_CHANGED_ORDER_ITEM = MESSAGE_0x0013,
		MANAGE_CHANGE_END_CHECK_WINDOW = MESSAGE_0x0200,
		MCOPY_PRICE_SHEET_REPLY = MESSAGE_0x0401,
		MEDIA_DESTINATION_EVENT = OPESCREEN_MSGID_MEDIA_DESTINATION_CHANGE,
		MESSAGE_DISP_PROGRESS_END = MESSAGE_0x0015,
		MESSAGE_OPE_ORDER_DELETE = MESSAGE_0x0011,
		MOVE_INCOMPLETION_NUMBER_FORCE = MESSAGE_0x0012,
		MOVE_IN_LINE_NUMBER = MESSAGE_0x0010,
		MOVE_RESULT_ORDER_TAB = MESSAGE_0x0012,
		MSG_ORDER_ITEM_CHANGED = MESSAGE_0x0013,
		MSG_RECEIVING_STOP_INFORM = MESSAGE_0x0003,
		MSG_SCANNER_STATUS = MESSAGE_0x0110,
		MSSG_ID_000D_3123 = MESSAGE_0x000D,
		MSSG_ID_0011_3080 = MESSAGE_0x0011,
		MSSG_ID_0022_3110 = MESSAGE_0x0022,
		ODMSG_ALL_ACQUIRE_IMAGE = MESSAGE_0x0002,
		ODMSG_DECIDE_DATA_DELETE = MESSAGE_0x0011,
		OPEONEORDER_DISABLE_own = MESSAGE_0x0014,
		OPEONEORDER_ENABLE_own = MESSAGE_0x0015,
		OPE_ADD_PRINTER = MESSAGE_0x0100,
		OPE_DEL_PRINTER = MESSAGE_0x0102,
		OPE_EVENT_NOTICE_BUISSINESS = MESSAGE_0x0600,
		OPE_SCRN_EVENT_IN_PROCESS = MESSAGE_0x0002,
		OPE_SCRN_EVENT_OB_DELETE = MESSAGE_0x0011,
		OPE_SCRN_INQUIRY_RESULT = MESSAGE_0x0020,
		OPNSCRR__OPE_BTN_DISABLE = MESSAGE_0x0014,
		OPNSCRR__OPE_BTN_ENABLE = MESSAGE_0x0015,
		ORDER_DATA_DELETE = MESSAGE_0x0011,
		ORDER_DATA_UPDATE = MESSAGE_0x0010,
		ORDER_INTERRUPTION = MESSAGE_0x0015,
		ORDER_ITEM_EVENT = MESSAGE_0x0010,
		PRICE_SHEET_REPLY = MESSAGE_0x0400,
		PRINTER = MESSAGE_0x0100,
		PRINT_STOP = MESSAGE_0x0014,
		PRINT_STOP_END = MESSAGE_0x0015,
		PRM_NORMAL = MESSAGE_0x0015,
		PRM_WAIT_POM = MESSAGE_0x0014,
		PRN_STATUS_UPDATE = 0x1009,
		Prn_DS_1 = MESSAGE_0x0002,
		REFLECT_DISPLAY_ORDER_LIST = MESSAGE_0x0700,
		REMOVE_RESERVED_ORDER = MESSAGE_0x0011,
		REPLY_ORDER_SETTING_NOTICE = MESSAGE_0x0013,
		RRY_START_SYSTEM = OPESCREEN_MSGID_ALL_START_BY_USHK_DETECTED,
		SCANNER = MESSAGE_0x0110,
		SET_COMPLETE_COUNT = MESSAGE_0x0030,
		SET_MSGID_MANAGE_ORDER = MESSAGE_0x0002,
		STOP_ALL_BTN_DISABLE = MESSAGE_0x0003,
		STOP_ALL_BTN_ENABLE = OPESCREEN_MSGID_STARTSTOP_ALL_FLAG_START,
		TALMEVEX_NORMALITY_INFORMATION_UPDATE_HAS_CHANGED = MESSAGE_0x0010,
		TALMEVEX_OPESCRN_END_SYSTEM = OPESCREEN_MSGID_OPERATIONFUNC_END,
		TestPrintStatus = MESSAGE_0x0500,
		eMsgMediaOrderException = MESSAGE_0x0015,
		sOpeScrnMessage_REQ_ORDERITEM_CHANGE = MESSAGE_0x0013,
	};

	public enum eOnOffNone
	{
		/// <summary>
		/// OFF is -1 here, unlike eOnOff where OFF is 0, so the two on/off enums must not be cast
		/// into each other.
		/// </summary>
		OFF	= -1,
		NONE = 0,
		ON	= 1,
		COUNT,
		// Names the order manager (part 016) uses for these values.
		ON_ST = ON,
		eONOFFNONE_ON = ON,
		eONOFFNONE_NONE = NONE,
		Off = OFF,
	}

	public enum ePchListNo
	{
		PCH_LIST_CH_NO			= 0,
		PCH_LIST_CH_NAME,
		PCH_LIST_INP_MEDIA_TYPE,
		PCH_LIST_EDIT_TYPE,
		PCH_LIST_TMPLATE,
		PCH_LIST_PACKAGE,
		PCH_LIST_PRT_SIZE,
		PCH_LIST_PRT_NAME,
		PCH_LIST_WB_HABA,
		PCH_LIST_SIZE_RATE,
		PCH_LIST_ROKOU_POS,
		PCH_LIST_CVP,
		PCH_LIST_FP,
		PCH_LIST_FITTING,
		PCH_LIST_PRIORITY,
		PCH_LIST_IDX_TYPE,	/* indexは廃止、labelindexとして仕様追加 */
		PCH_LIST_IDX_SIZE,	/* indexは廃止、labelindexとして仕様追加 */
		PCH_LIST_SERVICE_NAME,
		PCH_LIST_LABEL,
		PCH_LIST_VIR_HABA,
		PCH_LIST_SCN_REZ_135,
		PCH_LIST_SCN_REZ_240,
		PCH_LIST_SCN_REZ,
		PCH_LIST_IMG_PROCESS_TYPE,
		PCH_LIST_EZORDER_PMENU,
		PCH_LIST_PRICING_SHEET,
		PCH_LIST_PRINTING_METHOD,
		PCH_LIST_TONE,
		PCH_LIST_DUPLEX_PRINTING,
		PCH_LIST_BINDING_DIR,
		PCH_LIST_BINDING_WIDTH,
		/// <summary>
		/// PCH_LIST_MAX is 31, the number of columns 0 to 30, so it sizes arrays indexed by
		/// ePchListNo.
		/// </summary>
		PCH_LIST_MAX,
		// Names the operation screen (part 022) uses for these values.
		CH = PCH_LIST_CH_NO,
		PCHName = PCH_LIST_CH_NAME,
		InMediaType = PCH_LIST_INP_MEDIA_TYPE,
		EditType = PCH_LIST_EDIT_TYPE,
		DataTemplate = PCH_LIST_TMPLATE,
		Package = PCH_LIST_PACKAGE,
		PrintSize = PCH_LIST_PRT_SIZE,
		PrintName = PCH_LIST_PRT_NAME,
		WBHaba = PCH_LIST_WB_HABA,
		SizeRate = PCH_LIST_SIZE_RATE,
		SizeRokouPos = PCH_LIST_ROKOU_POS,
		CVP = PCH_LIST_CVP,
		FrontPrint = PCH_LIST_FP,
		paperFitting = PCH_LIST_FITTING,
		Priority = PCH_LIST_PRIORITY,
		IndexType = PCH_LIST_IDX_TYPE,
		IndexSize = PCH_LIST_IDX_SIZE,
		ServiceName = PCH_LIST_SERVICE_NAME,
		Label_Index = PCH_LIST_LABEL,
		VirPaperHaba = PCH_LIST_VIR_HABA,
		ScanReso135 = PCH_LIST_SCN_REZ_135,
		ScanReso240 = PCH_LIST_SCN_REZ_240,
		ImgProcessType = PCH_LIST_IMG_PROCESS_TYPE,
		EzOrderPrintMenu = PCH_LIST_EZORDER_PMENU,
		PricingSheet = PCH_LIST_PRICING_SHEET,
		PrintingMethod = PCH_LIST_PRINTING_METHOD,
		Tone = PCH_LIST_TONE,
		DuplexPrint = PCH_LIST_DUPLEX_PRINTING,
		BindingDirection = PCH_LIST_BINDING_DIR,
		BindingWidth = PCH_LIST_BINDING_WIDTH,
		XMLSETTING_MAX = PCH_LIST_BINDING_WIDTH + 1,
		None = -1,
		eTemplatePattern = PCH_LIST_TMPLATE,
		ePchName = PCH_LIST_CH_NAME,
		ePrintSize = PCH_LIST_PRT_SIZE,
		ePrintName = PCH_LIST_PRT_NAME,
		eRokouWidth = PCH_LIST_WB_HABA,
		eSizeRate = PCH_LIST_SIZE_RATE,
		eIndexType = PCH_LIST_IDX_TYPE,
		eIndexSize = PCH_LIST_IDX_SIZE,
		eRokouPos = PCH_LIST_ROKOU_POS,
		ePricingSheet = PCH_LIST_PRICING_SHEET,
		eBindingWidth = PCH_LIST_BINDING_WIDTH,
		eDataInfoType = PCH_LIST_SCN_REZ_135,
		eDataInfoSize = PCH_LIST_SCN_REZ_240,
		eDataInfoReso = PCH_LIST_SCN_REZ,
		eVirHaba = PCH_LIST_VIR_HABA,
		PCH_NO = PCH_LIST_CH_NO,
		PCH_NAME = PCH_LIST_CH_NAME,
		INPUT_MEDIA = PCH_LIST_INP_MEDIA_TYPE,
		FORM_SETTING = PCH_LIST_TMPLATE,
		PACKAGE_NAME = PCH_LIST_PACKAGE,
		SIZE_RATE = PCH_LIST_SIZE_RATE,
		SERVICE_NAME = PCH_LIST_SERVICE_NAME,
		FRONTOUT = PCH_LIST_FP,
		PRIORITY = PCH_LIST_PRIORITY,
		INDEX_PRINT = PCH_LIST_IDX_TYPE,
		INDEX_SIZE = PCH_LIST_IDX_SIZE,
		LABEL_INDEX = PCH_LIST_LABEL,
		IMG_Process = PCH_LIST_IMG_PROCESS_TYPE,
		EZORDER = PCH_LIST_EZORDER_PMENU,
		PRICING_SHEET = PCH_LIST_PRICING_SHEET,
		PRINT_METHOD = PCH_LIST_PRINTING_METHOD,
		TONE_PRINT = PCH_LIST_TONE,
		DUPLEX_PRINT = PCH_LIST_DUPLEX_PRINTING,
		MARGING_DIRECTION = PCH_LIST_BINDING_DIR,
		MARGING_WIDTH = PCH_LIST_BINDING_WIDTH,
		ALBUM_ID = 40,
		ALBUM_MOJI = 41,
		FILE_PRINT = 42,
		SIGN_PRINT = 43,
		POUCH_PRINT = 44,
		SERVICE_PRINT = 45,
		JUDGE = 46,
		SCANPRINT = 47,
		SCANPRINT_PLUS = 48,
		PchListNo_KEYBTN = 100,
		PchListNo_OrderNo = 101,
		PchListNo_SPCID = 102,
		PchListNo_SPCStatus = 103,
		PchListNo_LGCTray = 104,
		PchListNo_JointOrderNo = 105,
		PchListNo_SenderName = 106,
		PchListNo_OriginalCode = 107,
		PchListNo_PrintID = 108,
		PchListNo_CutID = 109,
		PchListNo_PrtLaneNo = 110,
		PchListNo_OrderType = 111,
		PchListNo_ABSprcialCode = 112,
		PchListNo_Emboss = 113,
		PchListNo_TopEmboss = 114,
		PchListNo_DesignID = 115,
		PchListNo_WebMessage = 116,
		PchListNo_Message = 117,
		PchListNo_PaperType = 118,
		PchListNo_Source = 119,
		PchListNo_SPCRef = 120,
		PchListNo_OrderDeadline = 121,
		PchListNo_OrderDate = 122,
		PchListNo_OrderTime = 123,
		PchListNo_SPCOnLineDate = 124,
		PchListNo_DealerRefNo = 125,
		PchListNo_CompleteTime = 126,
		PchListNo_Canceled = 127,
		PchListNo_AnnouncePackage = 128,
		PchListNo_Unknown1 = 129,
		PchListNo_Unknown2 = 130,
	}

	// 注文受付時にコンソール表示でどういう状態を表しているか
	public enum eAutoOnOffSW
	{
		AUTO_ON,
		AUTO_OFF,
		COUNT,
		// Names the order manager (part 016) uses for these values.
		ON = AUTO_ON,
		On = AUTO_ON,
		AUTO = AUTO_ON,
		OFF = AUTO_OFF,
		Off = AUTO_OFF,
		eStop = AUTO_OFF,
	}

	// 同音背景処理
	public enum eAllPath
	{
		NONE = 0,
		ALLPASS = 1,
		PRINT = 2,
		COUNT,
		// Names the order manager (part 016) uses for these values.
		ALL_PATH = ALLPASS,
		ON = ALLPASS,
		PRICE_SHEET_PRINT_ON = ALLPASS,
		KOMA_PRINT = PRINT,
		NORMAL = NONE,
		IDLE = NONE,
		TO_JUDGE = COUNT + 1,
		HOKA_PASS = COUNT + 2,
	}

	/********************/
	/* ＭＩＴ機能：拡張 */
	/********************/
	/* 品物区分 */
	public enum eAcquireItemMedia
	{
		MEDIA		= 0,
		FILM		= 1,
		RESERVE		= 2,
		COUNT,		
		// Names other parts use for these values.
		Film = MEDIA_CD,
		Film135_240 = FILM,
		ACQUIRE_ITEM_MEDIA_FILM = FILM,
		cAIM_FILM_PRINT = FILM,
		eAcquireItemMedia_135 = FILM,
		cAIM_CARD = MEDIA,
		MEDIA_135 = MEDIA,
		// Kinds with no counterpart above.
		NONE_MEDIA = COUNT + 1,
		cAIM_OTHERS,
		MEDIA_OTHER,
		CF_OTHER,
		CD,
		NETWORK,
		PAPER,
		INDEX,
		NHF,
		VF,
		ALL,
		NO_SERVER,
		NOT_VARIETY,
		PRM_MEDIA,
		STYLUS_MEDIA,
		EZ_LAB,
		IEM_FRAME,
		ShootLessReload,
		ShootLessReload_None,
		MEDIA_CD_PAPER_THUMBNAIL,
		MEDIA_CD_PAPPER_ONLY,
		eInp,
		eDpe,
		done,
		MEDIA_KIND_NONE = NONE_MEDIA,
		MEDIA_CD = CD,
		EZMODE = EZ_LAB,
	}
	/*フィルム種類別 */
	public enum eAcquireItemFilmKind
	{
		FILM_135	= 0,
		FILM_240	= 1,
		FILM_120	= 2,
		FILM_110	= 3,
		COUNT,
		// Names other parts use for these values (Film_Format_14 is the 110 film code 14).
		FILM35 = FILM_135,
		Film_Format_135 = FILM_135,
		F240 = FILM_240,
		FILM240 = FILM_240,
		_240FILM = FILM_240,
		eAcquireItemFilmKind_1 = FILM_240,
		Film_Format_14 = FILM_110,
		// Kinds with no counterpart above.
		Film_Format_Unknown = COUNT + 1,
		Film_Format_Apsc,
		GENUINE,
		DRYMOUNT,
		REDUCTION_NEGATIVE,
		REDUCTION_POSITIVE,
		APS_CLASSIC_JD,
		APS_FINE_JD,
		APS_CINEMA_JD,
		REGULAR_JD,
	}

	/*フィルム判定区分 */
	public enum eAcquireItemJudgeMode
	{
		PJP			= 0,
		AUTO		= 1,
		PPI			= 2,
		EDIT		= 3,
		// Names the operation screen (part 022) uses for these values.
		ASAP = PJP,
		WideMargin = AUTO,
		ManyPrintsPriority = PPI,
		MinimalMarginPriority = EDIT,
		Nomal = PJP,
		Simple = AUTO,
		NoIO = PPI,
		eNONE = -1,
		ManualSenpinJudge = 10,
		OffLineJudge = 11,
		AllOrderJudge = 12,
		Frame = 13,
		ACQUIRE_JUDGE_MODE_REGIST = 14,
		// Names other parts use for these values: the piece's JudgeMode numbers 0 to 3 (part 016
		// MainControl, part 004 casts the same number).
		LOCAL_SCAN = PJP,
		LOT_BLANK = AUTO,
		LOT_WITH_DATA = PPI,
		PER_FRAME = EDIT,
		VIRTUALJUDGE = AUTO,
		AutoJudge = AUTO,
		eJUDGE_NORMAL = PJP,
		NORMAL = PJP,
		cAJ_MODE_UNDEFINED = eNONE,
		// Modes with no counterpart above.
		ANY = 20,
		MANUAL,
		VISUAL,
		LIGHT,
		AFTER,
		ALL_AFTER,
		INDEX,
		ORDER,
		BUFFER,
		NO_JUDGE,
		COLOR_FIX,
		KANSEI_COLOR_FIX,
		KANSEI_SORT_COLOR_FIX,
		FIXED_PRINT,
		FILM_SIZE,
		FILM_SIZE_USER_OPERATION,
		USER_OPERATION,
		NORMAL_250,
		THUMBNAIL,
		PANORAMA,
		FULL_SCAN,
		TG,
		DP,
		PP,
		CalledJudgeOff,
		CalledScanSW,
		CalledFullscanSW,
		cAJ_MODE_REDUCTION_DEFAULT,
	}

	//印刷区分（優先順位管理仕様通り）
	public enum eReorderPriority
	{
		/// <summary>
		/// No explicit values are given, so NormalService is 0 and NONE is 4. Inserting a member
		/// would renumber any stored priorities.
		/// </summary>
		NormalService			,	
		ExpressService			,	
		SuperExpressService		,	
		DelayedService			,	
		NONE,
		// Names the operation screen (part 022) uses for these values.
		Normal = NormalService,
		ORDER_PRI_NORMAL = NormalService,
		Interruption = ExpressService,
		High = ExpressService,
		Emergency = SuperExpressService,
		FirstArrange = DelayedService,
		NO_SETTING = 20,
		OC_PRIORITY = 21,
		PRINT_SETTING_PRIORITY = 22,
		MEDIA_OUT_PRIORITY = 23,
		SALES_SCAN_PRIORITY = 24,
		// Names other parts use for these values; part 004 maps the stored numbers 0 to 4 onto the
		// eREORDERPRI_ names in this order.
		eREORDERPRI_AVI = NormalService,
		eREORDERPRI_JPRO = ExpressService,
		eREORDERPRI_LANGUAGE = SuperExpressService,
		eREORDERPRI_DVD = DelayedService,
		eREORDERPRI_DVD2 = NONE,
		NORMAL = NormalService,
		HIGH = ExpressService,
		IMMEDIATELY = SuperExpressService,
		SLOW = DelayedService,
		LOW = DelayedService,
		REJECT = NONE,
	};

	//プライス・印刷設定
	public enum ePriceSetting
	{
		A_1		= 0,		/* プライス取得注文が残っている場合で「よい関係」 			A_1　*/
		A_2,				/* プライス取得注文が残っている場合で「よくない関係」		A_2　*/
		B_1,				/* プライス取得注文がない場合で「よい関係」 				B_1　*/
		B_2,				/* プライス取得注文がない場合で「よくない関係」　			B_2　*/
		C_1,				/* よく最終印刷枚数取得注文がある場合で「よい関係」			C_1	(使用それてません) */
		C_2,				/* 最終印刷枚数取得注文がある場合で「よくない関係」			C_2	(使用されてません) */
		REP_1,				/* 複写注文がない場合でお客様が指定したカウンター印字値が「よい関係」　	REP_1	*/
		REP_2,				/* 複写注文がない場合でお客様が指定したカウンター印字値が「よくない関係」	REP_2	*/
		// Names the operation screen (part 022) uses for these values.
		PRC_A_TYPE1 = A_1,
		PRC_A_TYPE2 = A_2,
		PRC_B_TYPE1 = B_1,
		PRC_B_TYPE2 = B_2,
		PRC_C_TYPE1 = C_1,
		PRC_C_TYPE2 = C_2,
		PRC_REPTYPE1 = REP_1,
		PRC_REPTYPE2 = REP_2,
		// Names other parts use for these values. Each set pairs its members with A_1 to REP_2 in
		// the order its callers give them ("_1"/one kinds first); the price system values 0 and 1
		// (Price1, Price2) are A_1 and A_2; CM normal data is 0 and preset normal data 4.
		TALMEVEX_PS_RETAIL = A_1,
		TALMEVEX_PS_WHOLESALE = A_2,
		TALMEVEX_PS_OVERHEAD = B_1,
		TALMEVEX_PS_PERSON_EXPENCE = B_2,
		TALMEVEX_PS_OTHER_EXPENCE11 = C_1,
		TALMEVEX_PS_OTHER_EXPENCE = C_2,
		TALMEVEX_PS_FRAN1 = REP_1,
		TALMEVEX_PS_FRAN2 = REP_2,
		eAone = A_1,
		eAother = A_2,
		eBone = B_1,
		eBother = B_2,
		econe = C_1,
		ecother = C_2,
		ecoala = REP_1,
		ecoalc = REP_2,
		FILE_4R = A_1,
		FILE_L = A_2,
		FILE_NHL = B_1,
		FILE_5L = B_2,
		JPN_PRINT_WITHOUT_PREORDER = C_1,
		JPN_PRINT = C_2,
		PRINT = REP_1,
		SIZE_PRINT = REP_2,
		PriceSettingCmNormalData = A_1,
		PriceSettingPresetNormalData = C_1,
		ePriceSetting_Zenrotix = A_1,
		ePriceSetting_KISS = A_2,
		OptionOFF = A_1,
		OptionON = A_2,
		NORMAL1 = A_1,
		// Settings with no counterpart above.
		PS_Low = REP_2 + 1,
		PS_Middle,
		PS_High,
		PS_Default,
		INPUT_MEDIA_PRICE,
		INPUT_MEDIA_PRICE_WHILE_WAIT,
		INPUT_MEDIA_PRICE_AS_NEEDED,
		PLURAL_INPUT_MEDIA_PRICE_AS_NEEDED,
		PLURAL_NOT_INPUT_MEDIA_PRICE,
		PLURAL_NOT_PRICE_PRINT,
		AlwaysNotPrint,
		AlwaysNotPrintPDF,
		PriceSettingEvent1NormalData,
		PriceSettingPresetOmvData,
		PriceSettingPresetOmvDataNoJudge,
		ePriceSetting_Partner,
		ePriceSetting_Remake,
		ePriceSetting_VirtuallyZenrotix,
		PRICE1,
		NORMAL2,
		PRICE2,
	};

	//注文種別(eOpeScreenOrderStatus登録用:MIT用状態リストを画面上に反映する為の状態保持値)
	public enum eOrderKind
	{
		NORMAL_ORDER			= 1,
		PRICESHEET_MCOPY_ORDER	= 2,
		PRICESHEET_PLURAL_ORDER	= 3,
		PRICESHEET_REPRT_ORDER	= 4,
		RESERVE_ORDER			= 5,
		LABELINDEX_PLURAL_ORDER = 6,
		// Names the operation screen (part 022) uses for these values.
		Normal = NORMAL_ORDER,
		ORDER_KIND_NORMAL = NORMAL_ORDER,
		ORDER_KIND_RSV = RESERVE_ORDER,
		PriceSheet = PRICESHEET_PLURAL_ORDER,
		FailureAreaMode = 10,
		TectusCsv = 11,
		PhotobookOrder = 12,
		PhotobookPageOrder = 13,
		LabellizeOrder = 14,
		LabellizeAdditionalOrder = 15,
		OrderCancel_HandScan = 16,
		FDFP_Add_Print = 17,
		FPPAP_Add_Print = 18,
		Photobooth_Order = 19,
		// Names the order manager (part 016) uses for these values.
		NORMAL = NORMAL_ORDER,
		CMD_REPRINT = PRICESHEET_REPRT_ORDER,
		REINSTALL_PRICE = PRICESHEET_REPRT_ORDER,
		CMD_MEDIA_COPY = PRICESHEET_MCOPY_ORDER,
		MEDIA_COPY = PRICESHEET_MCOPY_ORDER,
		MULTIMEDIA = PRICESHEET_PLURAL_ORDER,
		PLURAL_MEDIA = PRICESHEET_PLURAL_ORDER,
		LABELINDEX = LABELINDEX_PLURAL_ORDER,
		LABEL_INDEX_ONLY = LABELINDEX_PLURAL_ORDER,
	};

	//印刷区分（優先順位管理仕様通り）
	public enum eOpeScreenOrderPriority
	{
		/// <summary>
		/// MIDDLW_LOW is spelled as it stands. The order runs from HIGH (0) to LOW (4), and RESERVE
		/// (5) comes after the lowest priority.
		/// </summary>
		HIGH		= 0,
		MIDDLE_HIGH,
		MIDDLE,
		MIDDLW_LOW,
		LOW,
		RESERVE,
		COUNT,
		// Names the operation screen (part 022) uses for these values.
		Priority_Urgent = HIGH,
		Priority_High = MIDDLE_HIGH,
		Priority_Normal = MIDDLE,
		Priority_Low = MIDDLW_LOW,
		Priority_Lowest = LOW,
		NORMAL = MIDDLE,
		Standard = MIDDLE,
		OPESCREENORDER_EMERGENCY = HIGH,
		OPESCREENORDER_INTERRUPT = MIDDLE_HIGH,
		OPESCREENORDER_NORMAL = MIDDLE,
		OPESCREENORDER_FIRST = LOW,
		OrderPriorityNone = RESERVE,
		// Names the order manager (part 016) uses for these values. The screen draws the priority
		// icon from a table indexed by this value (6 rows), so every name stays within 0 to 5;
		// LOW shows the "no priority" icon.
		IMMEDIATELY = HIGH,
		URGENT = HIGH,
		HIGHEST = HIGH,
		RUSH = HIGH,
		ON = HIGH,
		HIGH_PRIORITY = HIGH,
		HIGHT1 = HIGH,
		HIGHT2 = HIGH,
		HIGHT3 = HIGH,
		EXPRESS = MIDDLE_HIGH,
		FAST = MIDDLE_HIGH,
		Normal = MIDDLE,
		PRIORITY_NORMAL = MIDDLE,
		OPNSCRN_ORDER_PRIORITY_NORMAL = MIDDLE,
		OPE_SCREEN_ORDER_PRIORITY_NORMAL = MIDDLE,
		FAD = MIDDLE,
		SLOW = MIDDLW_LOW,
		AFTER_PRIORITY = MIDDLW_LOW,
		PENDING_EXPRESS = LOW,
		PEND = LOW,
		NONE = LOW,
		HOLD = RESERVE,
		STOP = RESERVE,
	}

	public enum eOpeScreenOrderFinishTime
	{
		NONE	= 0,
		BEFOE,
		AFTER,
		COUNT,
		// Names the operation screen (part 022) uses for these values.
		Normal = BEFOE,
		Late = AFTER,
		Collapse = NONE,
		// Names the order manager (part 016) uses for these values (the screen's icon table has
		// 3 rows).
		ISFIRST = NONE,
		ALMOST = BEFOE,
		OVER = AFTER,
	}

	public enum eOpeScreenHoldOnSave
	{
		OFF		= 0,
		HOLD,
		NONE,
		// Names the operation screen (part 022) uses for these values.
		Off = OFF,
		NOT_SAVE = OFF,
		Unable = OFF,
		Hold = HOLD,
		SAVE = HOLD,
		Able = HOLD,
		Disable = NONE,
		// Names the order manager (part 016) uses for these values.
		HOS_HOLD = HOLD,
		HOLDON = HOLD,
		WITH_HOLDING = HOLD,
		WITHOUT_HOLDING = OFF,
	}

	//グループスキャン設定
	public enum eOpeScreenOrderMediaGroup
	{
		OFF	= 0,
		ON,
		COUNT,
		// Names the operation screen (part 022) uses for these values.
		None = OFF,
		LCSS = ON,
		// Names the order manager (part 016) uses for these values. The screen draws the group icon
		// from a table indexed by this value (2 rows), so every name is OFF or ON. An order without
		// media and a media order launched automatically (OutMediaLaunch 1) are NOMALLY and REMOTE,
		// the normal group (016 WholeStateMachine.37, OrderStateMachine.15); a media order not
		// launched (0) is NOT_NOMALLY and LOCAL, the group the screen's media-out dialog lists (ON).
		NONE = OFF,
		REMOTE = OFF,
		NOMALLY = OFF,
		SINGLE = OFF,
		NORMAL = OFF,
		MEDIAGROUP_NORMAL = OFF,
		mediaGroup0 = OFF,
		ID_PRINT_MEDIA_IMAGE = OFF,
		TAKINGIN_WAIT = OFF,
		ALLPASS = OFF,
		PASS = OFF,
		EXPRESS = OFF,
		HighSpeed = OFF,
		PrintWaitForRelease = OFF,
		LOCAL = ON,
		NOT_NOMALLY = ON,
		PLURAL = ON,
		MEDIAGROUP_EBW = ON,
		mediaGroup1 = ON,
		ID_PLURAL_MEDIA_IMAGE = ON,
		SORT = ON,
		// 016 WholeStateMachine.12 (38EF): the other branch makes sub-orders for plural media (ON).
		MediaGroupSame = OFF,
		MEDIA = ON,
		ImageColor = ON,
	}

	//コメント種別
	public enum eATTENTION_RESPONSE {
		NONE	= 0,
		PROC_ORDER_DELETE,
		FILE_DELETE,
		HOLD,
		COUNT,
		// Answers to the disk attentions (part 016 MainControl: first button restart, second stop,
		// otherwise cancel) and the names the loops read them under.
		eATTENTION_RESPONSE_RESTART = COUNT + 1,
		eATTENTION_RESPONSE_STOP,
		eATTENTION_RESPONSE_CANCEL,
		RETRY = eATTENTION_RESPONSE_RESTART,
		STOP = eATTENTION_RESPONSE_STOP,
		DISCARD = eATTENTION_RESPONSE_CANCEL,
		NOZI_OUTPORG_EVT_OVERWRITE = eATTENTION_RESPONSE_RESTART,
		NOZI_OUTPORG_EVT_OVERWRITE_RETRY_CREATE = eATTENTION_RESPONSE_CANCEL,
	}

	public enum eWGipc3C56_PrnStatus					// WnIPC_3C56ステータス（プリント部）
	{
		PRINTING			= 0,						// プリント中
		PRINTABLE			= 1,						// プリント可
		UNPRINTABLE			= 2,						// プリント不可
		EndMark,										// 最終値=範囲外値
		// Names the order manager (part 016) uses for these values.
		OK = PRINTABLE,
		WAIT = PRINTING,
		ERR = UNPRINTABLE,
	};
	public enum eWGipc3C56_PrcStatus					// WnIPC_3C56ステータス（処理部）
	{
		/// <summary>
		/// UNPROCESSIBLE is 2, so EndMark follows it at 3. The value 1 is not defined.
		/// </summary>
		PROCESSIBLE			= 0,						// 可能
		UNPROCESSIBLE		= 2,						// 不可能
		EndMark,										// 最終値=範囲外値
		// Names the order manager (part 016) uses for these values.
		EXIST = PROCESSIBLE,
		ERR = UNPROCESSIBLE,
	};
	public enum eWGipc3C56_FDevStatus					// WnIPC_3C56ステータス（前サブ処理部現像可能/不可能ステータス）
	{
		DEVELOPABLE			= 0,						// 可能
		UNDEVELOPABLE		= 1,						// 不可能
		/// <summary>
		/// EndMark follows WITHOUT_OPTION and becomes 100, not 2, so a range check against EndMark
		/// accepts the gap from 2 to 98.
		/// </summary>
		WITHOUT_OPTION		= 99,						// 前サブOSIIUがついて無い
		EndMark,										// 最終値=範囲外値
		// Names the order manager (part 016) uses for these values.
		NORMAL = DEVELOPABLE,
		ABNORMAL = UNDEVELOPABLE,
		NOT_SUPORT = WITHOUT_OPTION,
	};
	public enum eWG3C56_Timer							// WnIPC_3C56タイマー
	{
		/// <summary>
		/// EndMark is set explicitly to 7 rather than following on. INTERVAL is a millisecond value
		/// (10000, which is 10 s), not a state, so it is not covered by EndMark.
		/// </summary>
		WAITCOUNT			= 6,						// 待ち受けタイマー
		INTERVAL			= 10000,					// インターバル時間	（１０秒毎にWnIPC_3C51M1事象を発行）
		EndMark				= 7,
	};
	public enum eWGSeqState								// Warming Up シーケンス状態
	{
		WgFunc000  			= 0,						// Warming Up シーケンス 第１段目 1-1
		WgFunc001,										// Warming Up シーケンス 第１段目 1-2
		WgFunc002,										// Warming Up シーケンス 第２段目 2-1
		WgFunc003,										// Warming Up シーケンス 第２段目 2-2
		WgFunc004,										// Warming Up シーケンス 第３段目 3-1
		WgFunc005,										// Warming Up シーケンス 第４段目      4-1
		/// <summary>
		/// WgFuncCount is 6. The _Max members that follow are explicit 2s, all aliases of
		/// WgFunc002, so switching on them collides with that step.
		/// </summary>
		WgFuncCount,
		WgSeq01_Max = 2,								// Warming Up シーケンス 第１段目の最大番号（２であること）
		WgSeq02_Max = 2,								// Warming Up シーケンス 第２段目の最大番号（２であること）
		WgSeq03_Max = 2,								// Warming Up シーケンス 第３段目の最大番号（２であること）
		// Names the order manager (part 016) uses for the two steps of each sequence and its bound.
		INIT = WgFunc000,
		COMMU = WgFunc001,
		MAX = WgSeq01_Max,
	};

	public enum eIsHighPriorityEnabled
	{
		NONE	= 0,
		ENABLE,
		DISABLE,
		COUNT,
		// Names the operation screen (part 022) uses for these values.
		eYes = ENABLE,
		eNo = DISABLE,
		Disable = DISABLE,
		IsAlreadyPrioritized = COUNT + 1,
		// orderUpDown's condition (ProOperationFrm.4); Up/Down are disabled for an IsAlreadyPrioritized selection (proOperationFrm.2).
		is_High_Priority_Enabled = ENABLE,
		// Names the order manager (part 016) uses for these values.
		REGISTERED = IsAlreadyPrioritized,
		eON = IsAlreadyPrioritized,
		UNREGISTERED = ENABLE,
		VALID_HIGH_PRIORITY_FUNCTION = ENABLE,
		DISABLED = DISABLE,
		BUT_IT_IS_UNCLICKABLE = DISABLE,
	}

	public enum ePriceReprintFilmType
	{
		FILM_135	= 0,
		FILM_120,
		FILM_110,
		FILM_240,
		// Paper sizes of a paper-channel reprint (part 016 ConvertInputSource) and no size.
		PriceReprintFilmType_NONE,
		PriceReprintFilmType_L,
		PriceReprintFilmType_2L,
		PriceReprintFilmType_8UPPC1,
	}

	public enum eColorSpace
	{
		sRGB		= 0,
		AdobeRGB,
		COUNT,
		// Names the order manager (part 016) uses for these values.
		RGB = sRGB,
		NOMAL = sRGB,
		Raw = COUNT + 1,
		WORK_COLOR_SPACE,
	}

	public enum eNhfPlusMessage
	{
		MESSAGE_0x0000	= 0,
		MESSAGE_0x0001,
		MESSAGE_0x0002,
		MESSAGE_0x0003,
		// Messages of the NHF+ queue (parts 016, 018).
		CANCEL_COMMAND,
		F37_ENABLE,
		EVENT_REQ_FULLIMAGE,
		EVENT_WAIT_FULLIMAGE,
		EVENT_FULLIMAGE_CPL,
		// The names 018 ObserveFolder acts on for the messages the whole-state machine (016) sends: a
		// workgroup order picked (F37_ENABLE) asks the input controller for its next sub-order, an order
		// paused while its full image is made holds it, the full image made starts its intake, and an
		// order displaced from the front of imaging is cancelled.
		WGApplyNextSubOrder = F37_ENABLE,
		WGReferCardExchangeEnd = EVENT_REQ_FULLIMAGE,
		ApplyNextSubOrderBusyResponse = EVENT_FULLIMAGE_CPL,
		WGCancelOrder = CANCEL_COMMAND,
	}

	public enum SYSTEM_MODE
	{
		SYSTEM_NORMAL    = 0,
		SYSTEM_CUSTOM_RENVERIA = 1,
		// Names the operation screen (part 022) uses for these values.
		eSystem_MINI_LAB = 2,
		BACKUP = 3,
		R2 = 4,
		// Names other parts use for these values (the classic system makes the custom images).
		CLASSIC = SYSTEM_CUSTOM_RENVERIA,
		SYSMOD_LAB = eSystem_MINI_LAB,
		// Systems with no counterpart above.
		APF = 5,
		eNHF_Lite,
		EPSON,
		PROFESSIONAL,
		MIVOLIX,
		HFPLUS,
		JDS,
		DD,
		AP,
		TRAD,
		ACA002,
		eSYSTEM_EPSON = EPSON,
	}

	public enum eCmdOrderStartReason
	{
		TIMER		= 0,
		OUTIMAGE	= 1,	

		A30C		= 2,	//A30C要求出力(Type2)
		A30E		= 3,	//A30E要求出力(Type2)

		COUNT	= 4,
		// Start check with no reason (part 016).
		eNone = COUNT + 1,
	};

	public enum ePRINT_KIND
	{
		NORMAL_PRINT = 0,		//通常印刷
		TEST_PRINT,				//テスト印刷
		SETUP_PRINT,			//セットアップ
		EDIT_PRINT,
		COUNT
	}

	public enum eCommodityMaterialKind
	{
		OTHER			= 0,
		EDIT_BUSINESS	= 1,
		EDIT_ID_PHOTO	= 2,
		EDIT_MULTI		= 3,
		EDIT_POST_CARD	= 4,
		EDIT_TILING		= 5,
		PRICE_SHEET		= 6,
		INDEX			= 7,
		LABEL_INDEX		= 8,
		TEST_PRINT		= 9,
		MEDIA_CD		= 101,
		MEDIA_DVD		= 102,
		MEDA_OTHER		= 199,
		// Names the order manager (part 016) uses for these values.
		PRINT_LABEL_INDEX = LABEL_INDEX,
		PRINT_PRICING_SHEET = PRICE_SHEET,
		PRINT_PRINTING_OTHER = OTHER,
		MEDIA_MO_OR_BD_OR_DVD = MEDIA_DVD,
		MEDIA_EZISBOMB = MEDIA_CD,
		PRINT_LABEL_BREAK_SAMPLE = 10,
		PRINT_DRYLAB,
		PRINT_AUTO_FINISHED,
		PRINT_TRIMING,
		PRINT_TOW_UP,
		PRINT_UNSHARP_MASK,
		NONE = -1,
	}

	public enum eTEMPLETE_KIND
	{
		NONE			= 0,
		FRAME_PRINT,
		ALBUM_PRINT,
		PACKAGE_PRINT,
		INDEX_PRINT,
		COUNT
	}

	public enum eSrc_Host_Type
	{
		NET_ORDER		= 0,
		NET_FOLDER		= 1,
		ORDER_DISP		= 4,
	}

	public enum eSourcID
	{
		SRCID_135F_CL_NEGA			= 0,
		SRCID_135F_CL_POSI			= 1,
		SRCID_135F_BW_NEGA			= 2,
		SRCID_135F_BW_POSI			= 3,
		SRCID_240_CL_NEGA			= 4,
		SRCID_240_CL_POSI			= 5,
		SRCID_240_BW_NEGA			= 6,
		SRCID_240_BW_POSI			= 7,
		SRCID_2B_NEGA				= 8,
		SRCID_2B_POSI				= 9,
		SRCID_110_NEGA				= 10,
		SRCID_110_POSI				= 11,
		SRCID_MMC_NEGA				= 12,
		SRCID_MMC_POSI				= 13,
		SRCID_135_SEPIA				= 14,
		SRCID_240_SEPIA				= 15,
		SRCID_2B_SEPIA				= 16,
		SRCID_110_SEPIA				= 17,
		SRCID_MMC_SEPIA				= 18,
		SRCID_135_ORANGE			= 19,
		SRCID_240_ORANGE			= 20,
		SRCID_2B_ORANGE				= 21,
		SRCID_110_ORANGE			= 22,
		SRCID_MMC_ORANGE			= 23,
		SRCID_AMC_NEGA				= 24,
		SRCID_AMC_POSI				= 25,
		SRCID_AMC_SEPIA				= 26,
		SRCID_AMC_ORANGE			= 27,
		SRCID_2B_BW_NEGA			= 28,
		SRCID_2B_BW_POSI			= 29,
		SRCID_110_BW_NEGA			= 30,
		SRCID_110_BW_POSI			= 31,
		SRCID_MMC_BW_NEGA			= 32,
		SRCID_MMC_BW_POSI			= 33,
		SRCID_AMC_BW_NEGA			= 34,
		SRCID_AMC_BW_POSI			= 35,
		SRCID_135_SEPIA_POSI		= 36,
		SRCID_240_SEPIA_POSI		= 37,
		SRCID_2B_SEPIA_POSI			= 38,
		SRCID_110_SEPIA_POSI		= 39,
		SRCID_MMC_SEPIA_POSI		= 40,
		SRCID_AMC_SEPIA_POSI		= 41,
		SRCID_MFC_NEGA				= 42,
		SRCID_MFC_POSI				= 43,
		SRCID_MFC_BW_NEGA			= 44,
		SRCID_MFC_BW_POSI			= 45,
		SRCID_MFC_SEPIA				= 46,
		SRCID_MFC_SEPIA_POSI		= 47,
		SRCID_MFC_ORANGE			= 48,
		SRCID_LRF_135FNEGA			= 100,
		SRCID_FD					= 130,
		SRCID_CD_ROM				= 131,
		SRCID_CD_R					= 132,
		SRCID_CD_RW					= 133,
		SRCID_MO					= 134,
		SRCID_DVD					= 135,
		SRCID_ZIP					= 136,
		SRCID_HD					= 137,
		SRCID_PRN_PHOTO				= 138,
		SRCID_DEZICAME				= 139,
		SRCID_SMART					= 140,
		SRCID_PCCARD				= 141,
		SRCID_CTERM					= 142,
		SRCID_SDCARD				= 143,
		SRCID_MEMSTICK				= 144,
		SRCID_UDA					= 145,
		SRCID_STORAGE				= 146,
		SRCID_USB					= 147,
		SRCID_DP_EGG				= 148,
		SRCID_CAU_TYPE2				= 149,
		SRCID_NET					= 150,
		SRCID_DLS_PRINT				= 151,
		SRCID_KIDS					= 152,
		SRCID_XD_PICT				= 170,
		SRCID_MINI_SD				= 171,
		SRCID_MS_DUO				= 172,
		SRCID_DVD_ROM				= 173,
		SRCID_EZLAB					= 174,
		SRCID_TWAIN					= 175,
		SRCID_RSMMC					= 176,
		SRCID_FUTURE_FILM_MEDIA		= 10001,
		SRCID_FUTURE_MEMORY_MEDIA	= 10002,
		SRCID_FUTURE_FIXED_MEDIA	= 10003,
		SRCID_FUTURE_NETWORK_MEDIA	= 10004,
		SRCID_CDRWSYS				= 200,
		SRCID_BRAVO					= 201,
		SRCID_PAKON					= 202,
		// Input sources of paper-channel prints (part 016 ConvertInputSource), in a block of their
		// own after the media sources.
		SEL_ID_MAIN_ASSY_PPC1_PAPER = 300,
		SEL_ID_PPC1_PAPER,
		SEL_ID_2P4PPC1_PAPER,
		SEL_ID_8UPPC1_PAPER,
		SEL_ID_PPC2_PAPER,
		SEL_ID_2PPPC2_PAPER,
		SEL_ID_8UPPC2_PAPER,
		SEL_ID_MAIN_ASSY_PPC2_PAPER,
		SEL_ID_PPH3_PAPER,
		SEL_ID_2P4PPH3_PAPER,
		SEL_ID_8UPPH3_PAPER,
		SEL_ID_MAIN_ASSY_PPC3_PAPER,
		SEL_ID_PPC4_PAPER,
		SEL_ID_2P4PPC4_PAPER,
		SEL_ID_8UPPC4_PAPER,
		SEL_ID_MAIN_ASSY_PPC4_PAPER,
		SEL_ID_50MMADDPPC1_PAPER,
		SEL_ID_DFUWPPC1_6_5MM_PAPER,
		SEL_ID_BWPPC2_7MM_PAPER,
		SEL_ID_50MMADDPPC2_PAPER,
		SEL_ID_DFUWPPC2_6_5MM_PAPER,
		SEL_ID_BWPPC1_7MM_PAPER,
		SEL_ID_BWSC1_PAPER,
		SEL_ID_BWSC2_PAPER,
		SEL_ID_BWADDSC1_7MM_PAPER,
		SEL_ID_CP1_PAPER,
		SEL_ID_2PCP1_PAPER,
		SEL_ID_8UPCP1_PAPER,
		SEL_ID_COMPUTER_PAPER,
		SEL_ID_HighDp_PAPER,
		SEL_ID_HighDp2_PAPER,
		SEL_ID_PrintPPC1_PAPER,
		SEL_ID_2PPrintPPC1_PAPER,
		SEL_ID_8UPPrintPPC1_PAPER,
		SEL_ID_Printer1_PAPER,
		SEL_ID_USER_PAPER,
		SEL_ID_NPPC1_PAPER,
		SEL_ID_NPPC2_PAPER,
		SEL_ID_NPPC4_PAPER,
		SEL_ID_NPPH3_PAPER,
		SEL_ID_NPPF5_PAPER,
		SEL_ID_NPPP1_PAPER,
		SEL_ID_NPPP2_PAPER,
		SEL_ID_NPPP3_PAPER,
		SEL_ID_NPPP4_PAPER,
		SEL_ID_TCADD38PPC1_PAPER,
	}

}
