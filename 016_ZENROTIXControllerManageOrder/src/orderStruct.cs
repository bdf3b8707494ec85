/*
 * Plain data holders that track an order's output work: print jobs and their per-frame items,
 * print-image and media-output queues, index and price-sheet output, forced ejection, and
 * order-wide settings. Most types are bags of public fields. Their constructors set starting
 * values, such as eEndMark.PROCESSING for a new job or empty lists for collections, so other code
 * can add items at once, while several parameterless constructors leave those lists null. Job
 * records such as tOrderDataPrint and tOrderDataMedia each own a List of item records keyed by
 * print, media or piece numbers. tOrderData_OrderData gathers per-order settings plus helper
 * objects for disk management, printer changes, dispensers and sorting. Only two places do real
 * work: the two-argument tOrderDataPrint constructor reads the all-printer XML to pick a machine
 * type name for its IP address, and CWGPromoPrint parses a type number out of a file name.
 */
using System;
using System.Collections.Generic;

namespace ZENROTIX.Controller.ManageOrder
{
	/// <summary>
	/// プリントオーダ情報格納用構造体(1コマ分乗) tOrderDataPrintOutImage型構造体の中で使用する
	/// </summary>
	public class tOrderDataPrintOutImage_Item
	{
        /// <summary>
        /// プリント番号
        /// </summary>
        public uint Print_No;
        /// <summary>
        /// 状態
        /// </summary>
        public ePrintOutImageItemState state;
        /// <summary>
        /// ピース番号
        /// </summary>
        public uint Piece_ID;
        /// <summary>
        /// ジャッジ番号
        /// </summary>
        public int Judge_No;
        /// <summary>
        /// プリンター番号
        /// </summary>
        public int PrinterNo;
        /// <summary>
        /// ペーパー番号
        /// </summary>
        public int PaperNo;
        /// <summary>
        /// プリント順番号
        /// </summary>
        public int PrintOrderNo;
        /// <summary>
        /// 切出し情報
        /// </summary>
        public tOrderDataCropInfo CropInfo;
        /// <summary>
        /// Gokoh
        /// </summary>
        public bool IsMicroRotate;
        #region EX機能拡張分
        /// <summary>
        /// Frame番号
        /// </summary>
        public ZENROTIX.OutDeviceIf.OutDeviceIf.ePrintSizeSetting PrinterEx_Frame;
        /// <summary>
        /// Set to false by the parameterised constructor; the parameterless one leaves it at the
        /// bool default, which is also false.
        /// </summary>
        public bool PrintImageDeletePossibleFlg;
        #endregion
        /// <summary>
        /// BlankPaper出力有無<0番目：コマ 1番目：索引>
        /// </summary>
        public List<uint> IsBlankImage;
        /// <summary>
        /// 両面プリント面情報
        /// （[0]:コマ面　[1]索引面　[2]裏紙）
        /// </summary>
        public List<uint> Duplex_Printing_Side;
        /// <summary>
        /// フレームごとの仕分け有無
        /// remark:UFサブ機側で、現状の通常出力を仕分しない機能を実現しているので、それ対応項目
        /// </summary>
        public List<bool> CollateFrame;
        /// <summary>
        /// フレームNo
        /// </summary>
        public uint FrameNo;
        /// <summary>
        /// 構造体の初期化を行います
        /// </summary>
        public tOrderDataPrintOutImage_Item()
        {
        }

        /// <summary>
        /// 構造体の初期化を行います
        /// </summary>
        public tOrderDataPrintOutImage_Item(uint pPrintNo, uint pPieceID, int pJudgeNo, int pPrinterNo, int pPaperNo, bool pIsMicroRotate,
                                            ZENROTIX.OutDeviceIf.OutDeviceIf.ePrintSizeSetting pPrinterEx_Frame, List<uint> pIsBlankImage, List<uint> pDuplex_Printing_Side, List<bool> pIsSort, uint pFrameNo)
        {
            // The parameterised constructor copies the scalar arguments straight in and rebuilds
            // each list argument as a new list holding at most its first element. CropInfo is not
            // assigned here and stays null until the caller sets it, and state keeps the enum's
            // zero value.
            this.Print_No = pPrintNo;
            this.Piece_ID = pPieceID;
            this.Judge_No = pJudgeNo;
            this.PrinterNo = pPrinterNo;
            this.PaperNo = pPaperNo;
            // The parameterless constructor leaves PrintOrderNo at 0, so only items built through
            // this constructor carry this marker value.
            this.PrintOrderNo = -2;    // -2：NULL
            this.IsMicroRotate = pIsMicroRotate;
            this.PrinterEx_Frame = pPrinterEx_Frame;
            // FrameNo is stored as given and is independent of Print_No and Piece_ID; nothing here
            // checks that they agree.
            this.FrameNo = pFrameNo;

            // BlankPaper出力有無情報設定
            this.IsBlankImage = new List<uint>();
            // Only index 0 (the frame side) is copied and any later entries are dropped. Example:
            // pIsBlankImage = {1, 0} gives IsBlankImage = {1}, while null or an empty list gives
            // an empty list, so readers must check Count before reading [0].
            if (pIsBlankImage != null && pIsBlankImage.Count >= 1)
            {
                this.IsBlankImage.Add(pIsBlankImage[0]);        // コマ面
            }

            // 両面印刷面情報
            this.Duplex_Printing_Side = new List<uint>();
            // Same first-element copy as IsBlankImage: {2, 1, 0} becomes {2}. The new list is not
            // the caller's list, so later changes to one do not show in the other.
            if (pDuplex_Printing_Side != null && pDuplex_Printing_Side.Count >= 1)
            {
                this.Duplex_Printing_Side.Add(pDuplex_Printing_Side[0]);        // コマ面
            }

            // UFサブ機用フレームごとの仕分け情報
            this.CollateFrame = new List<bool>();
            // pIsSort fills CollateFrame, the only list whose parameter name differs from its
            // field name; again only element 0 is kept, and null or empty input leaves the list
            // empty.
            if (pIsSort != null && pIsSort.Count >= 1)
            {
                this.CollateFrame.Add(pIsSort[0]);        // コマ面
            }

            // NHFplus ファイル管理を行わないのでFalseで初期化( 実際に出力出来なかったたNHFファイルの取得を行わない)
            this.PrintImageDeletePossibleFlg = false;
        }
    }

	/// <summary>
	/// プリント画像出力キュー格納用構造体
	/// </summary>
	public class tOrderDataPrintOutImage
	{
        /// <summary>
        /// ジョブID
        /// </summary>
        public uint Job_ID;
        /// <summary>
        /// 状態
        /// </summary>
        public eEndMark printOutImageEndMark;
        /// <summary>
        /// プリント情報構造体
        /// </summary>
        public List<tOrderDataPrintOutImage_Item> item;
        /// <summary>
        /// IPアドレス
        /// </summary>
        public string ipAddress;
        /// <summary>
        /// 構造体を初期化します
        /// </summary>
        public tOrderDataPrintOutImage()
        {
            // Only item is created here. Job_ID stays 0, printOutImageEndMark keeps the enum's
            // zero value and ipAddress stays null.
            this.item = new List<tOrderDataPrintOutImage_Item>();
        }

