namespace ZENROTIX.Controller.ManageQueue
{
	public enum eWholeDataState
	{
		/// <summary>
		/// The members run in blocks per stage: reorder 0-2, acquire 3-8, judge 9-14, print image
		/// 15-21, print 22-27, media image 28-34, media 35-40, printer 41-44, media out 45-47.
		/// </summary>
		REORDER_NONE = 0,
		REORDER_INSIDE,                                                //再オーダ中
		REORDER_COMPLETION,                                    //再オーダ完了
		ACQUIRE_IMAGE_INSIDE,                          //画像取得中
		ACQUIRE_IMAGE_COMPLETION,           //画像取得完了
		ACQUIRE_IMAGE_INTERRUPT,               //画像取得中断中
		ACQUIRE_IMAGE_ALL_INTERRUPT,
		ACQUIRE_IMAGE_ALL_RESERVE_WAITING,                    //予約取込中()
		ACQUIRE_IMAGE_ALL_RESERVE_PROCESSING,
		JUDGE_UNACQISITION,
		JUDGE_ACQISITION,                                      //画像取得完了
		JUDGE_INSIDE,                                          //判定処理中
		JUDGE_COMPLETION,                                      //判定完了
		JUDGE_INTERRUPT,                                       //判定中断中
		JUDGE_ALL_INTERRUPT,                                           //全体中断中
		PRINT_OUTIMAGE_UNMAKE,                     //出力画像作成未作成
		PRINT_OUTIMAGE_JUDGE,                                  //出力画像作成判定完了
		PRINT_OUTIMAGE_INSIDE,                         //出力画像作成中
		PRINT_OUTIMAGE_COMPLETION,      //出力画像作成完了
		PRINT_OUTIMAGE_INTERRUPT,          //出力画像作成中断
		PRINT_OUTIMAGE_ALL_INTERRUPT,
		/// <summary>
		/// The explicit 21 equals the implicit sequence. Adding a member above it would collide
		/// with or skip a value.
		/// </summary>
		PRINT_OUTIMAGE_INCOMPLETION = 21,              //出力画像作成不完了
		PRINT_UNPRINT,                                                 //プリント未プリント 22
		PRINT_CREATE_OUTIMAGE,      //プリント出力画像作成完了
		PRINT_INSIDE,                                          //プリント中
		PRINT_COMPLETION,                                      //プリント終了
		PRINT_INTERRUPT,                                       //プリント中断中
		PRINT_ALL_INTERRUPT,                                           //全体中断中
		MEDIA_OUTIMAGE_UNMAKE,                         //メディアファイル未作成
		MEDIA_OUTIMAGE_JUDGE,                                  //メディアファイル判定完了
		MEDIA_OUTIMAGE_INSIDE,                         //メディアファイル作成中
		MEDIA_OUTIMAGE_COMPLETION,      //メディアファイル作成終了       
		MEDIA_OUTIMAGE_INTERRUPT,          // メディアファイル作成中断中
		MEDIA_OUTIMAGE_ALL_INTERRUPT,
		/// <summary>
		/// The explicit 34 also matches the sequence, so members above it must keep their count.
		/// </summary>
		MEDIA_OUTIMAGE_INCOMPLETION = 34,              //メディア不完了                  
		MEDIA_UNMAKE,                                                   //メディア未作成
		MEDIA_CREATE_OUTIMAGE,      //メディア書込み完了
		MEDIA_INSIDE,                                          //メディア書込み中
		MEDIA_COMPLETION,                                      //メディア書込み終了
		MEDIA_INTERRUPT,                                       //メディア書込み中断中
		MEDIA_ALL_INTERRUPT,                                                   //全体中断中
		PRINTER_UNCONNECTION,       //プリンタ未接続
		PRINTER_NOT_POSSIBLE_TO_USE,       //プリンタ使用不可
		PRINTER_UNUSED,                       //プリンタ未使用
		PRINTER_INSIDE,                                                //プリンタ使用中
		MEDIA_OUT_UNMAKE,                                       //メディア出力報告未送信
		MEDIA_OUT_INSIDE,                                       //メディア出力完了未完了
		MEDIA_OUT_COMPLETION,               //メディア出力完了
		/// <summary>
		/// NONE is 48. The zero default is REORDER_NONE, not NONE.
		/// </summary>
		NONE,

