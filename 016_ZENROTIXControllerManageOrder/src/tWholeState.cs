using System.Xml.Serialization;

namespace ZENROTIX.Controller.ManageOrder 
{
	/// <summary>
	/// 全体状態管理テーブル（１次）
	/// </summary>
	public enum eWholeState
	{
		/// <summary>NONE</summary>
		NONE,

		/// <summary>起動</summary>
		BOOT,

		/// <summary>起動エラー</summary>
		BOOT_ERR,

		/// <summary>動作準備完了</summary>
		RUN,

		/// <summary>終了</summary>
		CLOSE,

		/// <summary>BOOT_WAIT_MODULE_RESPONSE</summary>
		BOOT_WAIT_MODULE_RESPONSE,

		/// <summary>BOOT_WAIT_STARTING_CHECK_RESPONSE</summary>
		BOOT_WAIT_STARTING_CHECK_RESPONSE,

		/// <summary>フィルムスキャン処理中</summary>
		FILM_SCAN,

		/// <summary>JUDGE 判定処理中</summary>
		JUDGE,

		/// <summary>PRINT 印刷処理中</summary>
		PRINT,

		/// <summary>媒体出力中</summary>
		MEDIA,

		/// <summary>プリンタ制御中</summary>
		PRINTER,

		/// <summary>終了確認</summary>
		CLOSE_CONFIRMATION,

		/// <summary>入力装置管理中</summary>
		INP_C_MANAGEMENT,

		/// <summary>構成管理中</summary>
		CONFIG_MANAGEMENT,

		/// <summary>画像取得管理中</summary>
		ACQUIRE_IMAGE_MANAGEMENT,

		/// <summary>PRINT_OUTIMAGE 出力イメージ作成管理中</summary>
		PRINT_OUTIMAGE,

		/// <summary>MEDIA_OUTIMAGE 出力イメージ作成管理中</summary>
		MEDIA_OUTIMAGE,

		/// <summary>ZENROTIX_HELPER_MANAGEMENT ﾍﾙﾊﾟｰｱﾌﾟﾘ管理中</summary>
		ZENROTIX_HELPER_MANAGEMENT,

		/// <summary>MEDIA_OUT_MANAGEMENT</summary>
		MEDIA_OUT_MANAGEMENT,

		/// <summary>REORDER_MANAGEMENT 管理中</summary>
		REORDER_MANAGEMENT,

		// 2015.11.19 追加
		/// <summary>TESTPRINT_MANAGEMENT 処理中</summary>
		TESTPRINT_MANAGEMENT,

		/// <summary>PRICESHEET_MANAGEMENT 処理中</summary>
		PRICESHEET_MANAGEMENT,

		/// <summary>WGPOS_MANAGEMENT 処理中</summary>
		WGPOS_MANAGEMENT,

		/// <summary>LABEL_INDEX_MANAGEMENT 処理中</summary>
        LABEL_INDEX_MANAGEMENT,//ここまで追加

		/// <summary>SS03応答処理中</summary>
		ACQUIRE_IMAGE_MANAGEMENT_CMD_RESPONSE,

		/// <summary>JUDGE/LOOP</summary>
		JUDGE_LOOP,

		/// <summary>JUDGE/LOOP-STOP</summary>
		JUDGE_LOOP_STOP,

		/// <summary>JUDGE/LOOP-JUDGE</summary>
		JUDGE_LOOP_JUDGE,

		/// <summary>JUDGE/LOOP-PAUSE</summary>
		JUDGE_LOOP_PAUSE,		//2015.06.09 追加

		/// <summary>PRINT_OUTIMAGE/LOOP</summary>
		PRINT_OUTIMAGE_LOOP,

		/// <summary>PRINT_OUTIMAGE/LOOP-STOP</summary>
		PRINT_OUTIMAGE_LOOP_STOP,	

		/// <summary>PRINT_OUTIMAGE/LOOP-START</summary>
		PRINT_OUTIMAGE_LOOP_START,

		/// <summary>PRINT_OUTIMAGE/LOOP-PAUSE</summary>
		PRINT_OUTIMAGE_LOOP_PAUSE,

		/// <summary>PRINT_OUTIMAGE/LOOP-CHANGE_PRINTER</summary>
		PRINT_OUTIMAGE_LOOP_CHANGE_PRINTER,