        /// <summary>
        /// 構造体を初期化します
        /// </summary>
        public tOrderDataPrintOutImage(uint pJobID)
        {
            // The job constructor starts a new queue entry in PROCESSING with an empty item list,
            // ready for Add calls.
            this.Job_ID = pJobID;
            this.printOutImageEndMark = eEndMark.PROCESSING;
            // ipAddress starts as String.Empty, unlike the parameterless constructor, where it
            // stays null.
            this.ipAddress = String.Empty;
            this.item = new List<tOrderDataPrintOutImage_Item>();
        }
	}
    #region プリント
	/// <summary>
	/// プリント情報格納用構造体
	/// </summary>
	public class tOrderDataPrint_Item
	{
        /// <summary>
        /// プリント番号
        /// </summary>
        public uint Print_No;
        /// <summary>
        /// 状態
        /// </summary>
        public ePrintItemState state;
        /// <summary>
        /// ペーパサイズ
        /// </summary>
		public string PaperName;
		/// <summary>
		/// パスコマか
		/// </summary>
		public bool passKomaFlg;
		/// <summary>
		/// PrintRept
		/// </summary>
		public uint PrintRep;
		/// <summary>
		/// 何枚目のプリントをしているか。
		/// </summary>
		public uint PrintedNum;
		/// <summary>
		/// PieceID
		/// </summary>
		public uint PieceID;
		/// <summary>
		/// コマサイズ
		/// </summary>
		public uint PrintSize;
		/// <summary>
		/// PrintSize == 2(索引)の時に使用するID
		/// </summary>
		public uint IndexID;
		/// <summary>
		/// PrintSize == 2(索引)の時に使用するIndexName
		/// </summary>
		public string IndexName;
        /// <summary>
        /// テンプレート名
        /// </summary>
        public string TemplateName;
        /// <summary>
        /// Gokoh回転出力
        /// </summary>
        public bool IsMicroRotate;
        /// <summary>
        /// CHSID
        /// </summary>
        public uint CHSID;
        /// <summary>
        /// BlankPaper出力有無<0：コマ_正 1：索引_正 2~：コマ索引_逆>
        /// </summary>
        public List<uint> IsBlankImage;
        /// <summary>
        /// 両面プリント面情報
        /// [0]：コマ面
        /// [1]：索引面
        /// [2]：裏紙面
        /// </summary>
        public List<uint> Duplex_Printing_Side;
        /// <summary>
        /// 構造体の初期化を行います
        /// </summary>
        public tOrderDataPrint_Item()
		{
		}

		/// <summary>
		/// 構造体の初期化を行います
		/// </summary>
        public tOrderDataPrint_Item(uint pPrintNo, string pPaperName, ePrintItemState pState, bool pPassKomaFlg,
            uint pPieceID, uint pCHSID, uint pPrintSize, uint pIndexID, string pIndexName, uint pPrintRept, string pTemplateName, bool pIsMicroRotate,
            List<uint> pIsBlankImage, List<uint> pDuplex_Printing_Side)
		{
			// Copies every argument into its field. PrintedNum starts at 0 and PrintRep takes the
			// repeat count passed as pPrintRept, so a new item has printed none of its requested
			// copies.
			this.Print_No = pPrintNo;
			this.PaperName = pPaperName;
			this.state = pState;
			this.passKomaFlg = pPassKomaFlg;
			this.PrintRep = pPrintRept;
			this.PrintedNum = 0;
			this.PieceID = pPieceID;
			this.CHSID = pCHSID;
			// PrintSize, IndexID and IndexName are stored as passed; no check ties the index
			// fields to PrintSize being 2, so callers choose what to pass for frame prints.
			this.PrintSize = pPrintSize;
			this.IndexID = pIndexID;
			this.IndexName = pIndexName;
            this.TemplateName = pTemplateName;
            // TemplateName and IsMicroRotate are copied unchanged; a null pTemplateName stays
            // null.
            this.IsMicroRotate = pIsMicroRotate;

			// Blankpaper出力有無情報設定
			this.IsBlankImage = new List<uint>();
			// Same first-element rule as the print-out item. A null or empty pIsBlankImage leaves
			// IsBlankImage empty, and {0, 1, 1} becomes {0}.
			if (pIsBlankImage != null && 1 <= pIsBlankImage.Count)
			{
				// コマ面
				this.IsBlankImage.Add(pIsBlankImage[0]);
			}

            // 両面印刷面情報
            this.Duplex_Printing_Side = new List<uint>();
            // Only the frame-side value at [0] survives; any index-side or backing-side entries at
            // [1] and [2] in the argument are not copied.
            if (pDuplex_Printing_Side != null && 1 <= pDuplex_Printing_Side.Count)
            {
                // コマ面
                this.Duplex_Printing_Side.Add(pDuplex_Printing_Side[0]);
            }
		}
	}

	/// <summary>
	/// プリントオーダ情報格納用構造体
	/// </summary>
	public class tOrderDataPrint
	{
        /// <summary>
        /// ジョブID
        /// </summary>
        public uint Job_ID;
        /// <summary>
        /// Job-level progress mark. The two-argument constructor sets it to PROCESSING, while the
        /// parameterless one leaves the enum's zero value.
        /// </summary>
        public eEndMark printEndMark;
		/// <summary>
		/// プリントシケット終了コマンドの応答が返って来たら true
		/// </summary>
		public bool		EndJobCommand; 
		/// <summary>
		/// プリントシケット開始コマンドの応答が返って来たら true
		/// </summary>
		public bool		StartJobCommand;
        /// <summary>
        /// プリント停止要求
        /// </summary>
        public bool stop;
        /// <summary>
        /// プリントデータ削除の要求
        /// </summary>
        public bool delete;
        /// <summary>
        /// IPアドレス
        /// </summary>
        public string ipAddress;
        /// <summary>
        /// 当該ジョブを処理するプリンタのタイプ名
        /// </summary>
        public string Custom_MachineTypeName; 

        /// <summary>
        /// プリント情報構造体
        /// </summary>
        public List<tOrderDataPrint_Item> item;

		/// <summary>
		/// 構造体を初期化します
		/// </summary>
		public tOrderDataPrint()
		{
			// The parameterless constructor sets only the two command flags, which are already
			// false by default. item, ipAddress and Custom_MachineTypeName stay null, so the
			// caller must fill them before use.
			this.EndJobCommand		= false;
			this.StartJobCommand	= false;
		}

		/// <summary>
		/// 構造体を初期化します
		/// </summary>
		public tOrderDataPrint(uint pJobID, string pIPAddress)
		{
			// This constructor also resolves the printer type name. ipAddress is assigned before
			// the loop below because the loop compares each printer's first IP address with it;
			// moving the assignment after the loop would compare against null.
			this.Job_ID				= pJobID;
            this.ipAddress          = pIPAddress;
            this.printEndMark       = eEndMark.PROCESSING;
			// stop starts false, and delete keeps its bool default of false, so a new job has no
			// pending stop or delete request.
			this.stop				= false; 
			// item is created empty so print items can be appended straight after construction.
			this.item = new List<tOrderDataPrint_Item>();
            // This fallback name is kept when no printer entry matches the IP address, or, in
            // EZLab mode, when no matching entry has m_FIF_Kind equal to 4.
            this.Custom_MachineTypeName = "dummyPrinter";
            ZENROTIX.Controller.Common.XMLACC.ALLPRNXML ALLPrinterInfo;
            // Called on every construction, with the path returned by
            // Common.CRegAcc.getAllPrinterInfoPath(); ALLPrinterInfo is whatever XMLFile2Struct
            // hands back through its out argument.
            ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLFile2Struct<ZENROTIX.Controller.Common.XMLACC.ALLPRNXML>(Common.CRegAcc.getAllPrinterInfoPath(), out ALLPrinterInfo);
            // Entries are scanned in list order, and the first qualifying one wins because of the
            // break; later entries with the same IP are ignored.
            for (int i = 0; i < ALLPrinterInfo.m_VPrinters_Info.Count; i++)
            {
                // Only element [0] of each entry's IP list is compared, using ordinal string
                // equality, so a printer whose address sits in a later element does not match.
                if (ALLPrinterInfo.m_VPrinters_Info[i].m_VIPAddress[0] == ipAddress)
                {
                    // In EZLab mode a matching IP alone is not enough: the entry must also have
                    // m_FIF_Kind equal to 4, otherwise the scan moves on to later entries.
                    if (Common.RunningMode.IsEZLabMode())
                    {
                        if (ALLPrinterInfo.m_VPrinters_Info[i].m_FIF_Kind == 4)
                        {
                            // Takes the first type name in the matching entry's list and stops the
                            // scan.
                            Custom_MachineTypeName = ALLPrinterInfo.m_VPrinters_Info[i].m_VCustom_MachineTypeName[0];
                            break;
                        }
                    }
                    else
                    {
                        // Outside EZLab mode the first IP match is used whatever its m_FIF_Kind.
                        // Example: with entries A (IP x, kind 1) and B (IP x, kind 4), the name
                        // comes from A normally and from B in EZLab mode.
                        Custom_MachineTypeName = ALLPrinterInfo.m_VPrinters_Info[i].m_VCustom_MachineTypeName[0];
                        break;
                    }
                }
            }
		}
	}
    #endregion

