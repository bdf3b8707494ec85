/*
 * Data holders shared between the operation screen and other components. They cover per-printer
 * and per-order summaries, the display state of one order with its progress bars and reserve
 * label, and small event payloads. Each payload carries an eOpeScrnMessage ID plus the data for
 * that event. Only constructors contain code: they create empty lists and set starting values so
 * receivers can add without null checks, while the fields they skip keep C# defaults (null, 0,
 * false). The order item also keeps fields suffixed _old next to the current ones.
 */
using System;
using System.Collections.Generic;

namespace ZENROTIX.Controller.Common {
	/// <summary>
	/// プリンタ毎の一覧情報
	/// </summary>
	public class tPrnSortInfo_Item {
		/// <summary>プリンタ名</summary>
		public string PrinterName;
		/// <summary>ペーパー名一覧</summary>
		public string[] PaperName;
		/// <summary>該当プリンタの先頭画像へのディレクトリ</summary>
		public string firstImgPath;
		/// <summary>該当プリンタの最終画像へのディレクトリ</summary>
		public string lastImgPath;
		/// <summary>枚数</summary>
		public uint Quantity;
		/// <summary>両面フラグ</summary>
		public uint Duplex;
	}
}

namespace ZENROTIX.Controller.Common  {
	/// <summary>
	/// オペレーション画面の表示項目
	/// </summary>
	public class OpeScreenOrderInfo_Item {
		/// <summary>Order ID</summary>
		public List<string> ID;
		/// <summary>ファイル名一覧</summary>
		public List<string> fileName;
		/// <summary>ファイルサイズ(文字列)</summary>
		public List<string> size;
		/// <summary>入力メディア種別名</summary>
		public List<string> inputMediaTypeName;
		/// <summary>画像の枚数</summary>
        public int C;
		/// <summary>
		/// P and H count images the same way C does; all three start at 0 in the constructor.
		/// </summary>
		public int P;
		public int H;
		/// <summary>総数</summary>
		public int totalCount;
		/// <summary>総ファイルサイズ</summary>
		public long totalFileSize;
		/// <summary>INDEX数合計</summary>
		public uint indexCount;
		/// <summary>メディア数</summary>
		public uint mediaCount;
		/// <summary>メディアサービス</summary>
		public string mediaService;
		/// <summary>用紙名一覧</summary>
		public List<string> paperName;
		/// <summary>枚数</summary>
		public List<int> paperCounter;
		/// <summary>プリンター名一覧</summary>
		public List<string> printerName;
		/// <summary>枚数</summary>
		public List<int> printerCounter;
		/// <summary>出力メディア名一覧</summary>
		public List<string> mediaName;
        /// <summary>枚数</summary>
		public List<int> mediaCounter;

		/// <summary>Noneイメージ(True:有り/False:無し)</summary>
		public List<bool> IsNoneImage;

		/// <summary>プリンタ毎の一覧情報</summary>
		public List<tPrnSortInfo_Item> PrintInfo;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public OpeScreenOrderInfo_Item()
		{
			//構造体の初期化
			this.ID = new List<string>();
			// Only the ID, file, size and input-media lists and IsNoneImage are created here.
			// paperName, paperCounter, printerName, printerCounter, mediaName, mediaCounter and
			// PrintInfo stay null until a caller assigns them.
			this.fileName = new List<string>();
			this.size = new List<string>();
			this.inputMediaTypeName = new List<string>();
			// mediaService starts as an empty string, not null.
			this.mediaService = string.Empty;
			this.C = 0;
			this.P = 0;
			this.H = 0;
			// The totals start at zero; the class has no methods, so whoever fills it sets them.
			this.totalCount = 0;
			this.totalFileSize = 0;
			this.indexCount = 0;
			this.mediaCount = 0;
			// IsNoneImage starts empty; no code here ties its length to the file lists.
			this.IsNoneImage = new List<bool>();
		}
	}