		/// <summary>PRINT/LOOP</summary>
		PRINT_LOOP,

		/// <summary>PRINT_LOOP_STOP</summary>
		PRINT_LOOP_STOP,			//2015.06.09 追加

		/// <summary>PRINT_LOOP_START</summary>
		PRINT_LOOP_START,

		/// <summary>PRINT_LOOP_CHANGE_PRINTER</summary>
		PRINT_LOOP_CHANGE_PRINTER,

		/// <summary>MEDIA_OUTIMAGE/LOOP</summary>
		MEDIA_OUTIMAGE_LOOP,

		/// <summary>MEDIA_OUTIMAGE/LOOP-STOP</summary>
		MEDIA_OUTIMAGE_LOOP_STOP,

		/// <summary>MEDIA_OUTIMAGE/LOOP-START</summary>
		MEDIA_OUTIMAGE_LOOP_START,

		/// <summary>MEDIA_OUTIMAGE/LOOP-PAUSE</summary>
		MEDIA_OUTIMAGE_LOOP_PAUSE,

		/// <summary>PRINTER_DSP_INFO</summary>
		PRINTER_DSP_INFO,

		/// <summary>Ins_C応答処理中</summary>
		INP_C_MANAGEMENT_CMD_RESPONSE,

		//------------- 2011.09.12 VUPｶｲｾﾞﾝ ここから ------------->>>>
		/// <summary>未起動</summary>
		CONFIG_MANAGEMENT_UNSTART,

		/// <summary>起動時応答待ち</summary>
		CONFIG_MANAGEMENT_STARTING_RESPONSE,

		/// <summary>起動中</summary>
		CONFIG_MANAGEMENT_STARTING,

		/// <summary>機器接続要求送信中</summary>
		CONFIG_MANAGEMENT_STARTING_IDLE,

		/// <summary>機器接続要求送信中応答待ち中</summary>
		CONFIG_MANAGEMENT_STARTING_WAIT_APCM_RESPONSE,

		/// <summary>機器接続要求送信中応答待ちTimeout中(１回目)</summary>
		CONFIG_MANAGEMENT_STARTING_WAIT_APCM_RESPONSE_WAIT_TIMEOUT1,

		/// <summary>機器接続要求送信中応答待ちTimeout中(２回目)</summary>
		CONFIG_MANAGEMENT_STARTING_WAIT_APCM_RESPONSE_WAIT_TIMEOUT2,
		//<<<<------------- 2011.09.12 VUPｶｲｾﾞﾝ ここまで -------------

		/// <summary>終了確認待ち</summary>
		CLOSE_CONFIRMATION_WAIT,

		/// <summary>終了確認ダイアログ表示中</summary>
		CLOSE_CONFIRMATION_DIALOG,

		/// <summary>全工程停止処理中</summary>
		CLOSE_CONFIRMATION_ALL_STOP_PROCESSING,

		/// <summary>注文処理中・バックエンド処理中</summary>
		CLOSE_CONFIRMATION_ORDER_PROCESS_BACKEND_PROCESSING,

		/// <summary>C304_STOP応答待ち</summary>
		CLOSE_CONFIRMATION_WAIT_C304_STOP_1,

		/// <summary>C304_STOP応答渡し終了待ち</summary>
		CLOSE_CONFIRMATION_WAIT_C304_STOP_2,

		/// <summary>C304_START応答待ち</summary>
		CLOSE_CONFIRMATION_WAIT_C304_START,

		/// <summary>Service_C3応答処理中</summary>
		ZENROTIX_HELPER_MANAGEMENT_CMD_RESPONSE,

		//------------- 2012.02.28 ﾒﾃﾞｨｱｱｳﾄﾌﾟｯﾄ(ｸﾗｳﾄﾞ連携) ここから ------------->>>>
		/// <summary>媒体処理(媒体出力)に戻って実行を繰り返す</summary>
		MEDIA_OUT_MANAGEMENT_LOOP,

		/// <summary>処理終了</summary>
		MEDIA_OUT_MANAGEMENT_LOOP_STOP,

		/// <summary>ｱｳﾄﾌﾟｯﾄｵｰﾀﾞｰを処理中</summary>
		MEDIA_OUT_MANAGEMENT_PROCESSING,

