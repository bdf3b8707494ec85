/*
 * Reads printer format settings from one section of an INI file through the Win32 private-profile
 * wrappers, and turns them into a size, an area count, rectangle records and memo text. Read must
 * be called first: it stores the file path and section that every instance getter reuses, and it
 * fixes the ratio between the output resolution and the DPI stored in the section. Only the spill
 * margin is scaled by that ratio; image size, area count and rectangle values are returned as
 * written. The static size reader takes path and section directly, so it works without an
 * instance.
 */
using System;
using System.Text;
using System.Drawing;

namespace ZENROTIX.OutImageCreate.FormatInfoFile
{
    /// <summary>
    /// FormatInfoFileクラス
    /// プリンターのフォーマット情報ファイルを読み込むクラス
    /// </summary>
    public class FormatInfoFileIf
    {
        #region 構造体宣言
        /// <summary>
        /// 矩形のデータを扱う構造体です
        /// </summary>
        public struct T_RECTINFO
        {
            /// <summary>矩形の左端の位置（左下基準）</summary>
            public UInt32 Left;
            /// <summary>矩形の上端の位置（左下基準）</summary>
            public UInt32 Top;
            /// <summary>矩形の右端の位置（左下基準）</summary>
            public UInt32 Right;
            /// <summary>矩形の下端の位置（左下基準）</summary>
            public UInt32 Bottom;
            /// <summary>矩形の角度</summary>
            public UInt32 Angle;
            /// <summary>矩形の左はみ出し量</summary>
            public UInt32 SpillLeft;
            /// <summary>矩形の右はみ出し量</summary>
            public UInt32 SpillRight;
            /// <summary>矩形の上はみ出し量</summary>
            public UInt32 SpillTop;
            /// <summary>矩形の下はみ出し量</summary>
            public UInt32 SpillBottom;
        }
        #endregion

        #region 定義宣言
        /// <summary>デフォルト文字列</summary>
        protected const string m_KEY_DEFAULT = "Error";
        /// <summary>ファイルに記載されているプリンターの解像度</summary>
        protected const string m_KEY_RESOL = "DPI";
        /// <summary>エリア外にはみ出す余白のピクセル数</summary>
        protected const string m_KEY_SPILL = "SPILOVER";
        /// <summary>出力画像サイズ</summary>
        protected const string m_KEY_FORMAT_SIZE = "FORMAT_SIZE";
        /// <summary>エリア数を表すキー文字列</summary>
        protected const string m_KEY_AREA_NUM = "AREA_NUM";
        /// <summary>矩形情報文字列のキー文字列</summary>
        protected const string m_KEY_RECT = "RECT";
        /// <summary>メモ情報文字列のキー文字列</summary>
        protected const string m_KEY_MEMO = "MEMO";
        #endregion

        #region 変数宣言
        /// <summary>Iniファイルパス</summary>
        protected string m_IniPath = string.Empty;
        /// <summary>組み換え比率</summary>
        protected double m_ResoRate;
        /// <summary>Iniファイルセクション</summary>
        protected string m_SecStr = string.Empty;
        #endregion

        //-----------------------------------------------------------------------------------
        //  処理名   ：
        //      Read
        //  機能概要 ：
        //      フォーマット情報ファイルの関数
        //       
        //  パラメータ：
        //      ＜ⅰ＞IniFilePath;Iniファイルパス
        //      ＜ⅰ＞SectionStr ;Iniファイルセクション
        //      ＜ⅰ＞OutReso    ;出力先解像度
        //      
        //  特異動作  ：
        //      なし
        //-----------------------------------------------------------------------------------
        public void Read(string IniFilePath, string SectionStr, double OutReso)
        {
            // Path and section are kept so that each getter below rereads its key on every call;
            // only the ratio is computed once.
            m_IniPath = IniFilePath;
            m_SecStr = SectionStr;

            // The DPI key is read as an integer, with 0 passed as the default value.
            uint resol = WIN32API.CTalmevexWin32API.PreGetPrivateProfileInt(m_SecStr, m_KEY_RESOL, 0, m_IniPath);
            // The divisor is a uint but OutReso is a double, so the division is done in floating
            // point; for example, output 300 over DPI 600 gives a ratio of 0.5, which later halves
            // spill values.
            m_ResoRate = OutReso / resol;
        }