	/// <summary>
	/// オペレーション画面からエラー発生表示に情報を渡すイベント
	/// </summary>
    public class OpeScreenEndCheck
    {
        /// <summary>イベントの種別</summary>
        public eOpeScrnMessage messageID;
        /// <summary>警告後の選択結果</summary>
        public uint Result;
        /// <summary>システムの種別</summary>
        public uint MachineType;
        /// <summary>シリアル番号</summary>
        public string SerialNo;
        /// <summary>ソフト情報</summary>
        public string SoftInfo;
        /// <summary>InputMediaName取得結果</summary>
        public uint InputMediaName;
    }

    /// <summary>
    /// オペレーション画面からプリンタ選択画面に情報を渡すイベント
    /// </summary>
    public class OpeScreenPrinterStatus {
        /// <summary>イベントの種別</summary>
        public eOpeScrnMessage messageID;
        /// <summary>プリンタ状態</summary>
        public eOpeScreenPrinterStatus Status;
        /// <summary>ソフト情報</summary>
        public string SoftInfo;
        /// <summary>IPアドレス</summary>
        public string IPAddress;
    }

	/// <summary>
	/// 終了ダイアログの結果を渡すためのイベント
	/// </summary>
	public class EndCheckExit {
		/// <summary>ダイアログ終了結果</summary>
		public eExitResult Result;
	}
	/// <summary>
	/// 進捗バー表示の情報
	/// </summary>
    public class OpeScreenOrderProgressBar
    {
        /// <summary>表示・非表示の設定</summary>
        public bool dispFlag;
        /// <summary>100%値となるProgress値</summary>
        public int maxValue;
        /// <summary>Progress値</summary>
        public int value;
    }

	/// <summary>
	/// リザーブ表示の情報
	/// </summary>
    public class OpeScreenReserveStatusLabel
    {
        /// <summary>表示・非表示の設定</summary>
        public bool dispFlag;
        /// <summary>状況表示用</summary>
        public uint State;
        /// <summary>状況表示用 文言メッセージID</summary>
        public int StateMessageID;
        /// <summary>ガイド設定</summary>
        public uint nGuidSetting;
        /// <summary>理由表示用</summary>
        public uint nReason;
        /// <summary>理由表示用 文言メッセージID</summary>
        public uint ReasonMessageID;
        /// <summary>フィルム種別表示用</summary>
        public uint nFilmType;
        /// <summary>フィルム種別表示用 文言メッセージID</summary>
        public uint FileTypeMessageID;
        /// <summary>フィルム挿入待ち</summary>
        public bool bWaitingFilmInsert;
    }

	/// <summary>
	/// オペレーション画面のオーダ表示情報
	/// </summary>
    public class OpeScreenOrder_Item
    {
        /// <summary>
        /// プリント状態
        /// </summary>
        public enum ePrintState
        {
            /// <summary>未スタート</summary>
            NOT_STARTED,

            /// <summary>スタート</summary>
            STARTED,

            /// <summary>終了</summary>
            FINISHED,

            // Names the operation screen (part 022) uses for these values.
            Printing = STARTED,
            /// <summary>
            /// An alias has the same value as the member it names, so Printed == FINISHED is true.
            /// Enum.ToString on such a value may return any one of the names that share it.
            /// </summary>
            Printed = FINISHED,
            // Names the order manager (part 016) uses for these values.
            NONE = NOT_STARTED,
            /// <summary>
            /// NONE, PRINTING and COMPLETION are 0, 1 and 2, the same as NOT_STARTED, STARTED and
            /// FINISHED.
            /// </summary>
            PRINTING = STARTED,
            /// <summary>
            /// POD2ERROR has no initializer, so it takes the value after COMPLETION, 3, and is the
            /// only member whose value no other name shares.
            /// </summary>
            COMPLETION = FINISHED,
            /// <summary>Printing ended with an error on the print-on-demand output</summary>
            POD2ERROR,
        }

