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
		NONE
	}
}
