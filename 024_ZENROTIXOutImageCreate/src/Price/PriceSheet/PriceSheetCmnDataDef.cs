using System.Collections.Generic;
using ZENROTIX.OutImageCreate;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.TALMEVEXImgIFCs;

namespace ZENROTIX.OutImageCreate.Price.PriceSheet
{
    /// <summary>
    /// Container for the plain data types handed between price-sheet layout, price lookup and image
    /// composition. The nested classes carry no behaviour beyond their constructors.
    /// </summary>
    public class PriceSheetCmnDataDef
    {
        /// <summary>
        /// OrderCodeOrder発注情報
        /// </summary>
        public class T_PriceSheetOrderReq
        {
            public T_PriceSheetCommon CommonSetting;
            public T_PriceSheetOrderInfo OrderInfo;

            public List<T_MediaInputInfo> MediaInputInfo;
            public List<T_PrintOutputInfo> PrintOutputInfo;

            public List<T_MediaOutputInfo> MediaOutputInfo;

            /// <summary>
            /// Every list and nested object is created here so callers can Add to them and read
            /// members without null checks. A freshly built request is empty, not null.
            /// </summary>
            public T_PriceSheetOrderReq()
            {
                CommonSetting = new T_PriceSheetCommon();
                OrderInfo = new T_PriceSheetOrderInfo();
                MediaInputInfo  = new List<T_MediaInputInfo>();
                PrintOutputInfo = new List<T_PrintOutputInfo>();
                MediaOutputInfo = new List<T_MediaOutputInfo>();
            }
        }

        /// <summary>
        /// OrderCodeFLORAL発注情報
        /// </summary>
        public class T_PriceSheetFluralMediaOutReq
        {
            public T_PriceSheetCommon CommonSetting;
            public List<T_OrderFid>  OrderFidInfo;
            public List<T_MediaOutputInfo> MediaOutputInfo;
            public List<T_PrintOutputInfo> PrintOutputInfo;

            /// <summary>
            /// Nothing here sets PromoPrint or pchSetting. CommonSetting's constructor leaves those
            /// two at their defaults.
            /// </summary>
            public T_PriceSheetFluralMediaOutReq()
            {
                CommonSetting = new T_PriceSheetCommon();
                OrderFidInfo  = new List<T_OrderFid>();
                MediaOutputInfo = new List<T_MediaOutputInfo>();
                PrintOutputInfo = new List<T_PrintOutputInfo>();
            }
        }

        /// <summary>
        /// 媒体複製情報
        /// </summary>
        public class T_PriceSheetMediaCopyReq
        {
            public T_PriceSheetCommon CommonSetting;
            public T_MediaCopyInfo MediaCopyInfo;

            /// <summary>
            /// Only the common setting and the single copy record are allocated. There is no list,
            /// because a copy request describes exactly one media copy.
            /// </summary>
            public T_PriceSheetMediaCopyReq()
            {
                CommonSetting = new T_PriceSheetCommon();
                MediaCopyInfo = new T_MediaCopyInfo();
            }
        }

        /// <summary>
        /// 標準価格表共通情報
        /// </summary>
        public class T_PriceSheetCommon
        {
            /// <summary>
            /// 標準価格表書式番号
            /// </summary>
            public uint FormatNo;

            /// <summary>
            /// 標準価格表仕上がり横サイズ
            /// </summary>
            public uint PaperSizeW;

            /// <summary>
            /// 標準価格表仕上がり縦サイズ
            /// </summary>
            public uint PaperSizeH;

            /// <summary>
            /// 標準価格表仕上がりサイズ情報
            /// </summary>
            public Paper_Info PapInfo;

            /// <summary>
            /// 標準価格表プリンタ情報
            /// </summary>
            public Printers_Info PrinterInfo;

            /// <summary>
            /// 標準価格表プリンタ情報(機械ハードスペック)
            /// </summary>
            public PRINTERPROFILEINFOXML PrinterProfile;

            /// <summary>
            /// 標準価格表ちらし画像作成ファイル名
            /// </summary>
            public string CreatedImagePath;

