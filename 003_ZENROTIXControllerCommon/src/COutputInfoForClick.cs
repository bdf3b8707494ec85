using System;

namespace ZENROTIX.Controller.Common
{
    /// <summary>
    /// イベントログ出力情報
    /// </summary>
    public class COutputInfoForClick
    {
        /// <summary>
        /// オーダーID
        /// </summary>
        public string Order_ID;
        /// <summary>
        /// CID
        /// </summary>
        public string Usr_Cid;
        /// <summary>
        /// オーダー番号
        /// </summary>
        public string Order_No_Disp;
        /// <summary>
        /// 出力日時
        /// </summary>
        public string Print_Datetime;
        /// <summary>
        /// メディア名
        /// </summary>
        public string Paper_Name;
        /// <summary>
        /// 紙供給タイプ
        /// </summary>
        public int Paper_Supply;
        /// <summary>
        /// メディア幅
        /// </summary>
        public int Paper_Width;
        /// <summary>
        /// メディア高さ
        /// </summary>
        public int Paper_Height;
        /// <summary>
        /// 出力回数
        /// </summary>
        public int Print_Repeat;
        /// <summary>
        /// 出力種類
        /// </summary>
        public int Print_Type;
        /// <summary>
        /// 用紙投入口
        /// </summary>
        public int Input_Source;
        /// <summary>
        /// プリンタ名
        /// </summary>
        public string Printer;
        /// <summary>
        /// プリンターシリアル
        /// </summary>
        public string Printer_Serial;
        /// <summary>
        /// 処理チャンネルタイプ
        /// </summary>
        public int Print_Kind;
        /// <summary>
        /// 処理チャンネル番号
        /// </summary>
        public int Pch_No;
        /// <summary>
        /// 処理チャンネルメーカー名
        /// </summary>
        public string Pch_Name;
        /// <summary>
        /// EZC終了フラグ
        /// </summary>
        public int Ezc_End_Flg;
        /// <summary>
        /// プリンター出力フラグ
        /// </summary>
        public int Output_Flg;
        /// <summary>
        /// 出力最終更新日時
        /// </summary>
        public string Latest_Update;
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public COutputInfoForClick()
        {
            // Every string field starts as empty and never as null, so a reader can use the
            // strings of a new instance without a null check.
            Order_ID = String.Empty;
            Usr_Cid = String.Empty;
            Order_No_Disp = String.Empty;
            Print_Datetime = String.Empty;
            Paper_Name = String.Empty;
            // All numeric fields start at zero. Zero here means not yet filled in and has no
            // meaning of its own for the print.
            Paper_Supply = 0;
            Paper_Width = 0;
            Paper_Height = 0;
            Print_Repeat = 0;
            Print_Type = 0;
            Input_Source = 0;
            Printer = String.Empty;
            Printer_Serial = String.Empty;
            Print_Kind = 0;
            Pch_No = 0;
            Pch_Name = String.Empty;
            Ezc_End_Flg = 0;
            Output_Flg = 0;
            // The date fields are plain strings, so their format depends only on whoever assigns
            // them.
            Latest_Update = String.Empty;
        }
    }
}