		// States the other parts use, added after NONE so that the stored values stay
		ACQUERED,
		ACQUERED_2,
		AFTER_IMG_ACQ,
		AFTER_MEDIAOUT,
		AFTER_PRTOUTIMG,
		ALL_STOP,
		AQUIRE_FILM_IMAGE,
		AQUIRE_FILM_MODE_COMPLETION,
		AQUIRE_FILM_MODE_PROCESSING,
		AQUIRE_FILM_MODE_PROCESS_STOP_WAITING,
		ATTENTION_ERROR,
		AUTOMODE_FINISH,
		AUTO_RESERVED,
		CALCULATION_END,
		CANCEL,
		COMPLETE,
		COMPLETION,
		CONSTANCY,
		CONSTANCY_STOP,
		Cancel,
		DATA_IN_RECONSTRUCT_COMPLETION,
		DATA_IS_COMPLETION,
		DELETE_STATE,
		DEVELOP_COMPLETION,
		END,
		END_JOB,
		END_REQ,
		FADCALL_CHECK,
		FIN_JUDGE,
		FREE_FROM_PRINT_COMP,
		FREE_FROM_SUSPEND_RES,
		HOL,
		INDEX_PRINT_PRINT_START_WAITING,
		IPC_BUSY_ERROR,
		ImageDataWriting,
		Invalid,
		JUDGE,
		JUDGE_ALL_STOP,
		JUDGE_END_OLD_PRINT_END,
		JUDGE_END_OLD_PRINT_OUT_END,
		JUDGE_INIT,
		JUDGE_PAUSE,
		JUDGE_PRM_WAIT,
		LABEL_INDEX_LABEL_PRINT,
		MEDIA,
		MEDIA_OUTPUT_COMPLETION,
		MEDIA_OUTPUT_IMAGE_RECV_NG,
		MEDIA_OUTPUT_IMAGE_RECV_OK,
		MEDIA_OUTPUT_IMAGE_REQ,
		MEDIA_OUTPUT_IMAGE_WAIT,
		MEDIA_OUT_FILE_UPDATE_PROCESS,
		MEDIA_OUT_MANAGEMENT_LOOP_PROCESSING,
		MEDIA_OUT_PROCESS,
		MEDIA_OUT_PROCESS_END,
		MEDIA_PRINTING_INTERRUPT,
		MEDIA_PRINTING_STATE,
		MEDIA_WRITE_WRITING_START_WAITING,
		NAK_CANCEL,
		NAK_END,
		NORMAL,
		PARTIAL_END,
		PARTIAL_START,
		PRICESHEET_BOX_Standby,
		PRINT_BEFORE,
		PRINT_COMPLETION_OF_OUT_MODULE,
		PRINT_COMPLETION_OF_PRINT,
		PRINT_END,
		PRINT_INIT,
		PRINT_OUTIMAGE_ERR,
		PRINT_OUTIMAGE_PAUSE,
		PRINT_OUTIMAGE_WAIT,
		PRINT_OUT_END,
		PRINT_PAUSE,
		PRINT_WAIT,
		PRM_COLLECTION_WAIT,
		PROCESSING,
		READY,
		REORDER_EXPLOSION,
		REQ_IMG_ACQ,
		RESERVE,
		RESERVED,
		RESERVE_END,
		RESULT,
		RETRY_CONDITION_0x0C,
		START,
		STATE_ACQUIRE_IMAGE_UN_MAKE,
		STATE_COMPLETE,
		STATE_JUDGe_PRICESHEET_READY,
		STOP,
		TIMOUT_DISKMNG,
		TRANSFER,
		UNIMAGE_MAKE_UNCOMPLETE,
		WAIT_56xx,
		WAIT_END,
		WAIT_MOUT,
		WDS_JUDGE_INPUT_WAIT,
		WDS_JUDGE_IN_PRE,
		WDS_MEDIA_OUT_IMAGE_INPUT_WAIT,
		WDS_NONE,
		WDS_PRINT_OIP_SLICE_LOT_START_EXEC_WAIT,
		WDS_PRINT_OUT_IMAGE_INPUT_WAIT,
		WHOLEDATA_OUTIMAGE_PRINT_END,
		WHOLEDATA_OUTIMAGE_SAVE_END,
		WINDOW_DISPLAY,
		WK_START,
		Waiting,
		_ended,
		eWDSt_UNKNOWN,
		// The order stands ready in the judge queue (as the order side reports it) and then is judged.
		STANDBY_CORR_PARAM = STATE_JUDGe_PRICESHEET_READY,
		DATA_ANALYSYS_COMPLETE = STATE_JUDGe_PRICESHEET_READY,
		// A reordered order's judge item put back (WholeStateMachine.38, state and old state alike, as a new one is registered,
		// WholeStateMachine.42) stands ready to be judged anew.
		AFTER_IMGIN = STATE_JUDGe_PRICESHEET_READY,
		STATE_JUDGE_OK = JUDGE,
		// A test print's image is not made yet (0x0F, the first stage of the print image) until the test-print
		// management asks for it.
		RETRY_CONDITION_0x0F = PRINT_OUTIMAGE_UNMAKE,
		IMAGE_MAKE_UNCOMPLETE = PRINT_OUTIMAGE_UNMAKE,
		// An order with print or index output whose first frame is judged (the order side's JUDGE_PROCESSING) waits
		// for its print images, as one re-registered after a printer change (WAIT), until the print-image loop takes it.
		JUDGE_PROCESSING = PRINT_OUTIMAGE_WAIT,
		WAIT = PRINT_OUTIMAGE_WAIT,
		// An order with print output waits in the print list to be started (PARTIAL_START) once it is taken in.
		PRINT_PAPER_PRINT_START_WAITING = PARTIAL_START,
		// A reordered order's print item put back to sending its print settings (WholeStateMachine.38) waits to be started
		// as a new one does.
		SEND_PRT_SETTING = PARTIAL_START,
		// An order with media output whose first frame is judged waits for its media images until the media-image loop takes it.
		MEDIA_TRANS_PROCESSING = MEDIA_OUTPUT_IMAGE_WAIT,
		// A media-out item queued (START, ManageOrder.cs) is the one waiting for its media output (WholeStateMachine.34).
		FIN_LABEL = START
	}
}