            /// <summary>
            /// 価格計算用情報
            /// </summary>
            public StandardPriceSetting PriceSetting;

            /// <summary>
            /// 印画紙チャネル設定情報
            /// </summary>
            public PrintCH_Settings pchSetting;

            /// <summary>
            /// 標準価格表画像フィット方法
            /// </summary>
            public uint ImgFit;

            /// <summary>
            /// 標準価格表仕上がり枚数
            /// </summary>
            public uint CalStyle;

            /// <summary>
            /// 標準価格表背景色Red
            /// </summary>
            public uint BackColorR;

            /// <summary>
            /// 標準価格表背景色Green
            /// </summary>
            public uint BackColorG;

            /// <summary>
            /// 標準価格表背景色Blue
            /// </summary>
            public uint BackColorB;

            // ヘッダー情報
            public T_PriceSheetHeadInfo Head;
            /// <summary>
            /// Being a struct, PromoPrint is copied when read from this field. Changing File on a
            /// local copy does not update the sheet's setting.
            /// </summary>
            public T_PriceSheetPromoPrint PromoPrint;
    
            /// <summary>
            /// PapInfo, PriceSetting, Head, PrinterInfo and PrinterProfile are created up front, so
            /// their members can be assigned directly.
            /// </summary>
            public T_PriceSheetCommon()
            {
                PapInfo = new Paper_Info();
                PriceSetting = new StandardPriceSetting();
                Head = new T_PriceSheetHeadInfo();
                PrinterInfo = new Printers_Info();
                PrinterProfile = new PRINTERPROFILEINFOXML();
            }
        }

        /// <summary>
        /// 標準価格表画像ヘッダー情報
        /// </summary>
        public class T_PriceSheetHeadInfo
        {
            public string TitleString;          // タイトル文字列      
            public string FreeSpaceStringLine1; // 空きスペース文字列1行目
            public string FreeSpaceStringLine2; // 空きスペース文字列2行目
            public string FreeSpaceStringLine3; // 空きスペース文字列3行目
        }

        /// <summary>
        /// 価格表限定情報(OrderCode用)
        /// </summary>
        public class T_PriceSheetOrderInfo
        {
            /// <summary>
            /// 標準価格表のため、FIDは使用しない。
            /// </summary>
            public T_OrderFid OrderFidInfo;

            /// <summary>
            /// (標準プリント区分指定の1回目は「0」、2回目は「1」。※FIDを使用しないため使用しない)
            /// </summary>
            public int OrderPriority;

            /// <summary>
            /// 発注のチャネルNo
            /// </summary>
            public uint PchNo;

            /// <summary>
            /// PchNoを出力用に置き換えた文字列
            /// </summary>
            public string PchStr;

            /// <summary>
            /// OrderFidInfo is allocated even though the standard sheet does not use FIDs. Code
            /// that walks its fid list therefore sees an empty list rather than null.
            /// </summary>
            public T_PriceSheetOrderInfo()
            {
                OrderFidInfo = new T_OrderFid();
            }
        }

        /// <summary>
        /// 媒体情報
        /// </summary>
        public class T_MediaInputInfo
        {
            /// <summary>
            /// 媒体単価
            /// </summary>
            public uint Price;
            
            /// <summary>
            /// 媒体区分
            /// </summary>
            public uint MediaKind;
        }

        /// <summary>
        /// 通常プリント情報(印画情報)
        /// </summary>
        public class T_PrintOutputInfo
        {
            /// <summary>
            /// 印画画像区分
            /// 0. C画像 1.P画像 2.H画像 3.加工画像 4.仕上がり 5.アルバム
            /// </summary>
            public int PrintKind;

            /// <summary>
            /// プリント枚数情報
            /// </summary>
            public List<T_PrintSizeOutputInfo> PrintInfo;