        /// <summary>表示状態</summary>
        public eOpeScreenOrderStatus status_Disp;
        /// <summary>プロセス状態</summary>
        public eOpeScreenOrderStatus status_Proc;
        /// <summary>優先順位</summary>
        public eOpeScreenOrderPriority priority;
        /// <summary>高優先の理由</summary>
        public bool HighPriorityReason;
        /// <summary>完成予想時刻</summary>
        public eOpeScreenOrderFinishTime finishTime;
        /// <summary>販売先の種別</summary>
        public eOpeScreenOrderMediaGroup mediaGroup;
        /// <summary>販売先選択状態</summary>
        public bool mediaGroupSelected;
        /// <summary>出力先ワークフロー表示名</summary>
        public string OutMediaServiceName;
        /// <summary>Order ID</summary>
        public string Order_ID;
        /// <summary>表示用オーダ番号</summary>
        public string Order_No_Disp;
        /// <summary>名前</summary>
        public string Name;
        /// <summary>取込時のサーバ名</summary>
        public string Src_Host_Name;
        /// <summary>受付時刻</summary>
        public DateTime scheduleTime;
        /// <summary>完成予想時刻</summary>
        public DateTime estimatedTime;
        /// <summary>完成予想時刻の状態</summary>
        public eFinishTimeState finishTimeState;
        /// <summary>JUDGEプログレスバー</summary>
        public OpeScreenOrderProgressBar JUDGE;
        /// <summary>PRINTプログレスバー</summary>
        public OpeScreenOrderProgressBar PRINT;
        /// <summary>MEDIAプログレスバー</summary>
        public OpeScreenOrderProgressBar MEDIA;
        /// <summary>枚数</summary>
        public int count;
        /// <summary>総枚数</summary>
        public int countAll;
        /// <summary>用紙名一覧</summary>
        public List<string> paper;
        /// <summary>出力先名一覧</summary>
        public List<string> Output;
        /// <summary>オーダー選択状態(0:非選択/1:選択)</summary>
        public int SelectFlag;
        /// <summary>注意状態</summary>
        public int attnFlag;
        /// <summary>エラー状態</summary>
        public int errFlag;
        /// <summary>終了時の処理</summary>
        public eOpeScreenOrderResultProcessing resultProcessing;
        /// <summary>受付時刻</summary>
        public DateTime dt;
        /// <summary>受付時刻</summary>
        public DateTime receipt;
        /// <summary>終了時刻</summary>
        public DateTime finished;
        /// <summary>ファイルサイズ</summary>
        public double Size;
        /// <summary>終了の理由</summary>
        public eOpeScreenOrderResultReason resultReason;
        /// <summary>ハンドリングの有効/無効</summary>
        public bool operationEnable;
        /// <summary>ハンドリング制限レベル</summary>
        public int operationEnableLev;
        /// <summary>高優先ボタン表示状態</summary>
        public eIsHighPriorityEnabled eIsHghPrrtyEnbld;
        /// <summary>画像修正ロード進捗状態</summary>
        public uint IsEditImageLoad;
        /// <summary>注文種別</summary>
        public eOrderKind OrderKind;
        /// <summary>サブオーダのOrder ID</summary>
        public List<string> SubOrder_ID;
        /// <summary>リザーブ表示用情報</summary>
        public OpeScreenReserveStatusLabel RESERVE;
        /// <summary>ワンパス手動スキャン送り開始済フラグ</summary>
        public bool onePassManualScanStartFlg;
        /// <summary>インデックスプリント実施状態</summary>
        public eIsIndexPrintEnabled isIndexIcon;
        /// <summary>値段印刷実施状態</summary>
        public eIsPriceSheetEnabled isPriceIcon;
        /// <summary>プリントロック実施状態</summary>
        public eIsPrintLockEnabled isLockIcon;
        /// <summary>高優先不可状態</summary>
        public bool HighPriorityDisableFlg;
        /// <summary>出力先選択順</summary>
        public uint printOrder;
        /// <summary>リオーダー時の入力画像情報</summary>
        public List<T_REORDER_REGIST_SETTINGS> ReorderSettings;
        /// <summary>リオーダーの元オーダー情報</summary>
        public List<T_REORDER_FIRST_ORDER_SETTINGS> FirstOrderSettings;
        /// <summary>出力先の種別</summary>
        public int MediaOutType;
        /// <summary>テストプリントの印字実績枚数</summary>
        public int TestPrtPrintedNum;
        /// <summary>テストプリントの印字予定枚数</summary>
        public int TestPrtPrintNum;

