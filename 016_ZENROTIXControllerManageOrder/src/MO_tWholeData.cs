namespace ZENROTIX.Controller.ManageOrder
{
	#region public enum define（Internal）

	/// <summary>画像解析処理状態</summary>
	public enum eAcquireItemState
	{
		/// <summary>画像解析未処理(計算中)</summary>
		CALCULATING = 0,
		/// <summary>画像解析処理完了</summary>
		CALCULATION_END,
		/// <summary>輪郭補正要</summary>
		CORRECTION_ISSUE,
		/// <summary>Enumの個数</summary>
		COUNT,
		/// <summary>未処理（CALCULATING と同じ）</summary>
		NONE = CALCULATING,
	}

	/// <summary>オーダー削除の結果</summary>
	public enum eDeleteResult
	{
		/// <summary>プロセス中でAbortを要求</summary>
		SEND_ABORT_REQ = 0,
		/// <summary>Abort完了</summary>
		ABORT_COMPLETION,
		/// <summary>
		/// Follows ABORT_COMPLETION as value 2 and marks the end of the defined results, so it can
		/// be used as a count or an array size.
		/// </summary>
		COUNT
	}

	/// <summary>両面プリントの状態</summary>
	public enum eDuplexPrintingSide
	{
		/// <summary>おもて面</summary>
		FRONT_SIDE = 0,
		/// <summary>うら面</summary>
		BACK_SIDE,
		/// <summary>Enumの個数</summary>
		COUNT,
		/// <summary>未定（両面プリントの面がまだ決まっていない）</summary>
		UNDEFINED = -1,
	}

	/// <summary>終了マーク状況</summary>
	public enum eEndMark
	{
		/// <summary>処理中</summary>
		PROCESSING = 0,
		/// <summary>完成</summary>
		COMPLETION,
		/// <summary>Enumの個数</summary>
		COUNT,
		/// <summary>不完成</summary>
		INCONPLETION,
		/// <summary>未完了（PROCESSING と同じ）</summary>
		NONE = PROCESSING,
		/// <summary>未完了（PROCESSING と同じ）</summary>
		NON = PROCESSING,
		/// <summary>INCONPLETION と同じ</summary>
		INCOMPLETE = INCONPLETION,
	};

	/// <summary>索引印刷の状態</summary>
	public enum eIndexState
	{
		/// <summary>索引印刷の出力画像が未作成</summary>
		INDEX_IMAGE_IS_BEING_MADE = 0,
		/// <summary>索引印刷の出力画像が作成終了</summary>
		INDEX_IMAGE_IS_COMPLETION,
		/// <summary>プリント中</summary>
		PRINTING,
		/// <summary>プリント終了</summary>
		COMPLETION,
		/// <summary>Enumの個数</summary>
		COUNT
	}

	/// <summary>画像判定状態</summary>
	public enum eJudgeItemState
	{
		/// <summary>未処理</summary>
		NONE = 0,
		/// <summary>判定完了</summary>
		JUDGE_COMPLETION = 0,
		/// <summary>出力画像作成要求</summary>
		OUTIMAGE_DEMAND,
		/// <summary>出力画像作成済み</summary>
		OUTIMAGE_RESERVED,
		/// <summary>Enumの個数</summary>
		COUNT,
		/// <summary>出力画像未作成（判定済みと同じ）</summary>
		OUTIMAGE_NOT_YET = JUDGE_COMPLETION,
	}

    /// <summary>メディア出力(順次出力)の状態</summary>
    public enum eMEDIA_OUT_ITEM_OUTPUT_TYPE
	{
		/// <summary>オーダー単位で出力</summary>
		SINGLE_ORDER = 0,
		/// <summary>複数オーダー同時に出力</summary>
		PLURAL_ORDERs,
		/// <summary>Enumの個数</summary>
		COUNT
	}

	/// <summary>メディア書込み処理状態</summary>
	public enum eMediaItemState
	{
		/// <summary>メディア処理なし</summary>
		NONE = 0,
		/// <summary>メディアに書込み中</summary>
		WRITING,
		/// <summary>メディアへの書込み終了、結果OK</summary>
		WRITE_COMPLETION_OK,
		/// <summary>メディアへの書込み終了、結果NG</summary>
		WRITE_COMPLETION_NG,
		/// <summary>Enumの個数</summary>
		COUNT
	}

	/// <summary>メディア出力画像の状態</summary>
	public enum eMediaOutImageItemState
	{
		/// <summary>出力画像が未作成</summary>
		OUTPUT_IMAGE_IS_BEING_MADE = 0,
		/// <summary>出力画像が作成終了</summary>
		OUTPUT_IMAGE_IS_COMPLETION,
		/// <summary>メディアに書込み中</summary>
		WRITING,
		/// <summary>Enumの個数</summary>
		COUNT,
		/// <summary>作成中（OUTPUT_IMAGE_IS_BEING_MADE と同じ）</summary>
		OUTPUT_IMAGE_IS_UNMAKE = OUTPUT_IMAGE_IS_BEING_MADE,
		/// <summary>作成中（OUTPUT_IMAGE_IS_BEING_MADE と同じ）</summary>
		ePROCESSING = OUTPUT_IMAGE_IS_BEING_MADE,
	}

	/// <summary>Operation Up Down SW state</summary>
	public enum eOperationUpDown
	{
		/// <summary>none</summary>
		NONE = 0,
		/// <summary>message from UP side</summary>
		OPERATED_UP = 1,
		/// <summary>message from DOWN side</summary>
		OPERATED_DOWN = 2,
		/// <summary>Enumの個数</summary>
		COUNT
	}

	/// <summary>判定OrderのOrder種類</summary>
	public enum eOrderDataJudge_OrderType
	{
		/// <summary>通常オーダー</summary>
		NORMAL = 0,
		/// <summary>リオーダー</summary>
		REORDER,
		/// <summary>Enumの個数</summary>
		COUNT
	}

	/// <summary>判定OrderのOrder種類</summary>
	public enum eOrderDataJudge_PrintType
	{
		/// <summary>通常プリント</summary>
		NORMAL_PRINT = 0,
		/// <summary>編集プリント</summary>
		EDIT_PRINT,
		/// <summary>フレームプリント</summary>
		FRAME_PRINT,
		/// <summary>アルバムプリント</summary>
		ALBUM_PRINT,
		/// <summary>パッケージプリント</summary>
		PACKAGE_PRINT,
		/// <summary>テストプリント</summary>
		TEST_PRINT,
		/// <summary>セットアッププリント</summary>
		SETUP_PRINT,
		/// <summary>その他プリント</summary>
		ETC_PRINT,
		/// <summary>Enumの個数</summary>
		COUNT
	}

	/// <summary>Order Status</summary>
	public enum eOrderState
	{
		/// <summary>status none</summary>
		NONE = 0,
		/// <summary>status accepting</summary>
		UNREGISTRATION,
		/// <summary>status processing</summary>
		PROCESSING,
		/// <summary>status completion</summary>
		COMPLETION,

		/// <summary>status acquire image</summary>
		ACQUIRE_IMAGE,
		/// <summary>status judge</summary>
		JUDGE,
		/// <summary>status print</summary>
		PRINT,
		/// <summary>status media</summary>
		MEDIA,
		/// <summary>status printer out image</summary>
		PRINT_OUTIMAGE,
		/// <summary>status media out image</summary>
		MEDIA_OUTIMAGE,
		/// <summary>status Reserve</summary>
		RESERVE,
		/// <summary>status acquire image 1L, etc. start</summary>
		ACQUIRE_IMAGE_START,
		/// <summary>status acquire image 1L, etc. normal</summary>
		ACQUIRE_IMAGE_NORMAL,
		/// <summary>status acquire image 1L, etc. completion</summary>
		ACQUIRE_IMAGE_COMPLETION,
		/// <summary>status acquire image 1L, etc. cancel</summary>
		ACQUIRE_IMAGE_CANCEL,
		/// <summary>status acquire image 1L, etc. error</summary>
		ACQUIRE_IMAGE_ERROR,
		/// <summary>status acquire image 1L, etc. image processing</summary>
		ACQUIRE_IMAGE_NORMAL_PROCESSING,
		/// <summary>status acquire image 1L, etc. wait Results of Image Analysis response</summary>
		ACQUIRE_IMAGE_NORMAL_WAIT_RESPONSE,
		/// <summary>status judge unprocessing</summary>
		JUDGE_UNPROCESSING,
		/// <summary>status judge wait response</summary>
		JUDGE_WAIT_RESPONSE,
		/// <summary>status judge edit</summary>
		JUDGE_EDIT,
		/// <summary>status judge param</summary>
		JUDGE_PARAM,
		/// <summary>status judge all interruption</summary>
		JUDGE_ALL_INTERRUPTION,
		/// <summary>status judge interruption</summary>
		JUDGE_INTERRUPTION,
		/// <summary>status print judge interruption</summary>
		JUDGE_INTERRUPTION_PRM,
		/// <summary>status immediate preparing</summary>
		JUDGE_IMMEDIATE_PREPARING,
		/// <summary>status judge delete</summary>
		JUDGE_DELETE,
		/// <summary>status judge error</summary>
		JUDGE_ERROR,
		/// <summary>status judge completion</summary>
		JUDGE_COMPLETION,
		/// <summary>status judge edit piece calculating</summary>
		JUDGE_EDIT_CALCULATING,
		/// <summary>status judge edit next piece waiting</summary>
		JUDGE_EDIT_NEXT_PIECE_WAITING,
		/// <summary>status judge correction calculating</summary>
		JUDGE_PARAM_CALCULATING,
		/// <summary>status judge correction piece end waiting</summary>
		JUDGE_PARAM_PIECE_END_WAITING,
		/// <summary>status judge correction order end waiting</summary>
		JUDGE_PARAM_ORDER_END_WAITING,
		/// <summary>status judge correction next piece waiting</summary>
		JUDGE_PARAM_NEXT_PIECE_WAITING,

		/// <summary>status print outimage unmake</summary>
		PRINT_OUTIMAGE_UNMAKE,
		/// <summary>status print outimage request</summary>
		PRINT_OUTIMAGE_REQUEST,
		/// <summary>status print outimage making</summary>
		PRINT_OUTIMAGE_MAKING,
		/// <summary>status print outimage index making</summary>
		PRINT_OUTIMAGE_INDEX_MAKING,
		/// <summary>status print outimage completion</summary>
		PRINT_OUTIMAGE_COMPLETION,
		/// <summary>status print outimage error</summary>
		PRINT_OUTIMAGE_ERROR,

		/// <summary>status print unprint</summary>
		PRINT_UNPRINT,
		/// <summary>status print printing</summary>
		PRINT_PRINTING,
		/// <summary>status print printing print</summary>
		PRINT_PRINTING_PRINT,
		/// <summary>status print printing wait job response</summary>
		PRINT_PRINTING_WAIT_JOB_RESPONSE,
		/// <summary>status print interruption</summary>
		PRINT_INTERRUPTION,
		/// <summary>status print wait labelindex</summary>
		PRINT_WAIT_LABELINDEX,
		/// <summary>status print wait price sheet</summary>
		PRINT_WAIT_PRICESHEET,
		/// <summary>status print completion</summary>
		PRINT_COMPLETION,
		/// <summary>status print all interruption</summary>
		PRINT_ALL_INTERRUPTION,
		/// <summary>status print error</summary>
		PRINT_ERROR,

		/// <summary>status mediaoutimage unmake</summary>
		MEDIA_OUTIMAGE_UNMAKE,
		/// <summary>status mediaoutimage making</summary>
		MEDIA_OUTIMAGE_MAKING,
		/// <summary>status mediaoutimage completion</summary>
		MEDIA_OUTIMAGE_COMPLETION,
		/// <summary>status waiting frame sort xml</summary>
		MEDIA_OUTIMAGE_WAITING_FRAME_SORT_XML,
		/// <summary>status waiting label index coordinate xml</summary>
		MEDIA_OUTIMAGE_WAITING_LABEL_INDEX,
		/// <summary>status mediaoutimage error</summary>
		MEDIA_OUTIMAGE_ERROR,

		/// <summary>status media unwriting</summary>
		MEDIA_UNWRITING,
		/// <summary>status media writing</summary>
		MEDIA_WRITING,
		/// <summary>status media writing write</summary>
		MEDIA_WRINTING_WRITE,
		/// <summary>status media writing wait job response</summary>
		MEDIA_WRITING_WAIT_JOB_RESPONSE,
		/// <summary>status media completion</summary>
		MEDIA_COMPLETION,
		/// <summary>status media error</summary>
		MEDIA_ERROR,
		/// <summary>status media delete</summary>
		MEDIA_DELETE,

		/// <summary>status reserve processing</summary>
		RESERVE_PROCESSING,
		/// <summary>
		/// Follows RESERVE_PROCESSING with the next value. Inserting a member anywhere above shifts
		/// this value and every later one, so any stored or transmitted state numbers would no
		/// longer match.
		/// </summary>
		WAIT_PRICESHEET_MES,
		/// <summary>status completion comoletion</summary>
		COMPLETION_COMPLETION,
		/// <summary>status completion incomoletion</summary>
		COMPLETION_INCOMPLETION,
		/// <summary>Enumの個数</summary>
		COUNT
	}

    /// <summary>
    /// Values start at 80 rather than 0, so a price sheet state never equals a low-numbered member
    /// of another state enum. The numbering runs in parallel with eTestPrintStateLevel4, which also
    /// covers 80 to 85. This enum has no COUNT member, so the values cannot be used to size an
    /// array.
    /// </summary>
    public enum ePriceSheetState
    {
        /// <summary>なし</summary>
        PRICESHEET_STATE_NONE = 80,   // 80
        /// <summary>処理中</summary>
        PRICESHEET_STATE_PROCESSING,    // 81
        /// <summary>処理終了（NHF通知
        /// プリント情報チェック）</summary>
        PRICESHEET_STATE_CREATED,    // 82
        /// <summary>処理終了（NHF通知待ち）</summary>
        PRICESHEET_STATE_NHF_WATING,    // 83
        /// <summary>プリント終了</summary>
        PRICESHEET_STATE_PRINT_END,    // 84
        /// <summary>PriceSheet完了</summary>
        PRICESHEET_STATE_END,    // 85
    }
    /// <summary>価格表状態</summary>
    public enum ePriceState
    {
        /// <summary>価格表イメージが未作成</summary>
        PRICE_IMAGE_IS_UnMake = 0,
        /// <summary>価格表イメージが未作成</summary>
        PRICE_IMAGE_IS_BEING_MADE = 1,
        /// <summary>価格表イメージが作成終了</summary>
        PRICE_IMAGE_IS_COMPLETION,
        /// <summary>プリント中</summary>
        PRINTING,
        /// <summary>プリント完了</summary>
        COMPLETION,
        /// <summary>プリント終了</summary>
        PRINT_FINISH,
        /// <summary>表示キャンセル</summary>
        DISP_CANCEL,
        /// <summary>ステータスなし</summary>
        NONE,
        /// <summary>価格表イメージエラー</summary>
        PRICE_IMAGE_IS_ERROR,
        /// <summary>ステータス数</summary>
        COUNT,
		/// <summary>PRICE_IMAGE_IS_UnMake と同じ</summary>
		BEFORE_MAKE = PRICE_IMAGE_IS_UnMake,
		/// <summary>作成要求済み (EVENT_38EF が要求後に PRICE_IMAGE_IS_UnMake に置く) の画像</summary>
		PRICE_IMAGE_IS_CREATING = PRICE_IMAGE_IS_UnMake,
    }

    /// <summary>プリント状態</summary>
    public enum ePrintItemState
	{
		/// <summary>コルレク作成中</summary>
		COPYING = 0,
		/// <summary>プリント終了、結果NG</summary>
		PRINT_COMPLETION_NG,
		/// <summary>プリント中</summary>
		PRINTING,
		/// <summary>プリント終了、結果OK</summary>
		PRINT_COMPLETION_OK,
		/// <summary>Enumの個数</summary>
		COUNT
	}

	/// <summary>プリンタ出力画像の状態</summary>
	public enum ePrintOutImageItemState
	{
		/// <summary>出力画像が未作成</summary>
		OUTPUT_IMAGE_IS_BEING_MADE = 0,
		/// <summary>出力画像が作成終了</summary>
		OUTPUT_IMAGE_IS_COMPLETION,
		/// <summary>プリント中</summary>
		PRINTING,
		/// <summary>Enumの個数</summary>
		COUNT,
		/// <summary>OUTPUT_IMAGE_IS_COMPLETION と同じ</summary>
		OUTPUT_COMPLETE = OUTPUT_IMAGE_IS_COMPLETION,
		/// <summary>OUTPUT_IMAGE_IS_BEING_MADE と同じ</summary>
		OUTPUT_IMAGE_IN_PROCESS = OUTPUT_IMAGE_IS_BEING_MADE,
	}

	/// <summary>プリントサイズ</summary>
	public enum ePrintSize
	{
		/// <summary>Size C</summary>
		C_SIZE = 0,
		/// <summary>Size P</summary>
		P_SIZE,
		/// <summary>Size H</summary>
		H_SIZE,
		/// <summary>Enumの個数</summary>
		COUNT
	}

	/// <summary>プリントタイプ</summary>
	public enum ePrintStyle
	{
		/// <summary>通常プリント</summary>
		NORMAL_PRINT = 0,
		/// <summary>索引プリント</summary>
		INDEX_PRINT,
		/// <summary>LABELINDEXプリント</summary>
		LABELINDEX_PRINT,
		/// <summary>PRICESHEETプリント</summary>
		PRICESHEET_PRINT,
		/// <summary>TESTプリント</summary>
		TESTPRINT,
		/// <summary>Enumの個数</summary>
		COUNT
	}

	/// <summary>プリントタイプ</summary>
	public enum ePrintType
	{
		/// <summary>プリントしない</summary>
		OTHER = 0,
		/// <summary>通常</summary>
		NORMAL_PRINT,
		/// <summary>シングルメディア</summary>
		SINGLE_MEDIA,
		/// <summary>シングルメディア+プリント</summary>
		PRINT_SINGLE_MEDIA,
		/// <summary>複数メディア</summary>
		PLURAL_MEDIA,
		/// <summary>複数メディア+プリント</summary>
		PRINT_PLURAL_MEDIA,
		/// <summary>メディアコピー</summary>
		MEDIA_COPY,
		/// <summary>シングルLABELINDEX</summary>
		SINGLE_LABELINDEX,
		/// <summary>シングルLABELINDEX+プリント</summary>
		PRINT_SINGLE_LABELINDEX,
		/// <summary>複数LABELINDEX</summary>
		PLURAL_LABELINDEX,
		/// <summary>複数LABELINDEX+プリント</summary>
		PRINT_PLURAL_LABELINDEX,
        /// <summary>プリント(再プリント)</summary>
        PRINT_RE_PRICEPRINT,
		/// <summary>OTHER と同じ</summary>
		NONE = OTHER,
	}

	/// <summary>リターン値</summary>
	public enum eReturnValue
	{
		/// <summary>None</summary>
		NONE = -1,
		/// <summary>正常終了</summary>
		SUCCESS,
		/// <summary>異常発生</summary>
		FAILURE,
		/// <summary>Enumの個数</summary>
		COUNT
	}

	/// <summary>テストプリント状態</summary>
	public enum eTestPrintStateLevel4
	{
		/// <summary>なし</summary>
		TESTPRINT_STATE_NONE = 80,   // 80
		/// <summary>処理中</summary>
		TESTPRINT_STATE_PROCESSING,    // 81
		/// <summary>処理終了（NHF通知
		/// プリント情報チェック）</summary>
		TESTPRINT_STATE_CREATED,    // 82
		/// <summary>処理終了（NHF通知待ち）</summary>
		TESTPRINT_STATE_NHF_WATING,    // 83
		/// <summary>プリント終了</summary>
		TESTPRINT_STATE_PRINT_END,    // 84
		/// <summary>テストプリント完了</summary>
		TESTPRINT_STATE_END,    // 85
	}

	/// <summary>
	/// タイマ番号
	/// </summary>
	public enum eTimerNumber
	{
        /// <summary>タイムアウト：APCMからタイムアウト応答 </summary>
        Timer_TIMEOUT_APCM_TIMEOUT_RESPONSE = 0,
        /// <summary>メディア用出力オーダーのタイムアウト</summary>
        Timer_TIMEOUT_MEDIA_OUTIMAGE_ORDER,
        /// <summary>判定オーダーのタイムアウト</summary>
        Timer_TIMEOUT_JUDGE_ORDER,
        /// <summary>プリント用出力オーダーのタイムアウト</summary>
        Timer_TIMEOUT_PRINT_OUTIMAGE_ORDER,
        /// <summary>プリントのタイムアウト</summary>
        Timer_TIMEOUT_PRINT_ORDER,
        /// <summary>メディアマネージャのタイムアウト</summary>
        Timer_TIMEOUT_MEDIA_MANAGE,
        /// <summary>Check Hard Keyタイマ</summary>
        Timer_TIMEOUT_MEDIA_CHECK_HARDKEY,
        /// <summary>コントローラ終了指示のタイムアウト</summary>
        Timer_TIMEOUT_END_CONTROLLER,
        /// <summary>画像解析オーダーのタイムアウト</summary>
        Timer_TIMEOUT_ACQUIRE_IMAGE_ORDER,
        /// <summary>テストプリントオーダーのタイムアウト</summary>
        Timer_TIMEOUT_TESTPRINT_ORDER,
        /// <summary>価格表プリントオーダーのタイムアウト</summary>
        Timer_TIMEOUT_PRICESHEET_ORDER,
        /// <summary>画像解析リクエストIPC電文によるIPCエラータイムアウト</summary>
        Timer_TIMEOUT_IPC_3804H,
        /// <summary>プリント時間監視(0519)</summary>
        Timer_EVENT_PRINT_WATCH,
        /// <summary>リオーダー処理用</summary>
        Timer_EVENT_RESULT_REORDER_PROC,
        /// <summary>IPCエラータイムアウト(3C54H)</summary>
        Timer_TIMEOUT_IPC_3C54H,
        /// <summary>IPCエラータイムアウト(2352H)</summary>
        Timer_TIMEOUT_IPC_2352H,
        /// <summary>WGPOS送信(3C56H)タイマ</summary>
        Timer_TIMER_WGPOS_SEND_3C56H_CHECK,
        /// <summary>Pause All Request(2029H)送信タイマ</summary>
        Timer_TIMER_PAUSE_ALL_REQ_TIMEOUT,
        /// <summary>完成予定時刻更新誇張タイマ</summary>
        Timer_TIMEOUT_FINISHTIME_UPDATE,
        /// <summary>価格表表示判定用</summary>
        Timer_IS_DISP_PRICE_SHEET_SCREEN,

        /// <summary>
        /// Members without a summary still take the next sequential value. Their position therefore
        /// decides their timer number, and adding or removing an entry above renumbers them.
        /// </summary>
        Timer_RECEIVE_C304,
        /// <summary>
        /// The 10-second and 60-second variants are separate timer numbers, so each one can run and
        /// expire on its own.
        /// </summary>
        Timer_TIMEOUT_HD_MANAGEMENT_10SECOND,
        Timer_TIMEOUT_HD_MANAGEMENT_60SECOND,

        /// <summary>
        /// New timers must be added before COUNT. Since COUNT equals the number of timers, placing
        /// an entry after it would leave that timer outside any table sized by COUNT.
        /// </summary>
        Timer_WAIT_PRINT_DISTRIBUT,
        Timer_EVENT_DELETE_STATUS_FILE,   // ST903

        /// <summary>Timerの個数</summary>
        COUNT
	}

	#endregion
}