		/// <summary>ｱｳﾄﾌﾟｯﾄｵｰﾀﾞｰ書き出し中</summary>
		MEDIA_OUT_MANAGEMENT_PROCESSING_WRITING,

		/// <summary>ｱｳﾄﾌﾟｯﾄｵｰﾀﾞｰ書き出し完了</summary>
		MEDIA_OUT_MANAGEMENT_PROCESSING_COMPLETED,

		/// <summary>媒体出力アウトプットオーダーを処理中</summary>
		MEDIA_OUT_MANAGEMENT_MEDIA_OUT_PROCESS,

		/// <summary>媒体出力アウトプットオーダー処理中</summary>
		MEDIA_OUT_MANAGEMENT_MEDIA_OUT_PROCESSING,

		/// <summary>媒体出力アウトプットオーダー処理終了</summary>
		MEDIA_OUT_MANAGEMENT_MEDIA_OUT_COMPLETED,

		/// <summary>ラベル/インデックス出力アウトプットオーダーを処理中</summary>
		MEDIA_OUT_MANAGEMENT_LABELINDEX_PROCESS,

		/// <summary>ラベル/インデックス出力アウトプットオーダー処理中</summary>
		MEDIA_OUT_MANAGEMENT_LABELINDEX_PROCESSING,

		/// <summary>ラベル/インデックス出力アウトプットオーダー<BR>ｲﾝﾃﾞｯｸｽｿｰﾄ回収・印刷待ち</summary>
		MEDIA_OUT_MANAGEMENT_LABELINDEX_SORTINDEX_WAITING,

		/// <summary>ラベル/インデックス出力アウトプットオーダー出力イメージ作成中</summary>
		MEDIA_OUT_MANAGEMENT_LABELINDEX_OUTIMAGE_CREATE,

		/// <summary>ラベル/インデックス出力アウトプットオーダー印刷中</summary>
		MEDIA_OUT_MANAGEMENT_LABELINDEX_PRINTING,

		/// <summary>ラベル/インデックス出力アウトプットオーダー印刷待ち中</summary>
		MEDIA_OUT_MANAGEMENT_LABELINDEX_PRINTING_NHF_WAITING,

		/// <summary>ラベル/インデックス出力アウトプットオーダー印刷終了待ち中</summary>
		MEDIA_OUT_MANAGEMENT_LABELINDEX_PRINTING_END_WAITING,

		/// <summary>ラベル/インデックス出力アウトプットオーダー処理終了</summary>
		MEDIA_OUT_MANAGEMENT_LABELINDEX_COMPLETED,
		//<<<<------------- 2012.02.28 ﾒﾃﾞｨｱｱｳﾄﾌﾟｯﾄ(ｸﾗｳﾄﾞ連携) ここまで -------------

		/// <summary>REORDER/LOOP</summary>
		REORDER_MANAGEMENT_LOOP,

		/// <summary>終了応答待ち</summary>
		CLOSE_WAIT_RESPONSE,

		/// <summary>総数</summary>
		COUNT,

		/// <summary>TESTPRINT_LOOP</summary>
		TESTPRINT_LOOP,

		/// <summary>TESTPRINT_STOP</summary>
		TESTPRINT_STOP,

		/// <summary>TESTPRINT_LOOP_START</summary>
		TESTPRINT_LOOP_START,

		/// <summary>テスト印刷処理中状態</summary>
		TESTPRINT_MANAGEMENT_PROCESSING,

		/// <summary>テスト印刷処理開始状態</summary>
		TESTPRINT_PROCESS_START,

		/// <summary>テスト印刷・出力イメージ作成中</summary>
		TESTPRINT_OUTIMAGE_MAKING, 

		/// <summary>テスト印刷処理状態</summary>
		TESTPRINT_PROCESS_END,

		//2016.06.22 追加 ここから
		/// <summary>プライスシートプリント 26のpaging</summary>
		PRICESHEETPRINT_LOOP,

		/// <summary>PRICESHEETPRINT_STOP</summary>
		PRICESHEETPRINT_STOP,

		/// <summary>PRICESHEETPRINT_LOOP_START</summary>
		PRICESHEETPRINT_LOOP_START,
				
		///<summary>PRICESHEETPRINT印刷中状態</summary>
		PRICESHEETPRINT_MANAGEMENT_PROCESSING, 
		
		///<summary>PRICESHEETPRINT印刷開始状態</summary>
		PRICESHEETPRINT_PROCESS_START,