        /// <summary>オーダー削除中フラグ</summary>
        public bool DeletingFlg;

        /// <summary>両面印刷枚数表示情報のリスト</summary>
        public List<CDuplexPrintingDispInfo> DuplexPrintingDispInfo;

        /// <summary>一時停止保存中か確認</summary>
        public eOpeScreenHoldOnSave HoldOnSave;

        /// <summary>
        /// 端末（IPC）単体でコネクトされているかのフラグ
        /// </summary>
        public bool OrderProcessing;

        /// <summary>リファレンスID</summary>
        public string m_strRefIdDisp;

        /// <summary>印刷中状態</summary>
        public ePrintState m_printState;

        /// <summary>IPアドレスの情報</summary>
        public List<string> ipAddress;

        /// <summary>DVDオーダか判定</summary>
        public bool IsWGDVDOrder;

        /// <summary>Faster Upload Modeか判定</summary>
        public bool IsFAD;

        /// <summary>前回の状態</summary>
        public uint status_old;

        /// <summary>前回の総枚数</summary>
        public int countAll_old;

        /// <summary>前回の時刻状態</summary>
        public string TimeState_old;

        /// <summary>前回の優先順位</summary>
        public uint priority_old;

        /// <summary>オーダ加減算値管理カウンタ</summary>
        public uint countDiff;

        /// <summary>一時中断中の場合true</summary>
        public bool TempStop;

        /// <summary>判定モード変更可能状態</summary>
        public bool IsEnableChangeJudgeMode;

        /// <summary>自動/手動判定を行う設定</summary>
        public eAcquireItemJudgeMode JudgeMode;

        /// <summary>PhotoBook修正オーダ状態</summary>
        public bool IsPhotoBookCorrectOrder;

        /// <summary>Noneイメージ発生時の状態</summary>
        public bool IsNoneImageOrder;

        /// <summary>最大出力先数</summary>
        public ushort OutputMediaNum;

        /// <summary>MEMO欄記載情報</summary>
        public string m_strMemo = string.Empty;