	#region メディア出力
	/// <summary>
	/// メディア出力画像出力キュー格納用構造体の１コマ分
	/// </summary>
	public class tOrderDataMediaOutImage_Item
	{
        /// <summary>
        /// Media_No
        /// </summary>
        public uint Media_No;

        /// <summary>
        /// 状態
        /// </summary>
        public eMediaOutImageItemState state;

        /// <summary>
        /// PieceID
        /// </summary>
        public uint Piece_ID;

        /// <summary>
        /// パスコマ印刷ありかどうか
        /// </summary>
        public bool passKomaFlg;

        /// <summary>
        /// Judge_No
        /// </summary>
        public int Judge_No;

		/// <summary>
		/// 構造体を初期化します
		/// </summary>
		public tOrderDataMediaOutImage_Item()
		{
		}

        /// <summary>
        /// 構造体を初期化します
        /// </summary>
        public tOrderDataMediaOutImage_Item(int pMediaNo, uint pPieceID, bool pPassKomaFlg, int pJudge_No)
        {
            // pMediaNo is cast from int to uint. In the default unchecked context a negative value
            // wraps, so -1 becomes 4294967295.
            this.Media_No = (uint)pMediaNo;
            this.Piece_ID = pPieceID;
            // Every new item starts in OUTPUT_IMAGE_IS_BEING_MADE, whatever arguments are passed.
            this.state = eMediaOutImageItemState.OUTPUT_IMAGE_IS_BEING_MADE;
            this.Judge_No = pJudge_No;
            this.passKomaFlg = pPassKomaFlg;
        }
	}
	/// <summary>
	/// メディア出力情報格納用構造体
	/// </summary>
	public class tOrderDataMediaOutImage
	{
        /// <summary>
        /// ジョブID
        /// </summary>
        public uint Job_ID;
        /// <summary>
        /// Job-level end mark: PROCESSING after the job constructor, the enum's zero value after
        /// the parameterless one.
        /// </summary>
        public eEndMark mediaOutImageEndMark; 

		/// <summary>
		/// メディア出力シケットの各項目を格納するテーブル
		/// </summary>
		public List<tOrderDataMediaOutImage_Item> item;

		/// <summary>
		/// 構造体を初期化します
		/// </summary>
		public tOrderDataMediaOutImage()
		{
		}

		/// <summary>
		/// 構造体を初期化します
		/// </summary>
		public tOrderDataMediaOutImage(uint pJobID)
		{
			// The parameterless constructor above leaves item null; this one creates an empty list
			// so items can be added at once.
			this.Job_ID					= pJobID;
			this.mediaOutImageEndMark	= eEndMark.PROCESSING;
			this.item					= new List<tOrderDataMediaOutImage_Item>();
		}
	}
    #endregion

    #region メディア
    /// <summary>
    /// メディア情報格納用構造体の１コマ分
    /// </summary>
    public class tOrderDataMedia_Item
    {
        /// <summary>
        /// Media_No
        /// </summary>
        public uint Media_No;

        /// <summary>
        /// 構造体を初期化します
        /// </summary>
        public tOrderDataMedia_Item()
        {
        }

        /// <summary>
        /// 構造体を初期化します
        /// </summary>
        public tOrderDataMedia_Item(uint pMediaNo)
        {
            // Stores the media number; the parameterless constructor leaves it at 0.
            this.Media_No = pMediaNo;
        }
    }

	/// <summary>
	/// メディア出力情報格納用構造体
	/// </summary>
	public class tOrderDataMedia
	{
        /// <summary>
        /// ジョブID
        /// </summary>
        public uint Job_ID;
        /// <summary>
        /// End mark for the media job, set to PROCESSING only by the one-argument constructor.
        /// </summary>
        public eEndMark mediaEndMark;
        /// <summary>
        /// 構造体
        /// </summary>
        public List<tOrderDataMedia_Item> item;
        /// <summary>
        /// Counter set to 0 by the job constructor; nothing in this type changes it afterwards.
        /// </summary>
        public uint LabelIndexPrintedNum;

		/// <summary>
		/// 構造体を初期化します
		/// </summary>
		public tOrderDataMedia()
		{
		}

		/// <summary>
		/// 構造体を初期化します
		/// </summary>
		public tOrderDataMedia(uint pJobID)
		{
			// A new media job starts in PROCESSING with an empty item list and a zero label index
			// counter.
			this.Job_ID			    = pJobID;
			this.mediaEndMark	    = eEndMark.PROCESSING;
            this.item               = new List<tOrderDataMedia_Item>();
            this.LabelIndexPrintedNum = 0;
		}
	}
	#endregion
	
	#region 出力状態管理
	/// <summary>
	/// 索引状態を格納する構造体
	/// </summary>
    public class tOrderIndexState
    {
        /// <summary>
        /// Index identifier supplied by the one-argument constructor; 0 after the parameterless
        /// one.
        /// </summary>
        public uint Index_ID;
        /// <summary>
        /// Per-index state. Entries built with an ID start at INDEX_IMAGE_IS_BEING_MADE; otherwise
        /// it keeps the enum's zero value.
        /// </summary>
        public eIndexState state;
        /// <summary>
        /// 出力画像作成完了?
        /// </summary>
        public bool OutputPtintImageComplete;

        /// <summary>
        /// 構造体を初期化します
        /// </summary>
        public tOrderIndexState()
        {
        }
        /// <summary>
        /// 構造体を初期化します
        /// </summary>
        public tOrderIndexState(uint pIndexID)
        {
            // Starts an index in its first state with the output-image flag cleared, so both
            // values are set explicitly rather than left to defaults.
            this.Index_ID = pIndexID;
            this.state = eIndexState.INDEX_IMAGE_IS_BEING_MADE;
            this.OutputPtintImageComplete = false;
        }
    }
	#endregion

    #region β0032991 索引番号に関する情報を払い出す為に使用する構造体

    /// <summary>
    /// 索引番号に関する情報を払い出す為に使用する構造体
    /// </summary>
    public class tOrderDataBetaIndex
    {
        ///<summary>オーダのジョブID</summary>
        public uint JobID;
        ///<summary>払出し先となるプリンタのIPアドレス</summary>
        public string ipAddress;

        ///<summary>ピース全体の総枚数</summary>
        public int PieceNum;
        ///<summary>全ピースにおける各ピースの総枚数(数値はPieceID)</summary>
        public List<int> FrameNum;
        ///<summary>払い出す必要のある索引枚数</summary>
        public int IndexPrintNum;
        ///<summary>払い出し完了枚数の管理</summary>
        public int IndexPrintCount;
        ///<summary>構造体</summary>
        public List<tOrderDataBetaIndex_Item> item;

        ///<summary>構造体を初期化します</summary>
        public tOrderDataBetaIndex()
        {
            // Only FrameNum is created. item stays null until the caller assigns a list, and
            // PieceNum, IndexPrintNum and IndexPrintCount start at 0.
            FrameNum = new List<int>();
        }
    }
    /// <summary>
    /// 索引番号に関する情報を払い出す為に使用する構造体
    /// tOrderDataBetaIndexの中身
    /// </summary>
    public class tOrderDataBetaIndex_Item
    {
        ///<summary>索引番号取得対象の為、0始まりの連番</summary>
        public uint PieceID;
    }

    #endregion

    # region ラベル索引機能対応 

    /// <summary>
    /// Priceシート出力情報格納用構造体
    /// </summary>
    public class tOrderDataPricePrint
    {
        /// <summary>
        /// オーダID
        /// </summary>
        public string OrderID;
        /// <summary>
        /// ジョブID
        /// </summary>
        public uint JobID;
        /// <summary>
        /// A plain bool end flag, unlike the eEndMark used by the other job types; it starts false.
        /// </summary>
        public bool PricePrintEndMark;

        /// <summary>
        /// プリントシケット終了コマンドの応答が返って来たら true
        /// </summary>
        public bool EndJobCommand;

        /// <summary>
        /// プリント停止要求
        /// </summary>
        public bool IsStop;

        /// <summary>
        /// プリントデータ削除の要求
        /// </summary>
        public bool IsDelete;

