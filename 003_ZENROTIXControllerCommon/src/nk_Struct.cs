
/*
 * Plain data carriers for reorder registration: T_REORDER_REGIST pairs an enable flag with the
 * reorder's own settings and those of its first order, and NhfPlusEventMessage pairs an NHF+
 * message ID with an order ID.
 */
namespace ZENROTIX.Controller.Common
{
	/// <summary>
	/// Its default value leaves ServiceName null and every number and flag zero or false.
	/// </summary>
	public struct T_REORDER_FIRST_ORDER_SETTINGS
	{
		public uint		PrintChNo;
		public bool		IsMediaOut;
		public bool		IsDuplexPrinting;
		public uint		InputMediaCHSID;
		public bool		IsPDFOrder;
		public string	ServiceName;
		public bool		IsLabelIndexPrint;
		public bool		IsCommercialOrder;
	} 

	public struct T_REORDER_REGIST
	{
		public bool		bSettingsEnable;
		public T_REORDER_REGIST_SETTINGS ReorderSettings;
		public T_REORDER_FIRST_ORDER_SETTINGS	FirstOrderSettings;
	};
	public struct T_REORDER_REGIST_SETTINGS
	{
		public uint		nPrintChNo;			// プリント先チャンネルNO.
		/// <summary>
		/// Each _Org field sits beside its live counterpart; the struct has no code, so nothing
		/// here copies one into the other.
		/// </summary>
		public bool		bPrint_Org;			//oldデータ保存領域
		public bool		bPrint;				// プリント指定
		public bool		bPrintRept;			// プリントリピート指定
		public uint		nPrintRept;			// プリント枚数
		public bool		bIndex_Org;			//oldデータ保存領域
		public bool		bIndex;				// インデックスプリント指定
		public uint		nIndexRept;			// インデックスプリント枚数
		public bool		bMedia_Org;			//oldデータ保存領域
   		public string	strServiceName;		// オーバーコートサービス名称
		public bool		bMedia;				// メディア出力指定
		public uint		nMediaRept_Org;		//oldデータ保存領域
		public uint		nMediaRept;			// メディア出力枚数
		public uint		nMediaReptDone;		// メディア出力済み枚数
		public bool		bMediaLaunch;		// メディアアプリ起動完了
		public bool		bLabel_Org;			//oldデータ保存領域
		public bool		bLabel;				// ラベルインデックス指定
		public uint		nLabelRept;			// ラベルインデックス枚数
		public bool		bPriceSheet_Org;	//oldデータ保存領域
		/// <summary>
		/// A default value holds 0 here, which is PJP, not eNONE (-1).
		/// </summary>
		public eAcquireItemJudgeMode			//判定区分
						JudgeMode;
		/// <summary>
		/// A default value holds 0 here, which is NormalService.
		/// </summary>
		public eReorderPriority					//印刷区分
						Priority;
		public CPickingOutSettings m_pickingOutSettings;
		public bool		bIsChannelChange;	//plurleのチャンネル処理用
	};



	public struct NhfPlusEventMessage
	{
		/// <summary>
		/// A default value holds 0 here, which is MESSAGE_0x0000.
		/// </summary>
		public eNhfPlusMessage MessageID;
		public string Order_ID;
	}

}
