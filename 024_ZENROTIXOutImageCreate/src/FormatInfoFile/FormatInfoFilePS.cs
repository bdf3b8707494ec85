/*
 * Specializes the format reader for price-sheet layouts, where area 1 of a section is reserved for
 * the price sheet and image-data areas follow from area 2. A section name is built from a format
 * number and passed to the inherited Read. The image-data methods then shift area numbers by one,
 * so callers count image areas from 1 while the file keys stay offset.
 */
using System;

namespace ZENROTIX.OutImageCreate.FormatInfoFile
{
    /// <summary>
    /// FormatInfoFileクラス
    /// プリンターのフォーマット情報ファイルを読み込むクラス
    /// </summary>
    public class FormatInfoFilePS : FormatInfoFileIf
    {
        //---------------------------------------------
        // 　構造体宣言
        //---------------------------------------------
        /// <summary>
        /// 矩形のデータを扱う構造体です
        /// </summary>
        public struct T_RECTINFO_IMGDATA
        {
            /// <summary>矩形情報</summary>
            public FormatInfoFileIf.T_RECTINFO RectInfo;
            /// <summary>ファイル名文字列</summary>
            public string ImgFile;
        }

        //-----------------------------------------------------------------------------------
        //  処理名   ：
        //      GetPriceSheetSecInfo
        //  機能概要 ：
        //      プライスシートセクションの矩形情報を得る
        //       
        //  パラメータ：
        //  
        //  特異動作  ：
        //      なし
        //-----------------------------------------------------------------------------------
        public FormatInfoFileIf.T_RECTINFO GetPriceSheetSecInfo()
        {
            // Area 1 is the price sheet, so this reads RECT01 in the section given to Read.
            return GetRectInfo(1);
        }

        //-----------------------------------------------------------------------------------
        //  処理名   ：
        //      GetImgDataSecInfo
        //  機能概要 ：
        //      画像データセクションの矩形情報を得る
        //       
        //  パラメータ：
        //      ＜ｉ＞UInt32;通し番号
        //  特異動作  ：
        //      なし
        //-----------------------------------------------------------------------------------
        public T_RECTINFO_IMGDATA GetImgDataSecInfo(UInt32 Turn)
        {
            T_RECTINFO_IMGDATA ImgData = new T_RECTINFO_IMGDATA();

            // Turn 1 maps to RECT02 and MEMO02, while Turn 0 would land on the price-sheet area
            // RECT01.
            UInt32 TurnNo = Turn + 1;   //  プライスは1専有

            ImgData.RectInfo = base.GetRectInfo(TurnNo);
            // The memo entry of the same area holds the image file name that goes with the
            // rectangle.
            ImgData.ImgFile  = base.GetMemoInfo(TurnNo);

            return ImgData;
        }

        //-----------------------------------------------------------------------------------
        //  処理名   ：
        //      GetImgDataSecNum
        //  機能概要 ：
        //      パーツの数を得る
        //       
        //  パラメータ：
        //      なし
        //  特異動作  ：
        //      なし
        //-----------------------------------------------------------------------------------
        public UInt32 GetImgDataSecNum()
        {
            UInt32 RectSecNum = GetAreaNum();

            // The check keeps a count of 0 from wrapping around when one is subtracted from an
            // unsigned value; with AREA_NUM 4 the result is 3 image areas, addressed as Turn 1 to
            // 3.
            if (RectSecNum > 0)
            {
                RectSecNum = RectSecNum - 1;    //  プライスは1専有
            }

            return RectSecNum;
        }

        //-----------------------------------------------------------------------------------
        //  処理名   ：
        //      GetSecName
        //  機能概要 ：
        //      フォーマット番号からセクション名を生成する
        //       
        //  パラメータ：
        //      ＜ｉ＞FormatNo
        //      ＜ｏ＞セクション名称
        //      
        //  特異動作  ：
        //      なし
        //-----------------------------------------------------------------------------------
        public static string GetSecName(UInt32 FormatNo)
        {
           // Format 5 gives PRICE05, and numbers of 100 or more keep all their digits, as in
           // PRICE123.
           return "PRICE" + FormatNo.ToString("d2");
        }
    }
}