        /// <summary>
        /// IPアドレス
        /// </summary>
        public string IPAddress;

        /// <summary>
        /// 当該ジョブを処理するプリンタのタイプ名
        /// </summary>
        public string Custom_MachineTypeName;

        /// <summary>
        /// プリント情報構造体
        /// </summary>
        public List<tOrderDataPricePrint_Item> Item;

        /// <summary>
        /// Practic印刷か MultiSerch印刷か
        /// </summary>
        public ePrintType PrintType;
        /// <summary>
        /// 伝票出力設定
        /// </summary>
        public Common.ePriceSetting PriceSetting;
        /// <summary>
        /// 伝票出力が何枚目か
        /// </summary>
        public uint PricingSheetPrintedNum;
        /// <summary>
        /// Paper name for this price print job, null until assigned.
        /// </summary>
        public string PaperName;
        //Retry印刷用の退避項目
        public uint PrintNo; 
        /// <summary>
        /// state uses ePriceState, which is separate from the ePrintItemState held by each entry in
        /// Item.
        /// </summary>
        public ePriceState state;
        public string OutImgPath;
        public uint PrintRept;
        /// <summary>
        /// Output image width and height that go with OutImgPath; both start at 0 and are never
        /// computed in this type.
        /// </summary>
        public uint OutImageW;
        public uint OutImageH;
        /// <summary>
        /// Two separate tax figures; nothing in this type derives one from the other.
        /// </summary>
        public uint Tax;
        public uint TaxWithoutMOut;
        /// <summary>
        /// Both flags start false, since the constructor does not set them.
        /// </summary>
        public bool IsMOutAbort;    // mOutPrint確認Dialogで印刷Cancelされた
        public bool Is3AEFRecv;     // 3AEF(完了通知)受信済みか
        /// <summary>
        /// 割引シート付ラベルか
        /// </summary>
        public bool IsLblWithPrc = true;
        /// <summary>
        /// 構造体を初期化します
        /// </summary>
        public tOrderDataPricePrint()
        {
            // Creates the Item list. IsLblWithPrc gets true from its field initializer, which runs
            // before this body, and every other field keeps its type default.
            Item = new List<tOrderDataPricePrint_Item>();
        }
    }

    /// <summary>
    /// Priceシート情報格納用構造体
    /// </summary>
    public class tOrderDataPricePrint_Item
    {
        /// <summary>
        /// プリント番号
        /// </summary>
        public uint Print_No;

        /// <summary>
        /// 状態
        /// </summary>
        public ePrintItemState State;

        /// <summary>
        /// ペーパサイズ
        /// </summary>
        public string PaperName;

        /// <summary>
        /// 構造体の初期化を行います
        /// </summary>
        public tOrderDataPricePrint_Item()
        {
        }
    }

    /// <summary>
    /// プリントサイズごとのコマ数(ラベル索引機能対応)
    /// </summary>
    public class tOrderPrintSizeCount
    {
        /// <summary>
        /// Cサイズのコマ数
        /// </summary>
        public uint CSizeCount;
        /// <summary>
        /// Pサイズのコマ数
        /// </summary>
        public uint PSizeCount;
        /// <summary>
        /// Hサイズのコマ数
        /// </summary>
        public uint HSizeCount;

        /// <summary>
        /// 構造体の初期化を行います
        /// </summary>
        public tOrderPrintSizeCount()
        {
        }

    }

    /// <summary>
    /// 救済ラベル索引画像出力情報格納用構造体
    /// </summary>
    public class tOrderDataLabelIndexItems
    {
        /// <summary>
        /// オーダID
        /// </summary>
        public string strOrderID;

        /// <summary>
        /// Display form of the order number, kept next to strOrderID; null until assigned.
        /// </summary>
        public string Order_No_Disp;

        /// <summary>
        /// メディア出力用XMLパス
        /// </summary>
        public string strMediaOutXmlFilePath;

        /// <summary>
        /// 構造体を初期化します
        /// </summary>
        public tOrderDataLabelIndexItems()
        {
        }
    }

    /// <summary>
    /// オーダのラベル索引情報
    /// </summary>
    public class COrderLabelIndexInfo
    {
        /// <summary>
        /// Requested label index count, set to 0 by the constructor.
        /// </summary>
        public int ReqLabenIndexNum;
        /// <summary>
        /// Completed label index count, also starting at 0.
        /// </summary>
        public int CompleteLabenIndexNum;
        /// <summary>
        /// Event message held for this order; the constructor leaves it null.
        /// </summary>
        public ZENROTIX.Controller.ManageQueue.EventMessagePrintLabelindexByOrder event3081;
        public COrderLabelIndexInfo()
        {
            ReqLabenIndexNum = 0;
            CompleteLabenIndexNum = 0;
        }
    }

    #endregion

    // コマイメージの切り出し+回転+反転に関しての情報
    public class tOrderDataCropInfo
    {
        // [0]：上端 [1]：左端 [2]：下端 [3]：右端
        public int[] CropRect;
        /// <summary>
        /// rotate, Tilt and cdRotate are plain integers with no range check here, and all start at
        /// 0.
        /// </summary>
        public int rotate;
        public int Tilt;        // 画面回転
        //　CD→CD書き込み時に画像を後から回転させる必要があるので追加。
        //　但しDl3600のほうはDl370,DL350とは異なり出力画像の90度回転を全てDLで処理しているので、cd作成時には通常の画面回転情報を参照すればよい
        public int cdRotate;        // CD作成時回転角度

        /// <summary>
        /// After construction CropRect always has four elements, so indexes 0 to 3 are valid
        /// without a length check; all four start at 0.
        /// </summary>
        public tOrderDataCropInfo() 
        {
            CropRect = new int[4];
        }
    }


    /// <summary>
    /// 強制排出の際に利用するペーパーリストスタック
    /// </summary>
    public class ForcingOutKomaList
    {
        /// <summary>
        /// The parameterless constructor leaves every field at its default, so PaperName is null
        /// and PaperWidth is 0.
        /// </summary>
        public ForcingOutKomaList() { }
        /// <summary>
        /// Sets the paper name and width and explicitly nulls OutIPAddress and Ext, which by the
        /// field docs means no restriction on those.
        /// </summary>
        public ForcingOutKomaList(string pPaperName, int pPaperWidth)
        {
            this.PaperName = pPaperName;
            this.PaperWidth = pPaperWidth;
            this.OutIPAddress = null;
            this.Ext = null;
        }

        /// <summary>
        /// ペーパー名
        /// NULLであれば指定なし
        /// 000.jpg	  コマサイズL判
        /// 001.jpg	  ワイド判
        /// 002.jpg	  コマサイズＫサイズ
        /// 003.jpg	  コマサイズサイド判
        /// </summary>
        public string PaperName;
        /// <summary>
        /// 強制排出コマのペーパー幅
        /// </summary>
        public int PaperWidth;
        /// <summary>
        /// 出力IPアドレス
        /// NULLであれば指定なし
        /// </summary>
        public string OutIPAddress;
        /// <summary>
        /// PrinterNo and PaperNo are set by neither constructor and start at 0.
        /// </summary>
        public int PrinterNo;
        public int PaperNo;

        /// <summary>
        /// 選択するペーパーの拡張子を指定する（png,~jpg~）
        /// NULLであれば弾かない
        /// </summary>
        public string Ext;
    }

    /// <summary>
    /// Per-frame data carried with an event: order, piece and frame numbers, a judge mode, a roll
    /// count and a media kind.
    /// </summary>
    public class tOrderData_EventData
    {
        public string Order_ID;
        public uint Piece_ID;
        public uint Frame_No;
        public Common.eAcquireItemJudgeMode JudgeMode;
        public uint Frame_Amount;       // 0:None 1～5：ロール数
        public Common.eAcquireItemMedia Media;       // 0:E4 1:E5やＧ判 2:ＫＬ判 3:特殊1 4:特殊2 5:ＰＨＬ 6:Ｍｉｎｉ

        /// <summary>
        /// The constructor sets nothing, so Order_ID stays null and every number and enum starts at
        /// 0.
        /// </summary>
        public tOrderData_EventData()
        {
        }
    }

