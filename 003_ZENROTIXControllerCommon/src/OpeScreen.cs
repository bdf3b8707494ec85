using ZENROTIX.Controller.Common.XMLACC;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;

namespace ZENROTIX.Controller.Common
{
    /// <summary>
    /// オペレーション画面注文番号メッセージ
    /// </summary>
	public class OpeScreenOrderIDs
	{
        /// <summary>
        /// オペレーション画面メッセージID
        /// </summary>
		public eOpeScrnMessage messageID;
        /// <summary>
        /// 注文番号リスト
        /// </summary>
        public List<string> Order_IDs;

        /// <summary>
        /// コンストラクタ
        /// </summary>
		public OpeScreenOrderIDs()
		{
			Order_IDs = new List<string>();
		}
	}
    /// <summary>
    /// オペレーション画面媒体出力先変更
    /// </summary>
	public class OpeScreenMediaDestinationEvent
	{
        /// <summary>
        /// オペレーション画面メッセージID
        /// </summary>
        private eOpeScrnMessage m_messageID;
        /// <summary>
        /// コントローラーへの出力有りフラグ
        /// </summary>
        private bool m_bOutput2Ctrl;

        /// <summary>
        /// オペレーション画面メッセージIDのプロパティ
        /// </summary>
        public eOpeScrnMessage messageID
        {
            get
            {
                return (m_messageID);
            }
            set
            {
                m_messageID = value;
            }
        }
        /// <summary>
        /// コントローラーへの出力有りフラグのプロパティ
        /// </summary>
        public bool Output2Ctrl
        {
            get
            {
                return m_bOutput2Ctrl;
            }
            set
            {
                m_bOutput2Ctrl = value;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="id">OpeScreenプロセスが更新したメッセージのID</param>
        /// <param name="bOutput2Ctrl">OpeScreenプロセスの画面更新メッセージをコントローラーに出力するか否か</param>
        public OpeScreenMediaDestinationEvent(eOpeScrnMessage id, bool bOutput2Ctrl)
        {
            m_messageID = id;
            m_bOutput2Ctrl = bOutput2Ctrl;
        }
	}
    /// <summary>
    /// オペレーション画面 自動両面設定情報
    /// </summary>
    public class CDuplexPrintingDispInfo
    {
        /// <summary>
        /// 残り分数
        /// </summary>
        public uint dummy;
    }
    /// <summary>
    /// オペレーション画面 全体停止メッセージ
    /// </summary>
	public class OpeScreenMessageStopAll : OpeScreenMessageOnly
	{
        /// <summary>
        /// 停止モード種別
        /// </summary>
        public enum eModeStopAll
        {
            /// <summary>通常停止モード</summary>
            Normal = 0,
            /// <summary>注文受付終了停止モード</summary>
            EndOrder = 1,
            /// <summary>デフォルト(通常停止モード)</summary>
            Default = Normal,
            /// <summary>Stop after a failed answer (part 016, IPC 0x3C57 and the server status)</summary>
            MODE_STOP_ALL_FAIL_RES = 2,

        };
        /// <summary>
        /// 処理モード選択
        /// </summary>
        private eModeStopAll m_nStopAllMode;

        /// <summary>
        /// コンストラクタ
        /// </summary>
		public OpeScreenMessageStopAll()
		{
            messageID = eOpeScrnMessage.MESSAGE_0x0007;
            m_nStopAllMode = eModeStopAll.Normal;
            
		}

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="nStopAllMode">停止モード</param>
		public OpeScreenMessageStopAll(eModeStopAll nStopAllMode)
		{
            messageID = eOpeScrnMessage.MESSAGE_0x0007;
            m_nStopAllMode = nStopAllMode;
        }

        /// <summary>
        /// 処理モード選択プロパティ
        /// </summary>
        public eModeStopAll StopAllMode
        {
            get
            {
                return (m_nStopAllMode);
            }
            set
            {
                m_nStopAllMode = value;
            }
        }
    }
    /// <summary>
    /// オペレーション画面マガジン状態（アイテム）
    /// </summary>
	public class OpeScreenMagazine_Item
	{
        /// <summary>
        /// 給紙サイズ(0.1mm)
        /// </summary>
		public int PaperWidth;
        /// <summary>
        /// プリントの面
        /// </summary>
		public int Surface;
        /// <summary>
        /// 残枚数　上4桁は面付け終端用紙ロール繋ぎ判定用のフラグ
        /// </summary>
		public ulong Remaind;
        /// <summary>
        /// マガジン用紙名
        /// </summary>
		public string PaperName;
        /// <summary>
        /// 給紙装置番号
        /// </summary>
        public int Feed;
        /// <summary>
        /// 内部給紙機フラグ
        /// </summary>
        public uint Presence;
        /// <summary>
        /// マガジン拡張IDフラグ
        /// </summary>
        public uint ExpansionPaperId;
        
	}
    /// <summary>
    /// オペレーション画面プリンター状態（アイテム）
    /// </summary>
	public class OpeScreenPrinter_Item
	{
        /// <summary>
        /// プリンター装置番号
        /// </summary>
        public int UnitNo;

        /// <summary>
        /// カスタム、汎用プリンタ名称
        /// </summary>
        public string Custom_MachineTypeName;

        /// <summary>
        /// 機種名称(表記が変わる場合のみ設定します)
        /// </summary>
        public string MachineTypeName;
        /// <summary>
        /// マガジン状態
        /// </summary>
		public List<OpeScreenMagazine_Item> magazine;
        /// <summary>
        /// プリンター状態
        /// </summary>
        public eOpeScreenPrinterStatus PrnStatus;
        /// <summary>
        /// PRM0305 受信した状態変化要求情報(状態変化要求番号)
        /// </summary>
		public int RcvStatus;
        /// <summary>
        /// シリアル番号（シリアル番号は下3桁は０固定）
        /// </summary>
        public string SerialNumber;
        /// <summary>
        /// IPアドレス
        /// </summary>
		public string IPAddress;
        /// <summary>
        /// ソフトウェア情報
        /// </summary>
		public string Soft_Info;
        /// <summary>
        /// STARTUP測光開始指示を行う(l)(測光中:l>0)
        /// </summary>
		public uint StartUp;
        /// <summary>
        /// 給水指示(l)(自動給水のみ　給水中:l>0)
        /// </summary>
		public uint RefillWater;
        /// <summary>
        /// DAILY SETUP開始指示を行う(l)(設定中:l>0)
        /// </summary>
		public uint DailySetup;
        /// <summary>
        /// CONTROL STRIP開始指示を行う(l)(管理中:l>0)
        /// </summary>
		public uint ControlStrip;
        /// <summary>
        /// PCNからみたプリンタのMacAddress(新DB対応)
        /// </summary>
		public string MacAddress;

        /// <summary>
        /// Maintance Appli プロセス (Process クラスが XMLシリアライズ できないからマスク)
        /// </summary>
        [XmlIgnore]
        public Process PrinterInfoProcess;

        /// <summary>
        /// Information(XXXX), Errorlist, Service Call ボタンの操作可否を設定する。
        /// プリンター装置と TALMEVEX-PCN の接続が正常に確立されていないと メンテナンス ツールが正常動作しないという仕様に起因して設定する。
        /// Maintenance-Tool 側に Printer の PowerON インターロックをかけることを回避するために
        /// OpeScreen 側で Printer の電源ONを検知してボタン操作許可をだす。
        /// ボタン操作不可であれば enableInformationButtom = false; となる。
        /// </summary>
        public bool enableInformationButtom;
        
        /// <summary>
        /// パスワード入力判定
        /// </summary>
        public bool IsEndCheck;

        /// <summary>
        /// メンテナンス入力判定（false：不要　true：必要）
        /// </summary>
        public bool IsMenteEnd;

        /// <summary>
        /// 3C01送信フラグ
        /// true :送信済み
        /// false:未送信
        /// </summary>
        public bool IsSend3C01;

        /// <summary>
        /// 量販店プリンター判定
        /// </summary>
        public bool IsCommercialPrinter;

        /// <summary>
        /// PROプリンター判定 0:非接続 1:ローマ 2:NLP_A3
        /// </summary>
        public uint IsProPrinter;

        /// <summary>
        /// プリンターオンライン状態判定
        /// </summary>
        public bool PrinterOnLineFlg;
        
        /// <summary>
        /// 機種名称
        /// </summary>
        public string OriginalMachineTypeName;

        /// <summary>
        /// 自動機判定　0:片面機　1:両面機
        /// </summary>
        public int IsDuplexPrinter;

        /// <summary>
        /// FAD対応有無
        /// </summary>
        public bool IsFAD;
        /// <summary>
        /// FADのアタッチNo
        /// </summary>
        public uint FadAttachNo;
        /// <summary>
        /// Rollの現在の状態を管理する Fig
        /// 　0 : Idle          // 何もしてない
        /// 　1 : InHand        // Roll交換中
        /// 　2 : OutHand       // Roll交換OKで放置中
        /// 　3 : Error         // 交換エラー発生
        /// </summary>
        public uint FasState;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public OpeScreenPrinter_Item()
        {
            magazine = new List<OpeScreenMagazine_Item>();
            PrinterInfoProcess = null;
            IsEndCheck = false;
            IsMenteEnd = false;
            IsSend3C01 = false;
            IsCommercialPrinter = false;
            IsDuplexPrinter = 0;
            FadAttachNo = 0;
            FasState = 0;
        }
	}
    /// <summary>
    /// オペレーション画面外部機器情報(アイテム)
    /// </summary>
    public class OpeScreenExtEquipment_Item
    {
        /// <summary>
        /// 外部機器名称
        /// </summary>
        public string name;

        /// <summary>
        /// Information(XXXX), Errorlist, Service Call ボタンの操作可否を設定する。
        /// 外部機器と TALMEVEX-PCN の接続が正常に確立されていないと メンテナンス ツールが正常動作しないという仕様に起因して設定する。
        /// Maintenance-Tool 側に Printer の PowerON インターロックをかけることを回避するために
        /// OpeScreen 側で Printer の電源ONを検知してボタン操作許可をだす。
        /// ボタン操作不可であれば enableInformationButtom = false; となる。
        /// </summary>
        public bool enableInformationButtom;
    }

    /// <summary>
    /// オペレーション画面スキャナー状態（アイテム）
    /// </summary>
	public class OpeScreenScanner_Item
	{
        /// <summary>
        /// 入力媒体詳細情報名
        /// </summary>
		public string Input_Media_Sub_Name;
        /// <summary>
        /// スキャナステータス
        /// </summary>
		public eOpeScreenScannerStatus ScnStatus;
        /// <summary>
        /// モード変更処理（ラスター方向変更処理）中フラグ（０：変更中以外　１：変更中）
        /// </summary>
		public uint ModeChange;
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public OpeScreenScanner_Item()
        {
            ModeChange = 0;
        }

	}
    /// <summary>
    /// オペレーション画面プリンター通知イベント
    /// </summary>
	public class OpeScreenPrinterItemEvent
	{
        /// <summary>
        /// オペレーション画面メッセージID
        /// </summary>
        public eOpeScrnMessage messageID;
        /// <summary>
        /// プリンター状態（アイテム）
        /// </summary>
        public OpeScreenPrinter_Item item;

        /// <summary>
        /// コンストラクタ
        /// </summary>
		public OpeScreenPrinterItemEvent()
        {
            item = new OpeScreenPrinter_Item();
		}
	}
	/// <summary>
    /// オペレーション画面スキャナー通知イベント
    /// </summary>
    public class OpeScreenScannerItemEvent
    {
        /// <summary>
        /// オペレーション画面メッセージID
        /// </summary>
        public eOpeScrnMessage messageID;
        /// <summary>
        /// スキャナー状態（アイテム）
        /// </summary>
        public OpeScreenScanner_Item item;
        /// <summary>
        /// モード変更処理（ラスター方向変更処理）中フラグ
        /// （０：変更中以外　１：変更中）
        /// </summary>
        public uint ModeChange;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public OpeScreenScannerItemEvent()
        {
            item = new OpeScreenScanner_Item();
            ModeChange = 0;
        }

    }
    /// <summary>
    /// 操作画面情報
    /// </summary>
	public class OpeScrnInfo
	{
        /// <summary>
        /// 注文情報（処理中最大１０件）
        /// </summary>
		public List<OpeScreenOrder_Item> orderInProcess;

        /// <summary>
        /// オーダーリスト（最大１０件）
        /// </summary>
		public List<OpeScreenOrder_Item> orderResult;

        /// <summary>
        /// 注文情報（検索結果）（最大７００件）
        /// </summary>
		public List<OpeScreenOrder_Item> orderSearch;

        /// <summary>
        /// プリンター情報
        /// </summary>
		public List<OpeScreenPrinter_Item> printer;

        /// <summary>
        /// スキャナー情報
        /// </summary>
		public List<OpeScreenScanner_Item> scanner;

        /// <summary>
        /// プリンター選択結果
        /// </summary>
		public int selectedPrinter;

        /// <summary>
        /// オーダーリスト(表示中)
        /// </summary>
		public eOpeScreenOrderResultDispMode resultMode;

        /// <summary>
        /// 処理中選択数
        /// </summary>
		public int selectCountInProcess;

        /// <summary>
        /// リスト選択数
        /// </summary>
		public int selectCountResult;

        /// <summary>
        /// 検索結果選択数
        /// </summary>
		public int selectCountSerarch;

        /// <summary>
        /// ASG用注文数
        /// </summary>
		public int AllOrderTotalCount;

        /// <summary>
        /// ASG用注文数ALL
        /// </summary>
		public int AllOrderTotalCountAll;

        /// <summary>
        /// OrderListの稼動時間情報(残処理時間に使用)
        /// </summary>
		public uint TotalWaitTime;

        /// <summary>
        /// メモ表示のON/OFF(memoモードにするオーダーがなければfalse)
        /// </summary>
		public bool m_bMemoMode;

        /// <summary>
        /// 注文書表示を行うかのフラグ
        /// </summary>
        public bool m_bIsPriceSheetCheckVisible;


        /// <summary>
        /// コンストラクタ
        /// </summary>
		public OpeScrnInfo()
        {
            orderInProcess = new List<OpeScreenOrder_Item>();
            orderResult = new List<OpeScreenOrder_Item>();
            orderSearch = new List<OpeScreenOrder_Item>();
            printer = new List<OpeScreenPrinter_Item>();
            scanner = new List<OpeScreenScanner_Item>();
            resultMode = eOpeScreenOrderResultDispMode.RESULT;

            // Selection counts start at 1, not 0.
            selectCountInProcess = 1;

            selectCountResult = 1;

            selectCountSerarch = 1;

            AllOrderTotalCount = 0;

            AllOrderTotalCountAll = 0;

            TotalWaitTime = 0;
            m_bIsPriceSheetCheckVisible = false;
            
		}
	}
    /// <summary>
    /// オペレーション画面情報クラス
    /// </summary>
    public class OprationScreenValue
    {
        /// <summary>
        /// Service levels of ServiceLevel (128 none, 129 user, 130 owner, 132 CS engineer ...):
        /// functions below the CS engineer's level stay offered to everyone (part 022 shortcut menu).
        /// </summary>
        public enum EM_SERVICE_LEVEL
        {
            LEVEL_CSENGROOM = 132,
        }

        /// <summary>
        /// 操作画面情報
        /// </summary>
        public OpeScrnInfo opeScrnData;

        /// <summary>
        /// サービスレベル
        /// </summary>
        public int ServiceLevel;

        /// <summary>
        /// 注文受付開始/停止 オーダー処理
        /// </summary>
        public bool OrderStartStop;

        /// <summary>
        /// オーダーリストの表示／非表示
        /// </summary>
        public bool OrdersDispMode;

        /// <summary>
        /// All Stop
        /// </summary>
        public bool AllStop;


        //ディスプレイ2
        /// <summary>
        /// 「スタート／注文受付終了」ボタンON/OFF
        /// </summary>
        public bool StartingCheckFlg;

        /// <summary>
        /// END ORDER RECEIPT（注文受付終了）ボタンの disable/enable (true:enable状態)
        /// </summary>
        public bool EndingCheckFlg;

        private readonly string m_opeScrnDataXmlBackupPath = @"..\data\bk_opeScrnData.xml";
        private readonly string m_opeScrnDataXmlFilePath = @"..\data\opeScrnData.xml";
        private readonly object m_lockObject_LoadSave = new object();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public OprationScreenValue()
        {
            // 0x81 is the starting service level until something else sets it.
            ServiceLevel = 0x81;
            OrdersDispMode = true;
            OrderStartStop = true;
            AllStop = false;
        }
        /// <summary>
        /// オペレーション画面情報の読込を行う。ファイルがなければ情報を初期化する。
        /// </summary>
        public void loadOpeScrnData()
        {
            // A missing primary file means a fresh empty screen state; a leftover backup alone is
            // not looked at on this path.
            if (!File.Exists(Path.GetFullPath(m_opeScrnDataXmlFilePath)))
            {
                opeScrnData = new OpeScrnInfo();
            }
            else
            {
                // Load and save share one lock so a save cannot rewrite the file while it is being
                // swapped in and read here.
                lock (m_lockObject_LoadSave)
                {
                    try
                    {
                        // SaveしきらないうちにPCNの電源OFFを行うとXMLが保存されていない（正常に読めない）ため、
                        // backupを用意しておいてそちらからリネームし直すようにする。
                        if (File.Exists(Path.GetFullPath(m_opeScrnDataXmlBackupPath)))
                        {
                            // When a backup exists it replaces the primary file, so a primary left
                            // half written by a power loss is never the one parsed.
                            File.Delete(Path.GetFullPath(m_opeScrnDataXmlFilePath));
                            File.Move(Path.GetFullPath(m_opeScrnDataXmlBackupPath), Path.GetFullPath(m_opeScrnDataXmlFilePath));
                        }

                        // Searches, printers, scanners and the selected printer are not carried
                        // across a restart; only the order lists survive, with their transient
                        // fields reset below.
                        XmlAccess.XMLFile2Struct<OpeScrnInfo>(Path.GetFullPath(m_opeScrnDataXmlFilePath), out opeScrnData);
                        opeScrnData.orderSearch.Clear();
                        opeScrnData.printer.Clear();
                        opeScrnData.resultMode = eOpeScreenOrderResultDispMode.RESULT;
                        opeScrnData.scanner.Clear();
                        opeScrnData.selectedPrinter = 0;
                        // Selections in the saved order list are cleared so no row comes back
                        // pre-selected.
                        if (opeScrnData.orderResult.Count > 0)
                        {
                            for (int ii = 0; ii < opeScrnData.orderResult.Count; ii++)
                                opeScrnData.orderResult[ii].SelectFlag = 0;
                        }
                        if (opeScrnData.orderInProcess.Count > 0)
                        {
                            // Orders that were in progress are restored as temporarily stopped,
                            // with their outputs, addresses, papers, judge, print and media values
                            // and counts emptied, so they have to be restarted rather than resumed
                            // mid-run.
                            for (int i = 0; i < opeScrnData.orderInProcess.Count; i++)
                            {
                                opeScrnData.orderInProcess[i].SelectFlag = 0;
                                opeScrnData.orderInProcess[i].status_Disp = eOpeScreenOrderStatus.TEMP_STOP;
                                opeScrnData.orderInProcess[i].status_Proc = eOpeScreenOrderStatus.TEMP_STOP;
                                opeScrnData.orderInProcess[i].Output.Clear();
                                opeScrnData.orderInProcess[i].ipAddress.Clear();
                                opeScrnData.orderInProcess[i].paper.Clear();
                                opeScrnData.orderInProcess[i].JUDGE.value = 0;
                                opeScrnData.orderInProcess[i].PRINT.value = 0;
                                opeScrnData.orderInProcess[i].MEDIA.value = 0;
                                opeScrnData.orderInProcess[i].count = 0;
                                opeScrnData.orderInProcess[i].countAll = 0;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Any failure in the swap, the parse or the reset falls back to a fresh
                        // empty state, so callers always get a non-null opeScrnData.
                        CCommonLog.ctrCommonLog.LogToMemory(0, e.Message);
                        CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, e.StackTrace);
                        CCommonLog.ctrCommonLog.FileOut();

                        opeScrnData = new OpeScrnInfo();
                    }
                }
            }
        }
        /// <summary>
        /// オペレーション画面情報の保存を行う。
        /// </summary>
        public void saveOpeScrnData()
        {
            lock (m_lockObject_LoadSave)
            {
                try
                {
                    // Writes the primary file directly; the backup file read on load is not
                    // produced here.
                    XmlAccess.XMLStruct2File<OpeScrnInfo>(opeScrnData, Path.GetFullPath(m_opeScrnDataXmlFilePath));
                }
                catch (Exception e)
                {
                    // A failed save is only logged in memory and the old file stays as it was.
                    CCommonLog.ctrCommonLog.LogToMemory(0, e.Message);
                    CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, e.StackTrace);

                }
            }
        }
        /// <summary>
        /// オーダーのStart/Stopフラグ更新時に来歴確認用ログを出力する。
        /// </summary>
        /// <param name="b">Stop(false) or Start(true)</param>
        /// <param name="fromCall">操作元のパス</param>
        public void setOrderStartStop(bool b, string fromCall)
        {
            // Start/Stop ペアで送信イベントを発行する必要があるため来歴を出力する
            CCommonLog.opeLog.LogToMemory(3, "[setOrderStartStop() ] : b = "+b.ToString()+" : fromCall = "+fromCall);
            // The log line comes before the assignment so every Start/Stop change is recorded with
            // its caller, even when the value does not change.
            OrderStartStop = b;
        }
	}
}
