/*
 * Holds the bookkeeping kept for one order: the order and event data, a set of per-stage tables
 * (image acquire, judge, print-out image, print, media-out image, media, index, price and label
 * index), the eEndMark fields paired with them, counters of the last piece and frame handled, and
 * six state-transition arrays. The class has only public fields and a constructor, so callers read
 * and update the tables, marks and counters directly. The constructor allocates every list empty,
 * sets the acquire, judge, print, print-out image, media, media-out image and price-sheet-only end
 * marks to PROCESSING, and seeds the state arrays.
 */
namespace ZENROTIX.Controller.ManageOrder
{
	/// <summary>
	/// オーダ状況管理テーブルのアイテム
	/// </summary>
	public class tOrderData
	{
		/// <summary>
		/// 状態遷移管理テーブルの最終インデックス + 1
		/// </summary>
        private const int STATE_COUNT2 = 7;

		/// <summary>
		/// 情報を保持するクラスを追加した。
		/// 
		/// 状態は別クラスで管理した。(とりあえず)
		/// </summary>

		public tOrderData_EventData              evtData;       ///< オーダデータ管理テーブル

		/// <summary>
		/// orderData and evtData are created in the constructor, so neither is null on a freshly
		/// built order.
		/// </summary>
		public tOrderData_OrderData              orderData;     ///< オーダーデータクラス
		public System.Collections.Generic.List<tOrderDataAcquire> acquireTbl;    ///< 画像取り込み管理テーブル
		/// <summary>
		/// Starts at PROCESSING, like the other table end marks that the constructor sets
		/// explicitly.
		/// </summary>
		public eEndMark                        acquireTblEndMark;    ///< 画像取り込み管理テーブルの終了マーク

        public bool                             IsNhfPlusCompleteOrder;
        /// <summary>
        /// Starts at PRE_ORDER rather than at the enum's zero value.
        /// </summary>
        public ZENROTIX.Controller.Common.eOpeScreenOrderStatus AcquireImageWGOrderStatus;

        //3401の未取り込みガイダンス用メンバ変数
        //3401オーダー時のH3APM_ConfigXml
        public System.Collections.Generic.List<ZENROTIX.Controller.Common.XMLACC.CONFIGXML> m_ConfigXmlData3401;

        //3401オーダー時のH3APM_PrintChXml
        public System.Collections.Generic.List<ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings> m_PrintChData3401;

        /// <summary>
        /// Kept apart from ReOrder_Count; the constructor sets both to 0.
        /// </summary>
        public uint m_ReorderCount3401;
        public System.Collections.Generic.List<tOrderDataJudge> judgeTbl;    ///< 判定管理テーブル
		public eEndMark                        judgeTblEndMark;    ///< 判定管理テーブルの終了マーク
		/// <summary>
		/// Starts at 0 in the constructor.
		/// </summary>
		public uint                            judgeProcessingPieceID;
										   ///< 判定管理テーブル内の明細番号
        public System.Collections.Generic.List<tOrderDataJudge_FilmImage> FilmImageWait;    ///< 画像印刷用ペンディング情報
		public bool                            judgeOrderFixSendFlg;
		///< 	（現行は　１オーダに対して、１回のみ）
		public uint                            AlbumLastRecvPieceID;
										   ///< アルバムで処理した最終のpieceID
		public uint                            AlbumlastRecvFrameNo;
										   ///< アルバム印刷ページ数

		public uint                            NormalRecvPieceID;
										   ///< p-RecvPthで処理した最終のpieceID
		public uint                            NormalRecvFrameNo;
										   ///< p-RecvPthで処理した印刷コマ数

        public System.Collections.Generic.List<bool> OrgPriceSheetSw;

        /// <summary>
        /// Not assigned in the constructor, so it starts at the eDuplexPrintingSide member whose
        /// value is zero.
        /// </summary>
        public eDuplexPrintingSide CurrentDuplexPrintingSide;
        public System.Collections.Generic.List<tOrderDataPrintOutImage> printOutImageTbl; ///< 印刷画像出力管理テーブル
        public eEndMark                        printOutImageTblEndMark;///< 印刷画像出力管理テーブルの終了マーク
        public System.Collections.Generic.List<tOrderDataPrint> printTbl; ///< プリント管理テーブル