		///<summary>PRICESHEETPRINT出力イメージ処理中</summary>
		PRICESHEETPRINTOUTIMAGE_MAKING,

		///<summary>PRICESHEETPRINT印刷終了状態</summary>
		PRICESHEETPRINT_PROCESS_END,

		///<summary>26ページング終了終了待ち</summary>
		PRICESHEETPRINTING_WAIT,

		///<summary>26ページング終了後の処理</summary>
		PRICESHEETPRINT_WAIT_MEDIA_END,

		///<summary>プライスシートプリントプリンタ変更状態 </summary>
		PRICESHEETPRINT_CHANGE_PRINTER,

		///<summary>ダイカットフル状態</summary>
		PRICESHEETPRINT_DISPENSER_FULL,
        //2016.06.22 追加ここまで
		/// <summary>WGPOSINTERFACE</summary>
		WGPOS_MANAGEMENT_PROCESSING,

		/// <summary>LABEL_INDEX_MANAGEMENT_LOOP</summary>
		LABEL_INDEX_MANAGEMENT_LOOP,
	}




	/// <summary>
	/// 全体状態管理テーブル（　２次）
	/// 種類毎のフェーズ
	/// </summary>
	public enum eWholeStateParallel
	{
		/// <summary>Judge</summary>
		JUDGE = 1,

		/// <summary>PRINT_OUTIMAGE</summary>
		PRINT_OUTIMAGE,

		/// <summary>PRINT</summary>
		PRINT,

		/// <summary>MEDIA_OUTIMAGE</summary>
		MEDIA_OUTIMAGE,

		/// <summary>MEDIA</summary>
		MEDIA,

		/// <summary>FILM_SCAN</summary>
		FILM_SCAN,

		/// <summary>PRINTER</summary>
		PRINTER,

		/// <summary>INP_C</summary>
		INP_C_MANAGEMENT,

		/// <summary>CONFIG_MANAGEMENT</summary>
		CONFIG_MANAGEMENT,

		/// <summary>CLOSE_CONFIRMATION</summary>
		CLOSE_CONFIRMATION,

		/// <summary>ACQUIRE_IMAGE_MANAGEMENT</summary>
		ACQUIRE_IMAGE_MANAGEMENT,

		/// <summary>ZENROTIX_HELPER_MANAGEMENT</summary>
		ZENROTIX_HELPER_MANAGEMENT,

		/// <summary>MEDIA_OUT_MANAGEMENT</summary>
		MEDIA_OUT_MANAGEMENT,	// 2012.02.28 追加

		/// <summary>REORDER_MANAGEMENT</summary>
		REORDER_MANAGEMENT,

		//2015.11.19 追加ここから
		/// <summary>TESTPRINT_MANAGEMENT</summary>
		TESTPRINT_MANAGEMENT,

		/// <summary>PRICESHEET_MANAGEMENT</summary>
		PRICESHEET_MANAGEMENT,

		/// <summary>WGPOS_MANAGEMENT</summary>
		WGPOS_MANAGEMENT,

		/// <summary>LABEL_INDEX_MANAGEMENT</summary>
        LABEL_INDEX_MANAGEMENT,//追加ここまで

	}





	/// <summary>
	/// プログレスバー　表示状態
	/// </summary>
	public enum e_STAGE
	{
		/// <summary>初期値</summary>
		STAGE_NONE = 0,

		/// <summary>予約領域</summary>
		STAGE_RESERVED,

		/// <summary>焼付フレームXML受信済み</summary>
		STAGE_FRAME_SORT_XML_RECEIVED,

		/// <summary>イメージ作成要求中</summary>
		STAGE_OUT_IMAGE_CREATE_REQUESTED,

		/// <summary>イメージ作成中</summary>
		STAGE_OUT_IMAGE_CREATED,

		/// <summary>印刷要求中</summary>
		STAGE_OUT_IMAGE_PRINT_REQUESTED,

		/// <summary>処理終了通知要求中</summary>
		STAGE_END_JOB_SENT,

		/// <summary>処理終了通知要求完了状態</summary>
		STAGE_COMPLETED,
		
		/// <summary>プライスシートプリントの準備中</summary>
		STAGE_PRICESHEET_WAIT_REQUESTED,


		/// <summary>総数</summary>
		COUNT
	}
}