    /// <summary>
    /// オーダー単位で与えられる情報
    /// </summary>
    public class tOrderData_OrderData
    {
        //注文ID
        public string Order_ID;
        /// <summary>
        /// 表示用オーダーNO
        /// </summary>
        public string Order_No_Disp;

        public uint PrintChNo; //0:CH1, 1:CH2, 2:CH3, 3:CH4
        public uint Printtype; //0:Normal, 1:PRACTIC, 2:C256, 3:ALL, 4:MULTI SEARCH  常に0　2008/5/13
        /// <summary>
        /// Starts at 0; the constructor does not set it.
        /// </summary>
        public uint TotalFrameCount;
        /// <summary>
        /// 処理を優先するか
        /// </summary>
        public ManageQueue.eWholeDataPriority priority;
        /// <summary>
        /// 優先度設定時の優先処理の種類
        /// </summary>
        public uint OcPriorityType;
        /// <summary>
        /// スケジュール表示時間
        /// </summary>
        public DateTime scheduleTime;
        /// <summary>
        /// 現在時刻
        /// 未使用
        /// </summary>
        public DateTime nowTime;
        public uint OutMediaLaunch;    // 0:None 1:Auto 2:Manual Launch 3:FullSBS
        public string Src_Host_Name;     //BorF30x、DL501, DL350あるいは 0(BH)（Common.Main_FunctionModeで判明するため取得しない）
        public uint Order_Operation; // 0:manual 1:semi-Automatic 2:Auto
        public uint Order_Memory;    // 0:Normal Mode 1:Zoom Mode

        public Common.eAllPath ePassKomaPrint; // 0:None 1:Prefix 2:Suffix
        public Common.eOnOff OutPrintSw;     // 0:No 1:Yes
        /// <summary>
        /// OutIndexSw, OutMediaSw and TestPrintSw use the same eOnOff type and keep its zero value,
        /// whereas OutPriceSheetSw is set to ON by the constructor.
        /// </summary>
        public Common.eOnOff OutIndexSw;
        public Common.eOnOff OutMediaSw;
        public Common.eOnOff TestPrintSw;
        public Common.eOnOff OutPriceSheetSw;
        /// <summary>
        /// EzLabOutMediaSW and EzLabOutPrintSW are plain uint switches rather than eOnOff, and both
        /// start at 0.
        /// </summary>
        public uint EzLabOutMediaSW;
        public uint EzLabOutPrintSW;
        public bool OutCTMediaSW;
        /// <summary>
        /// PieceIDStart and PieceIDEnd start at -1 and PieceIDCount at 0, so a freshly built order
        /// has no piece range until these are filled in.
        /// </summary>
        public int PieceIDStart;
        public int PieceIDEnd;
        public int PieceIDCount;
        /// <summary>
        /// Media output repeat count; starts at 0 since the constructor does not set it.
        /// </summary>
        public uint OutMediaRept;
        public string   OutMediaServiceName;    // 0:Normal 2:Priority etc. Standard:Standlard Rendering
        public int    Size_W;                //幅サイズ [mm] / 割り切れた
        public int    Size_H;                //高サイズ [mm] / 割り切れた
        public int MediaOutimageQuality;    // mediaディスクデバイスへの出力形式  品質向上 = 0, 夏期(高圧縮) = 1
        public int    MediaOutDevice;        // mediaディスクデバイスへの出力形式  内蔵MO（MD1) = 0, 内蔵CD＋内蔵MO(MD3) = 1, 外付けCD（MD2） = 2, もう機種は2013年現在サポートされていない
        public int    MediaOutMediaType;     // mediaディスクデバイスへの出力形式  1.44mbFD = 0, ZIP100MB = 1, CD-R = 2, CF = 3, ORG = 4, HiMD   = 5, CD-RW = 6);
        public int    MediaOutFormat;        // mediaディスクデバイスへの出力形式  BMP = 0, JPG = 1, TIF = 2, ORG = 3, PNG = 4
        public int    MediaOutThumbnail;    // mediaディスクデバイスへの出力形式  PLP = 0, ３者 = 1 （オーダ別縮小インデックスＣＤで使用される）
        public int    SavePassFrame;        // パスコマを保存するか否か０：残さない　１：残す
        public bool IsPictureCD;    // PictureCDかどうか  かぶせ画像はPictureCDになる
        public string PictureCDVolume;     // OrderIDそのまま

        public string logoFilePath;         //CDロゴ画像ファイルまでのパス

        public int bPrintLabel;//全てのオーダで1:使う。　2008/5/12
        /// <summary>
        /// LabelTemplateName and LabelSection are not set by the constructor and stay null.
        /// </summary>
        public string LabelTemplateName;
        public string LabelSection;

        /// <summary>
        /// Media出力を行った場合の以下返還後保持された画像情報
        /// </summary>
        public OutImgForm4Media PrnImageInfo;
        public int OutImageForm;    //コンポジット画像出力フォーマット　拡張子で表現
        public int        bFilmCorrect;//CC + C41用(DL3500からは出さない) *
        public string SaveCompositeImage;// *://P900バックアップファイルへのオーダオリジナル出力を行うフラグ
        public bool AlreadySaveCompositeImageAllPassDialog;//オールパス時の画像保存ダイアログを出したかどうか

        //ラベル索引印刷は何もしない。
        public string labelIndexPrinter;
        /// <summary>
        /// labelIndexPrinter and labelIndexPaper start as the placeholder "---" rather than empty
        /// or null.
        /// </summary>
        public string labelIndexPaper;
        /// <summary>
        /// Starts at 0 through the constructor.
        /// </summary>
        public uint LabelIndexPrintedNum;

        /// <summary>
        /// Media変換に渡すコマンドオーダXMLのパス
        /// </summary>
        public string strCmdOdrXmlPath;
        /// <summary>
        /// Frame-level command XML path; like strCmdOdrXmlPath, it starts as String.Empty.
        /// </summary>
        public string strCmdFrmXmlPath;

        /// <summary>
        /// 予約待ち状態フラグ
        /// </summary>
        public bool IsReserveOrder;

        /// <summary>
        /// Starts false alongside IsReserveOrder.
        /// </summary>
        public bool IsReserveDevelopOnly;

        /// <summary>
        /// InfoSenseNextPath通知用イベントメッセージ
        /// </summary>
        public ManageQueue.EventMessagePathOrderID evNPDetOrder;

        /// <summary>
        /// OrderStampを保持+オーダID渡してキュー一覧画面で出したぱni
        /// </summary>
        public List<int> PrintMenuNo;

        /// <summary>
        /// NHFPath
        /// </summary>
        public string   NHF_Plus_Folder;

        /// <summary>
        /// 場面情報再取得情報
        /// SD370/SD500は場面情報が含まれていないのでNextPathから取得
        /// </summary>
        public tWGOrderInfo WGOrderInfo;

        /// <summary>
        /// IPC3連携対応項目
        /// ADFの判定結果
        /// </summary>
        public List<uint> IPC3C58_Judge_Method;

        /// <summary>
        /// ジョブ制御で制御されるコマンドを使用しない出力先パス
        /// </summary>
        public List<string> EzLabMediaOutPath;

        /// <summary>
        /// IPS機能0x80かで強制設定される出力枚数
        /// </summary>
        public uint FixedMediaOutNum;

        /// <summary>
        ///  ピース単位でドラレコが作成されたかどうか
        /// </summary>
        public bool IsDevelopmentComp;

        /// <summary>
        /// 存在しているオーダの上書きであるか
        /// </summary>
        public bool IsUpdateOrder;

        /// <summary>
        ///  複数媒体オーダであるかどうか
        /// </summary>
        public bool IsPluralMediaOrder;

        /// <summary>
        ///  複数媒体オーダの際の元本オーダID
        /// </summary>
        public string OriginalOrderID;

        /// <summary>
        ///  複数媒体オーダの際の媒体内出力コマ数
        /// </summary>
        public uint MediaOutKomaNum;

        /// <summary>
        ///  出力枚数
        /// </summary>
        public uint MediaOutNum;

        /// <summary>
        /// 「出力に失敗したコマを含む」が含まれるオーダであるかどうか
        /// </summary>
        public bool IsMediaError;

