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
		OTHER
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
		MAX_SIZE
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
		COUNT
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
		COUNT
	}

	//注文、検索共用かメッセージID0xEF95注文結果の注文状態の情報です。
	public enum eOpeScreenOrderResultDispMode
	{
		RESULT	= 0,
		SEARCH,
		COUNT,
	}

	//印刷ロック状態
	public enum eIsPrintLockEnabled
	{
		NONE = 0,
		ENABLE,
		DISABLE,
		COUNT,
	}

	//プライス・シート状態
	public enum eIsPriceSheetEnabled
	{
		NONE	= 0,
		ENABLE,
		DISABLE,
		COUNT,
	}

	//インデックス印刷状態
	public enum eIsIndexPrintEnabled
	{
		NONE	= 0,
		ENABLE,
		DISABLE,
		COUNT,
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

		COUNT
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
		POWER_OFF			= 255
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
	}

	public enum ePCH_EditType
	{
		PCH_EDITTYPE_NONE		= 0,
		PCH_EDITTYPE_POST_CARD,
		PCH_EDITTYPE_BUSINESS,
		PCH_EDITTYPE_ID_PHOTO,
		PCH_EDITTYPE_MULTI,
		PCH_EDITTYPE_TILING,
	}

	public enum ePCH_BindingDirection
	{
		PCH_BINDING_LANDSCAPE	= 0,
		PCH_BINDING_PORTRATE	= 1,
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
		NKRSV_Result_OtherError				= 0xFF
	}

	public enum eNKRSVOrderRegKind
	{
		NKRSV_OrderKind_NonReserve			= 0,
		NKRSV_OrderKind_ReserveFirst		= 1,
		NKRSV_OrderKind_ReserveSecond		= 2,
		NKRSV_OrderKind_DevOnly				= 3,
		NKRSV_OrderKind_Count				= 4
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
		NKRSV_OrderStatus_Error				= 15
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
		NKRSV_Reason_Inv_PrintMenuNo		= 15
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
		NKRSV_FilmType_Other				= 5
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
		MAX_SIZE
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
		COUNT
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
		COUNT	= 65536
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
		COUNT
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
		PCH_LIST_MAX
	}

	// 注文受付時にコンソール表示でどういう状態を表しているか
	public enum eAutoOnOffSW
	{
		AUTO_ON,
		AUTO_OFF,
		COUNT,
	}

	// 同音背景処理
	public enum eAllPath
	{
		NONE = 0,
		ALLPASS = 1,
		PRINT = 2,
		COUNT,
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
		COUNT		
	}
	/*フィルム種類別 */
	public enum eAcquireItemFilmKind
	{
		FILM_135	= 0,
		FILM_240	= 1,
		FILM_120	= 2,
		FILM_110	= 3,
		COUNT
	}

	/*フィルム判定区分 */
	public enum eAcquireItemJudgeMode
	{
		PJP			= 0,
		AUTO		= 1,
		PPI			= 2,
		EDIT		= 3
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
		NONE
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
	}

	public enum eOpeScreenOrderFinishTime
	{
		NONE	= 0,
		BEFOE,
		AFTER,
		COUNT,
	}

	public enum eOpeScreenHoldOnSave
	{
		OFF		= 0,
		HOLD,
		NONE,
	}

	//グループスキャン設定
	public enum eOpeScreenOrderMediaGroup
	{
		OFF	= 0,
		ON,
		COUNT,
	}

	//コメント種別
	public enum eATTENTION_RESPONSE {
		NONE	= 0,
		PROC_ORDER_DELETE,
		FILE_DELETE,
		HOLD,
		COUNT,
	}

	public enum eWGipc3C56_PrnStatus					// WnIPC_3C56ステータス（プリント部）
	{
		PRINTING			= 0,						// プリント中
		PRINTABLE			= 1,						// プリント可
		UNPRINTABLE			= 2,						// プリント不可
		EndMark,										// 最終値=範囲外値
	};
	public enum eWGipc3C56_PrcStatus					// WnIPC_3C56ステータス（処理部）
	{
		/// <summary>
		/// UNPROCESSIBLE is 2, so EndMark follows it at 3. The value 1 is not defined.
		/// </summary>
		PROCESSIBLE			= 0,						// 可能
		UNPROCESSIBLE		= 2,						// 不可能
		EndMark,										// 最終値=範囲外値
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
	};

	public enum eIsHighPriorityEnabled
	{
		NONE	= 0,
		ENABLE,
		DISABLE,
		COUNT,
	}

	public enum ePriceReprintFilmType
	{
		FILM_135	= 0,
		FILM_120,
		FILM_110,
		FILM_240
	}

	public enum eColorSpace
	{
		sRGB		= 0,
		AdobeRGB,
		COUNT
	}

	public enum eNhfPlusMessage
	{
		MESSAGE_0x0000	= 0,
		MESSAGE_0x0001,
		MESSAGE_0x0002,
		MESSAGE_0x0003
	}

	public enum SYSTEM_MODE
	{
		SYSTEM_NORMAL    = 0,
		SYSTEM_CUSTOM_RENVERIA = 1 
	}

	public enum eCmdOrderStartReason
	{
		TIMER		= 0,
		OUTIMAGE	= 1,	

		A30C		= 2,	//A30C要求出力(Type2)
		A30E		= 3,	//A30E要求出力(Type2)

		COUNT	= 4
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
	}

}
