using System;

namespace ZENROTIX.OutImageCreate
{
    /// <summary>
    /// 出力画像作成で使う定数
    /// </summary>
    public static class SystemDefine
    {
        /// <summary>ICS の Initialize / Proc のうち、コマをプリントに合成する段の番号</summary>
        public const int FRAME_TO_PRINT_SCOPE = 0;
    }

    /// <summary>
    /// インデックス合成で作る ICS の種類
    /// </summary>
    public enum INDEX_ICS
    {
        /// <summary>画像(サムネイル・枠・文字)を合成したビットマップ</summary>
        BITMAP = 0,
        /// <summary>英字捺印の文字を写真に合成</summary>
        FP_TEXT = 1,
    }

    /// <summary>
    /// 画像バッファの180度回転の有無 (Gui_Info.rotate)
    /// </summary>
    public enum ROTATION_TYPE : uint
    {
        ROTATION_TYPE_OFF = 0,
        ROTATION_TYPE_ON = 1,
    }

    /// <summary>
    /// 用紙の送り方 (Paper_Info.Feed)。0 はトリミング代を切る送り(ROUGH)で、実用紙幅で計算する。
    /// </summary>
    public enum RELATIVE_TYPE : uint
    {
        SCAN_REL_TYPE_TRIMMING = 0,
        SCAN_REL_TYPE_NORMAL = 1,
    }

    /// <summary>
    /// 用紙情報
    /// </summary>
    public static class INFO
    {
        /// <summary>用紙の送り方 (Paper_Info.Feed)</summary>
        public static class FEEDING
        {
            public const int Normal = (int)RELATIVE_TYPE.SCAN_REL_TYPE_NORMAL;
            public const int Flgt = (int)RELATIVE_TYPE.SCAN_REL_TYPE_TRIMMING;
        }
    }

    /// <summary>
    /// 画像エンジンへの ICCS コマンドID (CmdHD.CmdID)
    /// </summary>
    public enum ICCSDataID : uint
    {
        /// <summary>画像編集前のリビジョン結果を一時ビットマップへ書き出す</summary>
        TMP_IMGEDT_WRITE = 0x06,
        /// <summary>一時ビットマップにリビジョンをかけて出力画像へ変換する</summary>
        TMPREV_CNV = 0x07,
    }

    /// <summary>
    /// 出力画像のチャンネル構成 (ImgInf.DstCh)
    /// </summary>
    public enum ChannelInfo : uint
    {
        BGR24 = 3,
        BGRA32 = 4,
    }

    /// <summary>
    /// 保存形式 (ImgInf.DstCh)
    /// </summary>
    public enum IMGFORMAT_SAVE
    {
        GRAY1 = 1,
    }

    /// <summary>
    /// 画像ライブラリ共通定義
    /// </summary>
    public static class NKCIMGComm
    {
        /// <summary>作業色空間 (Frame_Info.WorkColorSpac)</summary>
        public enum TALMEVEX_MEDIA_COL_SPACEN : uint
        {
            TALMEVEX_MEDIA_COL_SPACEN_SRGB = 0,
            TALMEVEX_MEDIA_COL_SPACEN_ADOBE_RGB = 1,
        }
    }

    /// <summary>
    /// 作業色空間 (Frame_Info.WorkColorSpac)
    /// </summary>
    public enum SENSIN_COLORSPACEFLAG : uint
    {
        sRGB = 0,
        AdobeRGB = 1,
    }

    /// <summary>
    /// メディア出力色空間設定 (Color_Management.MediaOutColorSpaceSetting)
    /// </summary>
    public enum COLORSPACEFLAG : uint
    {
        /// <summary>sRGB固定</summary>
        PRNOUT_COLORSPACE2_OFF = 0,
        /// <summary>作業色空間のまま出力</summary>
        PRNOUT_COLORSPACE2_ON = 1,
    }

    /// <summary>
    /// プリント処理共通定義
    /// </summary>
    public static class PJPComm
    {
        /// <summary>CCD入力画像か</summary>
        public enum CCD : uint
        {
            FALSE = 0,
            TRUE = 1,
        }
    }

    /// <summary>
    /// PlugIn(GFunction OutImagebyPlugIn)の戻り値
    /// </summary>
    public enum COLLECT_PLGRtn
    {
        PLGRTN_NOERR = 0,
    }

    /// <summary>
    /// 画像ライブラリの戻り値
    /// </summary>
    public enum EIMAGE
    {
        IMAGE_NG = -1,
    }

    /// <summary>
    /// メディア出力の種類 (M_CREATEIMAGE_INFO.PrintKind)。この種類だけマイクロ回転で出力する。
    /// </summary>
    public enum NORMAL_ENLARGE_KIND : uint
    {
        CHROMORINE_MEDIA_OUT = 4,
    }

    /// <summary>
    /// Print_Info.Print_Kind
    /// </summary>
    public enum E_PrintKind_XML : uint
    {
        NORMAL = 0,
        TEST = 1,
        ICHI_PIECE_ONE = 2,
        EDIT = 3,
    }

    /// <summary>
    /// Print_Info.Print_Kind の区分
    /// </summary>
    public enum enmDIVIDE : uint
    {
        NORMAL = 0,
        TEST = 1,
        LABEL = 2,
        EDIT = 3,
    }

    /// <summary>
    /// CmsInf.CmsDatFlg
    /// </summary>
    public enum DatFlg
    {
        eOff = 0,
        eSet = 1,
    }

    public partial class OutImageCreate
    {
        static OutImageCreate()
        {
            // 天地情報(Exif Orientation 1..8、0は不明)ごとの画像の向きの直し方
            QRImageRotateFlipTypeTbl = new System.Drawing.RotateFlipType[]
            {
                System.Drawing.RotateFlipType.RotateNoneFlipNone,
                System.Drawing.RotateFlipType.RotateNoneFlipNone,
                System.Drawing.RotateFlipType.RotateNoneFlipX,
                System.Drawing.RotateFlipType.Rotate180FlipNone,
                System.Drawing.RotateFlipType.RotateNoneFlipY,
                System.Drawing.RotateFlipType.Rotate90FlipX,
                System.Drawing.RotateFlipType.Rotate90FlipNone,
                System.Drawing.RotateFlipType.Rotate270FlipX,
                System.Drawing.RotateFlipType.Rotate270FlipNone,
            };
        }
    }

    /// <summary>
    /// エラーアテンション番号
    /// </summary>
    public static class ERROR_ATTN
    {
        /// <summary>画像合成失敗</summary>
        public const uint ERRATTN_6831 = 6831;
    }
}

namespace ZENROTIX.OutImageCreate.Price.PriceSheet
{
    /// <summary>
    /// 価格表のページ番号
    /// </summary>
    public enum ePageNo : uint
    {
        First = 1,
    }

    /// <summary>
    /// プリンタ種別 (Printers_Info.NPS_Kind)
    /// </summary>
    public static class PRINTER_NAME_NO
    {
        public const int EZC = 2;
    }
}

namespace ZENROTIX.Controller.Common
{
    /// <summary>
    /// フォントのメッセージ番号 (MSG_&lt;lang&gt;.ini)
    /// </summary>
    public enum EMSGNO
    {
        /// <summary>既定のフォント名</summary>
        FONT_DELIFAULT = 3000,
        /// <summary>フォントの文字セット</summary>
        FONT_LFCHARSET = 3018,
    }
}