        /// <summary>
        /// Created by the constructor, so it is not null right after construction.
        /// </summary>
        public CInpIInfo        inpIInfo;

        /// <summary>
        /// Duplex printing sort entries, one CDuplexPrintingInfo per sort number; the list starts
        /// empty.
        /// </summary>
        public List<CDuplexPrintingInfo> DuplexPrintingInfo;

        /// <summary>
        /// HDD管理.
        /// </summary>
        public CHDDiskManagement    diskManagement;

        /// <summary>
        /// ラベル索引オーダ判定
        /// メディア表書きでのみ使用するフラグです。
        /// </summary>
        public bool IsLabelIndexOrder;

        /// <summary>
        /// Not set by the constructor; starts at 0.
        /// </summary>
        public uint Distribution_Unit;

        /// <summary>
        /// 本体オーダタイプ
        /// </summary>
        public ZENROTIX.OutDeviceIf.OutDeviceIf.eMediaOutOrderType mediaOutOrderType;
        //  メディア変換処理を行う際に使用しているが,eAcquireType_PPでは概念が異なっているため存在しない項目
        //  流用することが殆どになったので，mediaOutOrderTypeを新規に用意

        /// <summary>
        /// デジタルネガから生成された（オーダ登録済み）オーダか否か
        /// </summary>
        public uint Order_Register_Kind;

        /// <summary>
        /// 入力画像の使用有無
        /// </summary>
        public uint UseInputImage;

        /// <summary>
        /// プリンタ切替に関する管理情報
        /// </summary>
        public CChangePrinterManagement changePrinterManagement;

        // ISO直接取得時のFAD仕様変更対応
        private bool m_bFAD = false;
        /// <summary>get : this.m_bFAD / set : this.m_bFAD</summary>
        public bool IsFAD
        {
            // Plain wrapper over the private m_bFAD field with no extra logic; the value starts
            // false.
            get { return this.m_bFAD; }
            set { this.m_bFAD = value; }
        }

        /// <summary>
        /// 投入機情報
        /// </summary>
        public CDispenserInfo DispenserInfo;

        /// <summary>
        /// 分類単位分でオーダを分ける
        /// </summary>
        public List<CSortJobInfo> SortJobInfos;

        /// <summary>
        /// 伝票出力トライ回数
        /// </summary>
        public int PriceSheetTryCount;


        /// <summary>
        /// WGE9で使用する用途で利用される6桁の値。 ※同梱出力で使用。
        /// </summary>
        public uint ProcessStatus;

        /// <summary>
        /// EZSM217-3対応
        /// </summary>
        public CEzsmInfo EzsmInfo;

        /// <summary>
        /// フォトブック補正オーダか否か
        /// </summary>
        public bool IsPhotoBookCorrectOrder;

        /// <summary>
        /// CT_Order_Folder and CT_Order_Info_INI_Path both start as String.Empty.
        /// </summary>
        public string CT_Order_Folder;

        public string CT_Order_Info_INI_Path;

        /// <summary>
        /// 印刷物出力用情報保持用構造体
        /// </summary>
        public CWGPromoPrint WGPromoPrint;

        /// <summary>
        /// EZiSClickプロトにおける合焦オーダ向けのメッセージを払い出しするにあたって必要となる情報を保持
        /// </summary>
        public CEZiSClickInfo EZiSClickInfo;
        /// <summary>分類者か仕分者を選択するための設定値 分類単位で1つの値を保持</summary>
        public uint SorterNum;

        /// <summary>
        /// Starts at 0 through the constructor.
        /// </summary>
        public uint SortPrintTray;

        /// <summary>
        /// EZQA_orderGUID starts as an empty literal and EZQA_Blk as a new BulkuploadXml.
        /// </summary>
        public string EZQA_orderGUID;
        public Common.XMLACC.BulkuploadXml EZQA_Blk;

        /// <summary>
        /// Sets defaults so that most reference members can be used without null checks: lists and
        /// helper objects are created, path strings start empty, IsUpdateOrder starts true and
        /// OutPriceSheetSw starts ON. Members it does not touch keep their type defaults; for
        /// example, Order_ID, Src_Host_Name and LabelTemplateName stay null, and scheduleTime stays
        /// DateTime.MinValue.
        /// </summary>
        public tOrderData_OrderData()
        {
            IsPictureCD = false;
            PictureCDVolume = string.Empty;
            logoFilePath = string.Empty;
            PrintMenuNo = new List<int>();
            OutPriceSheetSw = Common.eOnOff.ON;
            strCmdOdrXmlPath = string.Empty;
            strCmdFrmXmlPath = string.Empty;
            IsReserveOrder = false;
            // evNPDetOrder is created and its MessageID is set to EvtMsg.NONE, so a fresh order
            // holds a message object with that ID rather than null.
            evNPDetOrder = new ManageQueue.EventMessagePathOrderID();
            evNPDetOrder.MessageID = ManageQueue.EvtMsg.NONE;
            IsReserveDevelopOnly = false;
            // ePassKomaPrint starts at eAllPath.NONE.
            ePassKomaPrint = Common.eAllPath.NONE;
            WGOrderInfo = new tWGOrderInfo();
			OutCTMediaSW = false;
			LabelIndexPrintedNum = 0;
            EzLabMediaOutPath = new List<string>();
			// These two placeholders are the only strings set to a non-empty value here.
			labelIndexPrinter = "---";
			labelIndexPaper = "---";
            // PrnImageInfo is created with both print sizes at 0.
            PrnImageInfo = new OutImgForm4Media();
            OutImageForm = 0;
            MediaOutFormat = 0;
            FixedMediaOutNum = 0;
            IsDevelopmentComp = false;
            MediaOutNum = 0;
            // IsUpdateOrder is the one bool this constructor sets to true; every other flag it
            // sets starts false.
            IsUpdateOrder = true;
            IsPluralMediaOrder = false;
            OriginalOrderID = string.Empty;
            MediaOutKomaNum = 0;
            IsMediaError = false;
            inpIInfo = new CInpIInfo();
            DuplexPrintingInfo = new List<CDuplexPrintingInfo>();
            diskManagement = new CHDDiskManagement();
            IsLabelIndexOrder = false;
            // mediaOutOrderType starts at NORMAL.
            mediaOutOrderType = ZENROTIX.OutDeviceIf.OutDeviceIf.eMediaOutOrderType.NORMAL;
            Order_Register_Kind = 0;
            UseInputImage = 0;
            changePrinterManagement = new CChangePrinterManagement();
            // Both ends of the piece range start at -1, with a count of 0.
            PieceIDStart = -1;
            PieceIDEnd = -1;
            PieceIDCount = 0;
            PriceSheetTryCount = 0;
            // DispenserInfo, SortJobInfos, EzsmInfo, WGPromoPrint and EZiSClickInfo are all
            // created here, each with its own constructor defaults.
            DispenserInfo = new CDispenserInfo();
            SortJobInfos = new List<CSortJobInfo>();
            ProcessStatus = 0;
            EzsmInfo = new CEzsmInfo();
            IPC3C58_Judge_Method = new List<uint>();
            IsPhotoBookCorrectOrder = false;
            CT_Order_Folder = string.Empty;
            CT_Order_Info_INI_Path = string.Empty;
            WGPromoPrint = new CWGPromoPrint();
            EZiSClickInfo = new CEZiSClickInfo();

            SorterNum = 0;

            SortPrintTray = 0;

            EZQA_orderGUID = "";
            EZQA_Blk = new Common.XMLACC.BulkuploadXml();
        }
    }
    /// <summary>
    /// Per-order state for INP cancel handling, held by tOrderData_OrderData through inpIInfo.
    /// </summary>
    public class CInpIInfo
    {
        /// <summary>
        /// SD370を通ったオーダかどうか
        /// </summary>
        public bool IsInpIFlg;

        /// <summary>
        /// 該当オーダのOrderChangeを受信、もしくは受信相当の操作が行われたか
        /// とりあえずはαシロキツーではOrderChangeが来ないので、暫定対応策の一つとしてPanelSoftの
        /// 代わりになるべき操作が行われたかどうかを意味するフラグ
        /// Playのキャンセル操作（SCANNER_CAL_NG_DE_ESCAPE送信）を行う事で成り立つ
        /// 但し、PlayのCancelは強制出力1枚目のみ可能な処置。2枚目以降の強制出力分については考慮しない
        /// なお、上記の本来の趣旨と異なるCancel制御に関し、委前回答を台本で得られた為最終対応とする
        /// </summary>
        public bool IsInpRcvIFlg;