        //-----------------------------------------------------------------------------------
        //  処理名   ：
        //      GetSpillPix
        //  機能概要 ：
        //      エリア外にはみ出す余白のピクセル数を得る
        //       
        //  パラメータ：
        //      ＜ｏ＞UInt32;余白ピクセル数
        //      
        //  特異動作  ：
        //      なし
        //-----------------------------------------------------------------------------------
        public UInt32 GetSpillPix()
        {
            // The spill margin is stored at the file's resolution, with 0 passed as the default
            // value.
            UInt32 spill =  WIN32API.CTalmevexWin32API.PreGetPrivateProfileInt(m_SecStr, m_KEY_SPILL, 0, m_IniPath);

            // The value is scaled to output resolution and truncated: with ratio 0.5 a spill of 10
            // becomes 5 and a spill of 7 becomes 3.
            return _CalcRate(spill);
        }

        //-----------------------------------------------------------------------------------
        //  処理名   ：
        //      sGetImageSize
        //  機能概要 ：
        //      出力画像サイズ特得る(static)
        //       
        //  パラメータ：
        //      ＜ｉ＞IniFilePath;        Iniファイルパス
        //      ＜ｉ＞SectionStr ;        Iniファイルセクション
        //      ＜ｏ＞Size       ; 出力画像サイズ
        //      
        //  特異動作  ：
        //      なし
        //-----------------------------------------------------------------------------------
        public static Size sGetImageSize(string IniFilePath, string SectionStr)
        {
            Size Rec = new Size();

            UInt32 Size = 64;
            // The builder capacity and the size argument are both 64, so the wrapper is told the
            // same limit the buffer was created with.
            StringBuilder sbPrintStr = new StringBuilder((int)Size);
            // m_KEY_DEFAULT is passed as the default text; if that text is what comes back,
            // int.Parse below throws a FormatException.
            WIN32API.CTalmevexWin32API.PreGetPrivateProfileString(SectionStr, m_KEY_FORMAT_SIZE, m_KEY_DEFAULT, sbPrintStr, Size, IniFilePath);
            string strSize = sbPrintStr.ToString();
            // Commas and spaces both act as separators, so "640,480" yields Width 640 and Height
            // 480; the result is returned unscaled, unlike GetSpillPix.
            string[] strSizeArray = strSize.Split(new char[]{',', ' '});

            Rec.Width  = int.Parse(strSizeArray[0]);	// 出力画像の横幅
            Rec.Height = int.Parse(strSizeArray[1]);	// 出力画像の縦幅

            return Rec;
        }
        /// <summary>
        /// This instance form of the size reader uses the path and section stored by Read, so Read
        /// must have run first; otherwise both are empty strings.
        /// </summary>
        public Size GetImageSize()
        {
            return sGetImageSize(this.m_IniPath, this.m_SecStr);
        }

        //-----------------------------------------------------------------------------------
        //  処理名   ：
        //      GetAreaNum
        //  機能概要 ：
        //      セクション内にあるエリア数を得る
        //       
        //  パラメータ：
        //      ＜ｏ＞UInt32;エリア数
        //      
        //  特異動作  ：
        //      なし
        //-----------------------------------------------------------------------------------
        public UInt32 GetAreaNum()
        {
            // The area count is returned as stored, not scaled, with 0 passed as the default
            // value.
            UInt32 areaNum = WIN32API.CTalmevexWin32API.PreGetPrivateProfileInt(m_SecStr, m_KEY_AREA_NUM, 0, m_IniPath);

            return areaNum;
        }