		/// <summary>
		/// A signed counter that the constructor explicitly resets to 0.
		/// </summary>
		public int                             iEventOutputCompleteJobReceiveCount;
														///< イベント紙伝票印字完了画像受信回数

		public tTestPrintJudge                 testPrntJudge;
		public uint                            TestPrintNum;
										   ///< テストプリント枚数

		public eEndMark                        printTblEndMark;    ///< プリント管理テーブルの終了マーク
		/// <summary>
		/// printCompleteResult and mediaCompleteResult are not assigned in the constructor, so each
		/// starts at the eEndMark member whose value is zero, not at PROCESSING.
		/// </summary>
		public eEndMark                        printCompleteResult;///< プリント管理情報の更新を確定した結果コード
		public System.Collections.Generic.List<tOrderDataMediaOutImage> mediaOutImageTbl;///< メディア画像出力管理テーブル
		public eEndMark                        mediaOutImageTblEndMark;///< メディア画像出力管理テーブルの終了マーク
		public System.Collections.Generic.List<tOrderDataMedia> mediaTbl; ///< メディア書き込み管理テーブル
		public eEndMark                        mediaTblEndMark;    ///< メディア書き込み管理テーブルの終了マーク
		public eEndMark                        mediaCompleteResult;///< メディア書き込み管理情報の更新を確定した結果コード
		public System.Collections.Generic.List<tOrderIndexState> indexState;     ///< インデックス印刷状態管理テーブル
		public System.Collections.Generic.List<tOrderDataBetaIndex> BetaIndexData; ///< インデックス印刷データ
		public System.Collections.Generic.List<ForcingOutKomaList> ForcingKomaList; ///< 高画質印刷する画像のデータ
		public System.Collections.Generic.List<uint>           m_IndexPrintNum;
										   ///< インデックス印刷リスト（Piece番号）
        public System.Collections.Generic.List<tOrderDataPricePrint> PricePrint;
                ///< プライス印刷管理テーブル
		public bool                            IsCancel;           ///< インデックス排気終了フラグ
        /// <summary>
        /// PriceSheetState is not assigned in the constructor and starts at the ePriceState member
        /// whose value is zero.
        /// </summary>
        public ePriceState                     PriceSheetState;
        /// <summary>
        /// Unlike PriceSheetOnlyEndMark, this mark is not set to PROCESSING by the constructor and
        /// starts at the enum's zero value.
        /// </summary>
        public eEndMark                        priceTblEndMark;    ///< プライス印刷管理テーブルの終了マーク
        /// <summary>
        /// Each of the six arrays state00 to state05 holds STATE_COUNT2 entries, indices 0 to 6.
        /// After construction only state00[0] holds something other than NONE.
        /// </summary>
        public eOrderState[]                   state00; ///< 状態遷移表
		public eOrderState[]                   state01; ///< 状態遷移表
		public eOrderState[]                   state02; ///< 状態遷移表
		public eOrderState[]                   state03; ///< 状態遷移表
		public eOrderState[]                   state04; ///< 状態遷移表
		public eOrderState[]                   state05; ///< 状態遷移表
		public bool                            donePsDisp4MOut;
										   ///< オーダー毎プライス情報 表示済みフラグ
		public tOrderPrintSizeCount            PrintSizeCount;
										   ///< プリントサイズ別スタンダード／パノラマカウント

        public eEndMark                        PriceSheetOnlyEndMark;

        public bool                            IsForcingOutKoma;     /// ぷり２以外のサイズが含まれるオーダの場合はフラグをON

        /// <summary>
        /// Not assigned in the constructor, so it starts at the eOnOffNone member whose value is
        /// zero.
        /// </summary>
        public ZENROTIX.Controller.Common.eOnOffNone eOON_MediaOutIsAllPass; ///< ラベルインデックスなしのオーダである（全部UserSet）

        /// <summary>
        /// オーダID
        /// </summary>
        public string strOrderID;

        /// <summary>
        /// オーダID
        /// </summary>
        public System.Collections.Generic.List<string> listOrderIDs;

        /// <summary>
        /// LabelIndexPrinterのIP
        /// </summary>
        public string strLabelIndexPrinterIpAdress;