        /// <summary>
        /// Starts at 1 rather than 0; see the constructor.
        /// </summary>
        public uint PieceID;

        /// <summary>
        /// 今回キャンセルするINPコマのフレーム番号
        /// 要求を受けるまでINPコマが１つの複数枚オーダの場合
        ///  １枚目のINPコマをCancelすることを決めたら、２枚目以降を強制出力されても
        ///  問題ないので0。
        /// </summary>
        public int InpCancel_ReqFrameNo;

        /// <summary>
        /// 暫定xmlファイルを設定済みか
        /// </summary>
        public bool IsSetTmpCancelXml;
        /// <summary>
        /// Sets PieceID to 1 and every flag, plus the cancel frame number, to false or 0.
        /// </summary>
        public CInpIInfo()
        {
            IsInpIFlg = false;
            InpCancel_ReqFrameNo = 0;
            PieceID = 1;
            IsSetTmpCancelXml = false;
            IsInpRcvIFlg = false;
        }
    }


    /// <summary>
    /// ディスク管理情報
    /// </summary>
    [System.Xml.Serialization.XmlInclude(typeof(ManageQueue.EventMessageOutputImage))]
    [System.Xml.Serialization.XmlInclude(typeof(ManageQueue.EventMessageNhfPlusPieceInfo))]
    [System.Xml.Serialization.XmlInclude(typeof(ManageQueue.EventMessageNhfPlusFrameInfo))]
    [System.Xml.Serialization.XmlInclude(typeof(ManageQueue.EventMessagePathOrderID))]
    public class CHDDiskManagement
    {
        /// <summary>
        /// 読みっぱなしを意図的に放置しているオーダであるか
        /// </summary>
        public bool IsErrOrder;
        /// <summary>
        /// 仕掛中に削除処理が行われた失敗コマの情報
        /// （一時的に即時削除可能のフラグがLOCKになったMSG群の格納場所）
        /// </summary>
        public List<Object> AcquireMesInfo;
        /// <summary>
        /// このオーダに紐付くコマ情報の削除を打診したか
        /// </summary>
        public bool IsDelete;

        /// <summary>
        /// Starts with no error flag, no delete request and an empty list. The XmlInclude
        /// attributes on the class let XmlSerializer handle the listed message types when they are
        /// stored as Object in AcquireMesInfo.
        /// </summary>
        public CHDDiskManagement()
        {
            IsErrOrder = false;
            AcquireMesInfo = new List<Object>();
            IsDelete = false;
        }
    }

    /// <summary>
    /// 場面情報保持用構造体
    /// </summary>
    public class tWGOrderInfo
    {
        /// <summary>
        /// OrderType, FilmType and the two sub-order numbers start at 0, and OrderRefID stays null.
        /// </summary>
        public uint OrderType;
        public uint FilmType;
        public uint SubOrderNumber;
        public uint TotalSubOrderNumber;
        public string OrderRefID;
        public List<string> ISOImagePath;

        public tWGOrderInfo()
        {
            // Only ISOImagePath is created, as an empty list.
            ISOImagePath = new List<string>();
        }
    }

    /// <summary>
    /// Print height and width carried for media output; both are set to 0 by the constructor.
    /// </summary>
    public class OutImgForm4Media
    {
        public int  PrnSize_H;
        public int  PrnSize_W;
        public OutImgForm4Media()
        {
            this.PrnSize_H = 0;
            this.PrnSize_W = 0;
        }
    }

    /// <summary>
    /// Holds one in-order sort number for duplex printing. The parameterless constructor sets it to
    /// 0 and the other to the given value.
    /// </summary>
    public class CDuplexPrintingInfo
    {
        /// <summary>
        /// オーダ内分類番号
        /// </summary>
        public uint Sorting;
        public CDuplexPrintingInfo()
        {
            Sorting = 0;
        }
        public CDuplexPrintingInfo(uint pSorting)
        {
            this.Sorting = pSorting;
        }
    }

    /// <summary>
    /// プリンタ切替に関する情報を保持する構造体
    /// </summary>
    public class CChangePrinterManagement
    {
        public bool isChangePrinterProcessing;

        /// <summary>
        /// Counter entries for normal prints, one per CHSID; see CChangePrinterNormalPrintCount.
        /// </summary>
        public List<CChangePrinterNormalPrintCount> ChangePrinterNormalPrintCount;

        public uint totalLabelIndexPrintedNum;

        /// <summary>
        /// These three address strings start as String.Empty through the constructor.
        /// </summary>
        public string changedNormalIPAddress;
        public string changedLabelIPAddress;
        public string changedPriceIPAddress;

        public List<OutDeviceIf.OutDeviceRenveRex.EventMessageCopyResult> tEventMessageCopyResult;
        public List<ManageQueue.EventMessageConfirmationDisp> tEventMessageConfirmationDisp;
        public List<ManageQueue.EventMessageCloseDisp> tEventMessageCloseDisp;

        /// <summary>
        /// Holds whole tOrderDataPrint job records, each with its own item list.
        /// </summary>
        public List<tOrderDataPrint> indexPrintTblOld;
        public List<ManageQueue.EventMessagePriceSheet> tEventMessagePriceSheet;

        /// <summary>
        /// Every list starts empty, every address string starts as String.Empty, the label total is
        /// 0 and the processing flag is false, so callers can append without null checks.
        /// </summary>
        public CChangePrinterManagement()
        {
            isChangePrinterProcessing = false;
            ChangePrinterNormalPrintCount = new List<CChangePrinterNormalPrintCount>();
            totalLabelIndexPrintedNum = 0;
            changedNormalIPAddress = String.Empty;
            changedLabelIPAddress = String.Empty;
            changedPriceIPAddress = String.Empty;
            tEventMessageCopyResult = new List<OutDeviceIf.OutDeviceRenveRex.EventMessageCopyResult>();
            tEventMessageCloseDisp = new List<ManageQueue.EventMessageCloseDisp>();
            tEventMessageConfirmationDisp = new List<ManageQueue.EventMessageConfirmationDisp>();
            indexPrintTblOld = new List<tOrderDataPrint>();
            tEventMessagePriceSheet = new List<ManageQueue.EventMessagePriceSheet>();
        }
    }

    /// <summary>
    /// Per-CHSID totals of normal prints, split into C, P and H counts.
    /// </summary>
    public class CChangePrinterNormalPrintCount
    {
        public uint CHSID;
        public uint totalNormalPrintedNum_C;
        public uint totalNormalPrintedNum_P;
        public uint totalNormalPrintedNum_H;

        /// <summary>
        /// Sets only CHSID, so all three totals start at 0.
        /// </summary>
        public CChangePrinterNormalPrintCount(uint iCHSID)
        {
            this.CHSID = iCHSID;
        }

        public CChangePrinterNormalPrintCount()
        {
        }
    }

    /// <summary>
    /// Dispenser-related order state: counts, flags, message lists and printer IP lists.
    /// </summary>
    public class CDispenserInfo
    {
        /// <summary>
        /// オーダごと索引枚数
        /// </summary>
        public uint IndexNum;

        /// <summary>
        /// LabelIndexNum starts at 0 alongside IndexNum.
        /// </summary>
        public uint LabelIndexNum;

        /// <summary>
        /// 今回オーダの投入枚数取得済みか
        /// </summary>
        public bool IsGetPriceSheetNum;

        /// <summary>
        /// 今回オーダの伝票枚数
        /// </summary>
        public uint PriceSheetNum;

        /// <summary>
        /// 投入機選択が行われた顔認証出力順かどうか
        /// </summary>
        public bool IsDistributeOK;
        
        public List<OutDeviceIf.OutDeviceRenveRex.EventMessageCopyResult> tEventMessageCopyResult;

        /// <summary>
        /// tEventMessagePriceSheet and EventPriceSheet have the same element type but are separate
        /// lists, both created empty.
        /// </summary>
        public List<ManageQueue.EventMessagePriceSheet> tEventMessagePriceSheet;