        //-----------------------------------------------------------------------------------
        //  処理名   ：
        //      GetRectInfo
        //  機能概要 ：
        //      矩形情報を得る
        //       
        //  パラメータ：
        //      ＜ｉ＞UInt32;通板
        //      ＜ｏ＞T_RECTINFO;矩形情報
        //      
        //  特異動作  ：
        //      なし
        //-----------------------------------------------------------------------------------
        public T_RECTINFO GetRectInfo(UInt32 Turn)
        {
            // Any field not assigned below keeps the struct default of 0.
            T_RECTINFO rectInfo = new T_RECTINFO();

            UInt32 Size = 64;
            StringBuilder sbPrintStr = new StringBuilder((int)Size);
            // The key is RECT plus Turn padded to at least two digits: Turn 3 reads RECT03, Turn
            // 12 reads RECT12, and Turn 100 reads RECT100.
            WIN32API.CTalmevexWin32API.PreGetPrivateProfileString(m_SecStr, m_KEY_RECT + Turn.ToString("d2"), m_KEY_DEFAULT, sbPrintStr, Size, this.m_IniPath);
            string strSize = sbPrintStr.ToString();
            // The value needs at least nine separated tokens; fewer raise an
            // IndexOutOfRangeException, and default text returned for a missing key makes
            // int.Parse throw.
            string[] strSizeArray = strSize.Split(new char[] { ',', ' ' });

            // Each token is parsed as a signed int and cast to UInt32 without scaling by the
            // resolution ratio.
            rectInfo.Left        = (UInt32)int.Parse(strSizeArray[0]);
            rectInfo.Top         = (UInt32)int.Parse(strSizeArray[1]);
            rectInfo.Right       = (UInt32)int.Parse(strSizeArray[2]);
            // Token 4 holds the angle; tokens 5 to 8 are the spill amounts in left, right, top,
            // bottom order.
            rectInfo.Angle       = (UInt32)int.Parse(strSizeArray[4]);
            rectInfo.SpillLeft   = (UInt32)int.Parse(strSizeArray[5]);
            rectInfo.SpillRight  = (UInt32)int.Parse(strSizeArray[6]);
            rectInfo.SpillTop    = (UInt32)int.Parse(strSizeArray[7]);
            rectInfo.SpillBottom = (UInt32)int.Parse(strSizeArray[8]);

            return rectInfo;
        }

        //-----------------------------------------------------------------------------------
        //  処理名   ：
        //      GetMemoInfo
        //  機能概要 ：
        //      メモ情報を得る
        //       
        //  パラメータ：
        //      ＜ｉ＞UInt32;通板
        //      ＜ｏ＞string;メモ情報
        //      
        //  特異動作  ：
        //      なし
        //-----------------------------------------------------------------------------------
        public string GetMemoInfo(UInt32 Turn)
        {
            UInt32 Size = 256;
            StringBuilder sbPrintStr = new StringBuilder((int)Size);
            // This uses the same two-digit key scheme as GetRectInfo, so Turn 2 reads MEMO02; the
            // default text is passed, so a missing key can come back as that text rather than
            // empty.
            WIN32API.CTalmevexWin32API.PreGetPrivateProfileString(m_SecStr, m_KEY_MEMO + Turn.ToString("d2"), m_KEY_DEFAULT, sbPrintStr, Size, this.m_IniPath);
            string strMemo = sbPrintStr.ToString();

            return strMemo;
        }

        //-----------------------------------------------------------------------------------
        //  処理名   ：
        //      _CalcRate
        //  機能概要 ：
        //      組み替え比率により変換する
        //      オーバーロード
        //  パラメータ：
        //      ＜ｉ＞変換したい値
        //      ＜ｏ＞変換結果
        //      
        //  特異動作  ：
        //      なし
        //-----------------------------------------------------------------------------------
        protected UInt32 _CalcRate(UInt32 dat)
        {
            // The value is multiplied by the ratio set in Read and truncated toward zero, so 15 at
            // ratio 0.5 gives 7.
            return (UInt32)(dat * m_ResoRate);
        }
        protected Int32 _CalcRate(Int32 dat)
        {
            // This signed variant truncates toward zero the same way: -5 at ratio 0.5 gives -2.
            return (Int32)(dat * m_ResoRate);
        }
        protected Size _CalcRate(Size dat)
        {
            // Width and height are scaled separately through the Int32 overload, so 100 by 51 at
            // ratio 0.5 becomes 50 by 25.
            Size ret  = new Size();
            ret.Width   = this._CalcRate(dat.Width);
            ret.Height  = this._CalcRate(dat.Height);

            return ret;
        }
    }
}