        /// <summary>メディア出力終了状態</summary>
        public bool m_bMediaFinished = true;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public OpeScreenOrder_Item()
        {
            // Lists made here start empty and callers add to them. The strings Order_ID,
            // Order_No_Disp, Name, OutMediaServiceName and m_strRefIdDisp are not set and stay
            // null. m_strMemo and m_bMediaFinished get their field initializers before this body
            // runs.
            this.paper = new List<string>();
            this.Output = new List<string>();
            this.SubOrder_ID = new List<string>();
            // Each bar gets its own object, initially with dispFlag false and maxValue and value
            // 0.
            this.JUDGE = new OpeScreenOrderProgressBar();
            this.PRINT = new OpeScreenOrderProgressBar();
            this.MEDIA = new OpeScreenOrderProgressBar();
            // Src_Host_Name holds the text UnKnow until a real host name is assigned.
            this.Src_Host_Name = "UnKnow";
            // Handling starts enabled, at restriction level 0.
            this.operationEnable = true;
            this.operationEnableLev = 0;
            this.eIsHghPrrtyEnbld = eIsHighPriorityEnabled.ENABLE;
            this.IsEditImageLoad = 0;
            this.mediaGroupSelected = false;
            // A new item is a normal order with its index, price and lock icons disabled.
            this.OrderKind = eOrderKind.NORMAL_ORDER;
            // RESERVE gets its own label object, with all fields at their defaults.
            this.RESERVE = new OpeScreenReserveStatusLabel();
            this.onePassManualScanStartFlg = false;
            this.isIndexIcon = eIsIndexPrintEnabled.DISABLE;
            this.isPriceIcon = eIsPriceSheetEnabled.DISABLE;
            this.isLockIcon = eIsPrintLockEnabled.DISABLE;
            this.printOrder = 0;
            this.ReorderSettings = new List<T_REORDER_REGIST_SETTINGS>();
            this.TestPrtPrintedNum = 0;
            this.TestPrtPrintNum = 0;
            this.MediaOutType = 0;
            this.HighPriorityReason = false;
            // DateTime.MinValue together with eFinishTimeState.NONE marks that no estimate exists
            // yet.
            this.estimatedTime = DateTime.MinValue;
            this.finishTimeState = eFinishTimeState.NONE;
            // A new item is not being deleted; HoldOnSave below starts OFF.
            this.DeletingFlg = false;
            this.DuplexPrintingDispInfo = new List<CDuplexPrintingDispInfo>();
            this.HoldOnSave = eOpeScreenHoldOnSave.OFF;
            this.OrderProcessing = false;
            this.HighPriorityDisableFlg = false;
            // ipAddress and FirstOrderSettings start empty like the other lists.
            this.ipAddress = new List<string>();
            this.IsWGDVDOrder = false;
            this.IsFAD = false;
            this.FirstOrderSettings = new List<T_REORDER_FIRST_ORDER_SETTINGS>();
            // The _old fields start from a fixed baseline: zeros, plus the zero time string below.
            this.status_old = 0;
            this.countAll_old = 0;
            // This starting text uses month and day 00, which no real date formatted in the same
            // pattern produces.
            this.TimeState_old = "0000/00/00 00:00";
            this.priority_old = 0;
            // countDiff starts at 0.
            this.countDiff = 0;
            this.TempStop = false;
            // Size is a double and starts at 0.
            this.Size = 0;
            this.IsEnableChangeJudgeMode = false;
            this.IsPhotoBookCorrectOrder = false;
            this.IsNoneImageOrder = false;
            // OutputMediaNum is a ushort, so it ranges from 0 to 65535.
            this.OutputMediaNum = 0;
        }
    }

	/// <summary>
	/// オペレーション画面に完成予想時刻情報を渡すイベント
	/// </summary>
    public class OpeScreenFinishTime {
        /// <summary>イベントの種別</summary>
        public eOpeScrnMessage messageID;
        /// <summary>予想時間一覧</summary>
        public List<EstimateList> estimateList;
        /// <summary>ゆとり時間</summary>
        public uint totalWasteTime;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public OpeScreenFinishTime() {
            // The estimate list starts empty and totalWasteTime starts at 0.
            estimateList = new List<EstimateList>();
            totalWasteTime = 0;
        }
    }

	/// <summary>
	/// 完成予想時刻情報
	/// </summary>
    public class EstimateList {
        /// <summary>Order ID</summary>
        public string Order_ID;
        /// <summary>完成予想時刻</summary>
        public DateTime EstimateTime;
        /// <summary>ステータス</summary>
        public eFinishTimeState TimeState;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_Order_ID">Order ID</param>
        /// <param name="_EstimateTime">完成予想時刻</param>
        /// <param name="_TimeState">ステータス</param>
        public EstimateList(string _Order_ID, DateTime _EstimateTime, eFinishTimeState _TimeState) {
            // The three values are stored as given, with no checks.
            Order_ID = _Order_ID;
            EstimateTime = _EstimateTime;
            TimeState = _TimeState;
        }
    }

