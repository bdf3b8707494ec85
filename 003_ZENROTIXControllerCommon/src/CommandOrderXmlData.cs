/*
 * Plain data holder for the order-level part of a command. It covers the display number and source
 * host, customer details, output switches for media, print and index, DPOF values, the rex-ghost
 * order fields, photo book paths and sorter settings. The constructor gives most fields a known
 * default and leaves the rest at their type defaults.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common
{
    public class commandOrderXmlData
    {
        /// <summary>
        /// The strings set here start empty rather than null, and the uint switches start at 0.
        /// PrintChNo, Printtype, PriceSystem, both EzLab switches, the WG numbers and
        /// Distribution_Unit are not set and stay 0, while WGOrderRefID and commandOrderXmlPath
        /// stay null.
        /// </summary>
        public commandOrderXmlData()
        {
            Order_No_Disp = string.Empty;
            Src_Host_Name = string.Empty;
            CustomerName = String.Empty;
            OcPriorityType = 0;
            OutMediaSW = 0;
            OutPrintSW = 0;
            OutIndexSW = 0;
            OutMediaServiceName = string.Empty;

            // Unlike the other output fields, these two start at 1.
            OutMediaRept = 1;				// 1回
            OutMediaLaunch = 1;             // 1全架

            Order_Register_Kind = 0;		// 新規 
            Order_Memory = 0;		// 未保存 - 以下コピー後削除するために残す(R3以前,Rex-2k)
            Order_Operation = 0;		// 新規オペレーション(SSUサムネイルリスト状態) 
            // Starts as an empty list, so menu numbers can be added without a null check.
            PrintMenuNo = new List<int>();
            this.OutCTMediaSW = false;
            IsDuplexPrinting = false;
            Sorting = 0;
            ISODVDImagePath = String.Empty;

            DPOF_CID = String.Empty;
            DPOF_DivAll = 0;
            DPOF_DivNum = 0;
            DPOF_OrderID = String.Empty;
            USR_TEL = string.Empty;
            USR_ADR = string.Empty;
            USR_PAY = 0;
            ODR_Accept_Time = String.Empty;

            // Judge mode starts as PJP until the order supplies another.
            WGJudgeMode = eAcquireItemJudgeMode.PJP;

            // 20111118 ファオトブック対応
            IsPhotoBookCorrectOrder = false;
            CT_Order_Folder = string.Empty;
            CT_Order_Info_INI_Path = string.Empty;

            SorterNum = 0;
            SortPrintTray = 0;
        }

        /// <summary>
        /// Set by its field initializer, which runs before the constructor body, so it is also
        /// empty rather than null.
        /// </summary>
        public string m_strRefIdDisp = string.Empty; // REFID保管
        public string Order_No_Disp; //注文番号(ユーザ表示用) - R3.3までは内部ID(デフォルト)
        public string Src_Host_Name;
        public string CustomerName;
        public uint OcPriorityType;
        public uint PrintChNo;
        public uint Printtype;
        public uint PriceSystem;
        public uint OutMediaSW;
        public string OutMediaServiceName;
        public uint OutPrintSW;
        public uint OutIndexSW;
        public uint OutMediaRept;
        public uint OutMediaLaunch;
        public List<int> PrintMenuNo;
        public uint Order_Operation; //新規オペレーションフラグ - 引数を使う方式に変更(20120416) 
        public uint Order_Memory;	//一時プリント保存フラグ 
        public uint Order_Register_Kind;	//新規でない場合、ストレージ(RecipeFile.RCPE)から読み込み 
        public uint EzLabOutMediaSW;
        public uint EzLabOutPrintSW;

        /// <summary>
        /// rex-ghost
        /// </summary>
        public uint WGOrderType;				//注文書タイプ
        public uint WGFilmType;				// フィルム種別
        public uint WGSubOrderNumber;			//最終受注単位内通番 - ファイルパスになる - 
        public uint WGTotalSubOrderNumber;     	// 最終受注単位数
        public string WGOrderRefID;				// 最終REF-ID - ファイルパスになる - 

        public string ISODVDImagePath;

        public string commandOrderXmlPath;

        /// <summary>
        /// OutCTMediaSW is a bool, while the other output switches above are uint.
        /// </summary>
        public bool OutCTMediaSW;
        public bool IsDuplexPrinting;
        public uint Sorting;
        public uint Distribution_Unit;			//配送単位

        public string DPOF_CID;                  //DPOF ID
        public int DPOF_DivNum;               // DPOF_DIV_NUM
        public int DPOF_DivAll;               // DPOF_DIV_ALL
        public string DPOF_OrderID;              // DPOF ordernumber

        public string USR_TEL;
        public string USR_ADR;
        public string ODR_Accept_Time;
        public uint USR_PAY;

        public eAcquireItemJudgeMode WGJudgeMode;
        //ocu3_フォトエッセイ連携（ファイアーウェア反映）
        public bool IsPhotoBookCorrectOrder;
        public string CT_Order_Folder;
        public string CT_Order_Info_INI_Path;

		public uint SorterNum;    
        public uint SortPrintTray;   
    }
}