        /// <summary>
        /// 印刷Job番号
        /// </summary>
        public System.Collections.Generic.List<int> listJobIDs;

        /// <summary>
        /// プリント枚数
        /// </summary>
        public System.Collections.Generic.List<int> listPrintNumbers;

        /// <summary>
        /// ラベル有りインデックス駆動で出力 No3XXXX と No4XXXX
        /// </summary>
        public uint LabelPrintCount;

        /// <summary>
        /// ラベル情報
        /// </summary>
        public COrderLabelIndexInfo LabelIndexInfo;

        /// <summary>
        /// ラベル情報アイテム
        /// </summary>
        public System.Collections.Generic.List<tOrderDataLabelIndexItems> LabelIndexItems;

        /// <summary>
        /// A long, so sizes past the int range fit; starts at 0.
        /// </summary>
        public long UploadFileSize;

        /// <summary>
        /// 表示用情報格納データ
        /// </summary>
        public ZENROTIX.Controller.Common.OpeScreenOrder_Item dispData;

		/// <summary>
		/// 再オーダ回数
		/// </summary>
		public uint ReOrder_Count;
		public uint JobID;
		/// <summary>
		/// The three delete-wait results start at ABORT_COMPLETION, not at the enum's zero value.
		/// </summary>
		public eDeleteResult waitDeletePRM;
		public eDeleteResult waitDeletePOM;
		public eDeleteResult waitDeletePublisher;
		public bool WaitPOM;
		public bool OpenJudgeWindow;
		public System.Collections.Generic.List<string> PrtPriorityList;
		/// <summary>
		/// These eight strings start as string.Empty, so they can be compared or concatenated
		/// without a null check, whereas strOrderID and strLabelIndexPrinterIpAdress are left null
		/// by the constructor.
		/// </summary>
		public string PrtSpecialC;
		public string PrtSpecialP;
		public string PrtSpecialH;
		public string PrtSpecial1;
		public string PrtSpecial2;
		public string PrtSpecial3;
		public string PrtSpecialLabelIndex;
		public string PrtSpecialPricingSheet;
		public bool printError;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public tOrderData()
        {
            // Every list is allocated up front, so an order that never reaches a stage still has
            // an empty table that can be counted or appended to.
            listOrderIDs = new System.Collections.Generic.List<string>();
            listJobIDs = new System.Collections.Generic.List<int>();
            listPrintNumbers = new System.Collections.Generic.List<int>();
            ForcingKomaList = new System.Collections.Generic.List<ForcingOutKomaList>();
            PricePrint = new System.Collections.Generic.List<tOrderDataPricePrint>();
			PrtPriorityList = new System.Collections.Generic.List<string>();
            BetaIndexData = new System.Collections.Generic.List<tOrderDataBetaIndex>();
			// Each stage's end mark begins at PROCESSING, meaning the stage is not finished yet.
			acquireTblEndMark = eEndMark.PROCESSING;
			judgeTblEndMark = eEndMark.PROCESSING;
			judgeProcessingPieceID = 0;
			printTblEndMark = eEndMark.PROCESSING;
			printOutImageTblEndMark = eEndMark.PROCESSING;
			mediaTblEndMark = eEndMark.PROCESSING;
			mediaOutImageTblEndMark = eEndMark.PROCESSING;
            // A new enum array holds the enum's zero value, which need not be NONE, so the loops
            // below fill each slot explicitly.
            state00 = new eOrderState[(int)STATE_COUNT2];
            state01 = new eOrderState[(int)STATE_COUNT2];
            state02 = new eOrderState[(int)STATE_COUNT2];
            state03 = new eOrderState[(int)STATE_COUNT2];
            state04 = new eOrderState[(int)STATE_COUNT2];
            state05 = new eOrderState[(int)STATE_COUNT2];
            // Six identical loops, one for each array. Any further state array needs its own
            // allocation and fill here to start out in the same way.
            for (int j = 0; j < (int)STATE_COUNT2; j++)
            {
                state00[j] = eOrderState.NONE;
            }
			for (int j = 0; j < (int)STATE_COUNT2; j++)
			{
				state01[j] = eOrderState.NONE;
			}
			for (int j = 0; j < (int)STATE_COUNT2; j++)
			{
				state02[j] = eOrderState.NONE;
			}
			for (int j = 0; j < (int)STATE_COUNT2; j++)
			{
				state03[j] = eOrderState.NONE;
			}
			for (int j = 0; j < (int)STATE_COUNT2; j++)
			{
				state04[j] = eOrderState.NONE;
			}
			for (int j = 0; j < (int)STATE_COUNT2; j++)
			{
				state05[j] = eOrderState.NONE;
			}

            // After the fill, state00 reads [UNREGISTRATION, NONE, NONE, NONE, NONE, NONE, NONE]
            // and state01 to state05 are all NONE, so the order begins unregistered.
            state00[0] = eOrderState.UNREGISTRATION;
            acquireTbl = new System.Collections.Generic.List<tOrderDataAcquire>();
			judgeTbl = new System.Collections.Generic.List<tOrderDataJudge>();
								   ///< 判定管理テーブル
			printTbl = new System.Collections.Generic.List<tOrderDataPrint>();
            printOutImageTbl = new System.Collections.Generic.List<tOrderDataPrintOutImage>();
            mediaTbl = new System.Collections.Generic.List<tOrderDataMedia>();
            mediaOutImageTbl = new System.Collections.Generic.List<tOrderDataMediaOutImage>();
			indexState = new System.Collections.Generic.List<tOrderIndexState>();
			FilmImageWait = new System.Collections.Generic.List<tOrderDataJudge_FilmImage>();

			iEventOutputCompleteJobReceiveCount = 0;

    		judgeOrderFixSendFlg = false;

			this.PrtSpecialC = string.Empty;
			this.PrtSpecialP = string.Empty;
			this.PrtSpecialH = string.Empty;
			this.PrtSpecial1 = string.Empty;
			this.PrtSpecial2 = string.Empty;
			this.PrtSpecial3 = string.Empty;
			this.PrtSpecialLabelIndex = string.Empty;
			this.PrtSpecialPricingSheet = string.Empty;
			// Starting value for each delete wait, set explicitly rather than left at the enum's
			// zero value.
			this.waitDeletePRM = eDeleteResult.ABORT_COMPLETION;
			this.waitDeletePOM = eDeleteResult.ABORT_COMPLETION;
			this.waitDeletePublisher = eDeleteResult.ABORT_COMPLETION;
			this.WaitPOM = false;
			orderData = new tOrderData_OrderData();		///< オーダデータクラス
	        evtData = new tOrderData_EventData();		///< オーダデータ管理テーブル
            testPrntJudge = new tTestPrintJudge();
			this.OpenJudgeWindow = false;
			this.printError = false;
			// Only the price-sheet-only mark starts at PROCESSING; priceTblEndMark is left at its
			// default.
			this.PriceSheetOnlyEndMark = eEndMark.PROCESSING;
            LabelIndexItems = new System.Collections.Generic.List<tOrderDataLabelIndexItems>();

            LabelIndexInfo = new COrderLabelIndexInfo();
            this.IsNhfPlusCompleteOrder = false;
            this.AcquireImageWGOrderStatus = ZENROTIX.Controller.Common.eOpeScreenOrderStatus.PRE_ORDER;

            // Explicitly zeroed, though uint fields already default to 0; AlbumLastRecvPieceID and
            // AlbumlastRecvFrameNo rely on that default instead.
            NormalRecvPieceID = 0;
            NormalRecvFrameNo = 0;
            OrgPriceSheetSw = new System.Collections.Generic.List<bool>();

            //3401の未取り込みガイダンス用メンバ変数初期化処理
            //3401オーダー時のH3APM_ConfigXml
            m_ConfigXmlData3401 = new System.Collections.Generic.List<ZENROTIX.Controller.Common.XMLACC.CONFIGXML>();

            //3401オーダー時のH3APM_PrintChXml
            m_PrintChData3401 = new System.Collections.Generic.List<ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings>();

            // Reset alongside the two 3401 lists allocated just above.
            m_ReorderCount3401 = 0;
            m_IndexPrintNum = new System.Collections.Generic.List<uint>();



            // ReOrder_Count and UploadFileSize start at 0 for a new order.
            ReOrder_Count = 0;
            UploadFileSize = 0;
        }
    }
}