	/// <summary>
	/// オーダ情報を渡すイベント
	/// </summary>
    public class OpeScreenOrderItemEvent {
        /// <summary>イベントの種別</summary>
        public eOpeScrnMessage messageID;
        /// <summary>オーダ情報</summary>
        public OpeScreenOrder_Item item;
        /// <summary>更新フラグ</summary>
        public bool updateFlg;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public OpeScreenOrderItemEvent() {
            // Each event gets its own new order item, so item is never null on a new event;
            // updateFlg defaults to true.
            item = new OpeScreenOrder_Item();
            updateFlg = true;
        }
    }


	/// <summary>
	/// イベント種別のみを渡すイベント
	/// </summary>
    public class OpeScreenMessageOnly {
        /// <summary>イベントの種別</summary>
        public eOpeScrnMessage messageID;
    }

	/// <summary>
	/// OrderIDを渡すイベント
	/// </summary>
    public class OpeScreenOrderID {
        /// <summary>イベントの種別</summary>
        public eOpeScrnMessage messageID;
        /// <summary>対象のOrderID</summary>
        public string Order_ID;
    }

	/// <summary>
	/// Orderに変更のあった項目を渡すイベント
	/// </summary>
    public class OpeScreenOrderItemChange {
        /// <summary>イベントの種別</summary>
        public eOpeScrnMessage messageID;
        /// <summary>Orderに変更のあった項目の情報</summary>
        public List<string> item;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public OpeScreenOrderItemChange() {
            // item starts as an empty list.
            item = new List<string>();
        }
    }

	/// <summary>
	/// オペレーション画面から値段印刷処理に渡すイベント
	/// </summary>
    public class OpeScreenPriceCheck {
        /// <summary>イベントの種別</summary>
        public eOpeScrnMessage messageID;
        /// <summary>Order ID</summary>
        public string OrderID;
        /// <summary>表示用オーダ</summary>
        public string OrderDisp;
        /// <summary>総出力枚数</summary>
        public uint PrintNumTotal;
        /// <summary>Cプリント枚数</summary>
        public uint PrintNumC;
        /// <summary>Pプリント枚数</summary>
        public uint PrintNumP;
        /// <summary>Hプリント枚数</summary>
        public uint PrintNumH;
        /// <summary>INDEXプリント枚数</summary>
        public uint IndexPrintNum;
        /// <summary>メディア出力数</summary>
        public uint MediaOutNum;
        /// <summary>値段印刷選択</summary>
        public uint PricingSelect;
        /// <summary>値段印刷枚数</summary>
        public uint PricingSheetNum;
        /// <summary>印刷タイプ</summary>
        public uint printType;
    }

	/// <summary>
	/// オペレーション画面から値段印刷処理に渡すイベント
	/// </summary>
    public class OpeScreenMCopyPriceCheck {
        /// <summary>イベントの種別</summary>
        public eOpeScrnMessage messageID;
        /// <summary>Order ID</summary>
        public string OrderID;
        /// <summary>コピー枚数</summary>
        public uint CopyNum;
        /// <summary>値段印刷枚数</summary>
        public uint PricingSheetNum;
    }

	/// <summary>
	/// オペレーション画面からテストプリントにデータを渡すイベント
	/// </summary>
    public class OpeScreenTestPrint {
        /// <summary>イベントの種別</summary>
        public eOpeScrnMessage messageID;
        /// <summary>対象のOrderID</summary>
        public string Order_ID;
        /// <summary>0xA005メッセージを受信したか確認</summary>
        public bool IsRecv0xA005;
        /// <summary>0xA006メッセージを受信したか確認</summary>
        public bool IsRecv0xA006;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public OpeScreenTestPrint() {
            // Both receive flags start false; the class has no code that sets them.
            IsRecv0xA005 = false;
            IsRecv0xA006 = false;
        }
    }


}