        /// <summary>
        /// 再振り分け中かどうか
        /// </summary>
        public bool IsReDistributing;

        /// <summary>
        /// 顔認証の再登録リトライを行ったかどうか
        /// </summary>
        public bool DispenserDistributionError;

        public List<ManageQueue.EventMessagePriceSheet> EventPriceSheet;

        /// <summary>
        /// IpAddress and AssignPrinterIPAddress are both created empty by the constructor.
        /// </summary>
        public List<string> IpAddress;

        /// <summary>
        /// 投入機から伝票出力要求が行われたかどうか
        /// </summary>
        public bool IsOutputDispenserFull;

        /// <summary>
        /// 投入機が出力待ち受け可能な状態であるか
        /// </summary>
        public bool IsDispenserFree;

        public List<string> AssignPrinterIPAddress;

        /// <summary>
        /// 割り当て可能プリンタを検査する際に、満杯状態であったプリンタのIPを記録しておく。
        /// </summary>
        public List<string> FullPrinterIPs;

        /// <summary>
        /// 割り当てられているプリンタから別プリンタへ再割り当てされた回数
        /// </summary>
        public int ChangePrinterCount;

        /// <summary>
        /// 0x3C81変換が行われた回数
        /// </summary>
        public int ChangeOutImageCount;

        /// <summary>
        /// bIsSendPriceIni starts false.
        /// </summary>
        public bool bIsSendPriceIni;

        /// <summary>
        /// 伝票出力、又は顔認証の再予約を行い伝票出力要求キュー以外の媒体が
        /// すでに終わっているかどうか。相方的には
        /// 伝票割り当てを行った時点でtrue
        /// （問題があった場合などを除く）
        /// </summary>
        public bool bIsMediaComplete;

        /// <summary>
        /// All counters start at 0, every flag it sets starts false and every list is created
        /// empty. DispenserDistributionError is not named here, but it also starts false as a bool
        /// default.
        /// </summary>
        public CDispenserInfo()
        {
            IndexNum = 0;
            LabelIndexNum = 0;
            IsGetPriceSheetNum = false;
            PriceSheetNum = 0;
            IsDistributeOK = false;
            tEventMessageCopyResult = new List<OutDeviceIf.OutDeviceRenveRex.EventMessageCopyResult>();
            IsReDistributing = false;
            IsOutputDispenserFull = false;
            IsDispenserFree = false;
            EventPriceSheet = new List<ManageQueue.EventMessagePriceSheet>();
            IpAddress = new List<string>();
            AssignPrinterIPAddress = new List<string>();
            tEventMessagePriceSheet = new List<ManageQueue.EventMessagePriceSheet>();
            FullPrinterIPs = new List<string>();
            ChangePrinterCount = 0;
            ChangeOutImageCount = 0;
            bIsSendPriceIni = false;
            bIsMediaComplete = false;
        }
    }

    /// <summary>
    /// One sort job entry: piece, frame, paper width and length, repeat count and print style.
    /// </summary>
    public class CSortJobInfo
    {
        public uint nPieceID;
        public uint nFrameNo;
        public uint nPaperWidth;
        public uint nPaperLength;
        public uint nPrintRept;

        public ePrintStyle ePrintStyle;

        /// <summary>
        /// Zeroes the numeric fields but does not assign ePrintStyle, which keeps the enum's zero
        /// value.
        /// </summary>
        public CSortJobInfo()
        {
            nFrameNo = 0;
            nPaperWidth = 0;
            nPieceID = 0;
            nPaperLength = 0;
            nPrintRept = 0;
        }

        /// <summary>
        /// Stores each argument in its matching field; the fields are independent, so the
        /// assignment order does not matter.
        /// </summary>
        public CSortJobInfo(uint uiPieceID, uint uiFrameNo, uint uiPaperWidth, uint uiPaperLength, uint uiPrintRept, ePrintStyle ePrtStyle)
        {
            this.nPieceID = uiPieceID;
            this.nFrameNo = uiFrameNo;
            this.nPaperWidth = uiPaperWidth;
            this.ePrintStyle = ePrtStyle;
            this.nPaperLength = uiPaperLength;
            this.nPrintRept = uiPrintRept;
        }
    }
    /// <summary>
    /// EZSM217-3対応
    /// </summary>
    public class CEzsmInfo
    {
        /// <summary>
        /// Print channel settings, created as an empty list by the constructor.
        /// </summary>
        public List<Common.XMLACC.PrintCH_Settings> PrintChSettings;
        public CEzsmInfo()
        {
            PrintChSettings = new List<Common.XMLACC.PrintCH_Settings>();
        }
    }

    /// <summary>
    /// Promo print data for an order, including the original switch values saved when a MakeOut
    /// order is created.
    /// </summary>
    public class CWGPromoPrint
    {
        /// <summary>
        /// 印刷物オーダか
        /// </summary>
        public bool bEnable;
        /// <summary>
        /// 印刷物が作成済みか
        /// </summary>
        public bool bNeedCheckRestart;

        /// <summary>
        /// （MAKEOUTオーダの） 発行機関
        /// </summary>
        public string OrderOrigin;

        /// <summary>
        /// （MAKEOUTオーダの） 発行伝票番号　77301の通常コマがあるときは、そっちから取得
        /// 周知資料に無い…
        /// </summary>
        public string OriginOrderNumber;

        /// <summary>
        /// 封筒番号
        /// </summary>
        public string EnvelopeNumber;

        /// <summary>
        /// TypeAなら ST010○サイズ　　TypeBなら WT030等 IDも含めたファイル名
        /// </summary>
        public string PromoPrintFile;

        /// <summary>
        /// TypeAの拡張子
        /// </summary>
        public int FormatNo;

        /// <summary>
        /// TypeAならドキュメント名 TypeBだったらstring.Empty
        /// </summary>
        public string FormatFile;

        /// <summary>
        /// MakeOutオーダを作成した時に処理の為に退避した元々の設定
        /// </summary>
        public bool _ORG;

        /// <summary>
        /// MakeOut作成時に出力伝票印刷スイッチを退避した物
        /// </summary>
        public uint _ORG_FOutPricingSheetSw;

        /// <summary>
        /// MakeOut作成時に伝票を退避した物
        /// </summary>
        public uint _ORG_FPricingSheet;

        /// <summary>
        /// Sets only the three bools, all to false. The strings stay null and FormatNo and the
        /// saved values stay 0, so PromoPrintFile must be assigned before the instance
        /// GetPromoPrintTypeNo is called.
        /// </summary>
        public CWGPromoPrint()
        {
            bEnable = false;
            bNeedCheckRestart = false;
            _ORG = false;
        }

        /// <summary>
        /// ファイル名から種別番号を取得
        /// </summary>
        /// <param name="strFileName"></param>
        /// <returns></returns>
        public static int GetPromoPrintTypeNo(string strFileName)
        {
            // Reads the three characters at positions 2 to 4 and parses them as an int. Example:
            // "ST010" gives "010", which parses as 10. A name shorter than five characters makes
            // Substring throw ArgumentOutOfRangeException, and non-digit characters there make
            // int.Parse throw FormatException.
            return int.Parse(strFileName.Substring(2, 3));
        }
        public int GetPromoPrintTypeNo()
        {
            // Applies the static parser to this object's PromoPrintFile, so a null PromoPrintFile
            // throws NullReferenceException from Substring.
            return GetPromoPrintTypeNo(this.PromoPrintFile);
        }
    }
    /// <summary>
    /// Holds order IDs collected for media output.
    /// </summary>
    public class CEZiSClickInfo
    {
        /// <summary>
        /// EZiSClickプロトにおける合焦指定された対象オーダIDを保持
        /// ※MOをキャンセルボタンで取り下げる可能性を含むので一時的センタリング機能で対応文字列をリストに格納しておいて
        ///   MediaOut終了後にIPS通知で使用している履歴データに記録しているQAフラグを抽出して送信するように制御します
        /// </summary>
        public List<string> MediaOut_OrderIDs;

        public CEZiSClickInfo()
        {
            // The list is created empty, so IDs can be appended straight after construction.
            MediaOut_OrderIDs = new List<string>();
        }
    }
}