            /// <summary>
            /// インデックスプリントリスト
            /// </summary>
            public List<T_IndexOutputInfo> IndexOutputInfo;

                   
            /// <summary>
            /// PrintKind defaults to 0, which is the C-image kind in the list above. A caller that
            /// forgets to set it is priced as C.
            /// </summary>
            public T_PrintOutputInfo()
            {
                PrintInfo = new List<T_PrintSizeOutputInfo>();
                IndexOutputInfo = new List<T_IndexOutputInfo>();
            }
        }

        /// <summary>
        /// インデックス出力情報
        /// </summary>
        public class T_IndexOutputInfo
        {
            /// <summary>
            /// Unit price and count are kept separately. Any total such as Price * IndexCnt is uint
            /// arithmetic and wraps silently on overflow in an unchecked context.
            /// </summary>
            public uint Price;
            public uint IndexCnt;
        }

        /// <summary>
        /// 媒体・店頭出力情報
        /// </summary>
        public class T_MediaOutputInfo
        {
            /// <summary>
            /// 標準プリント情報
            /// </summary>
            public uint StdPrice;
            /// <summary>
            /// 媒体情報
            /// </summary>
            public uint MediaPrice;
            /// <summary>
            /// 付加画像情報
            /// </summary>
            public uint ImgPrice;
            /// <summary>
            /// サービス番号
            /// </summary>
            public string ServiceStr;
            /// <summary>
            /// データ件数
            /// </summary>
            public uint ImgCnt;
            /// <summary>
            /// 媒体名称
            /// </summary>
            public string MediaName;
            /// <summary>
            /// 媒体件数
            /// </summary>
            public uint MediaCnt;
        }

        /// <summary>
        /// 媒体複製用の情報
        /// </summary>
        public class T_MediaCopyInfo
        {
            /// <summary>
            /// 標準プリント情報
            /// </summary>
            public uint StdPrice;
            /// <summary>
            /// 媒体情報
            /// </summary>
            public uint MediaPrice;
            /// <summary>
            /// サービス番号
            /// </summary>
            public string ServiceStr;
            /// <summary>
            /// 媒体名称
            /// </summary>
            public string MediaName;
            /// <summary>
            /// 媒体件数
            /// </summary>
            public uint MediaCnt;
        }


        /// <summary>
        /// プリントサイズ別出力情報
        /// </summary>
        public class T_PrintSizeOutputInfo
        {
            /// <summary>
            /// 印画単価
            /// </summary>
            public uint Price;

            /// <summary>
            /// 印画サイズ(mm)
            /// </summary>
            public int Size;

            /// <summary>
            /// 印画者数
            /// </summary>
            public uint Cnt;

            /// <summary>
            /// 製品名
            /// </summary>
            public string Name;
        }

        /// <summary>
        /// FID情報
        /// </summary>
        public class T_OrderFid
        {
            /// <summary>
            /// 発注番号
            /// </summary>
            public string OrderNo;

            /// <summary>
            /// FID情報
            /// </summary>
            public List<T_FidData> fid;

            /// <summary>
            /// The fid list starts empty, so an order with no FID ranges is represented by Count ==
            /// 0.
            /// </summary>
            public T_OrderFid()
            {
                fid = new List<T_FidData>();
            }
        }

        /// <summary>
        /// FIDデータ情報
        /// </summary>
        public class T_FidData
        {
            public uint Upper;
            public uint Lower;
        }
        
        /// <summary>
        /// 合計金額算出用構造体
        /// </summary>
        public struct T_CALC_PRICE_INFO
        {
            // 消費税(円)
            public uint tax;
            // 消費税をつけないでの合算
            public uint taxwithoutMOut;
        }

        /// <summary>
        /// DLAB画像情報
        /// </summary>
        public struct T_OUTIMG_INFO
        {
            /// <summary>
            /// 出力解像度
            /// </summary>
            public uint OutReso;

            /// <summary>
            /// 画像幅(dpi)
            /// </summary>
            public uint ImgWidth;

            /// <summary>
            /// 画像高さ(dpi)
            /// </summary>
            public uint ImgHeight;
        }

        /// <summary>
        /// プロモーションプリント情報
        /// </summary>
        public struct T_PriceSheetPromoPrint
        {
            public string File;
            public string FormatFile;
        }
    }
}
