/*
 * Builds the short caption printed on the front of a photo print, along with the font, colour and
 * placement data needed to draw it. CreateFPString takes the text from one of two sources. For APS
 * film it uses the magnetic date, time and title. For other media it uses the DPOF date, file ID
 * and comment, or the EXIF timestamp. It picks a point size and drops parts that would not fit the
 * printable width. GetLogfont must be called after CreateFPString, because it reads the font face,
 * point size and text that CreateFPString stored in fields. It turns them into a LOGFONTPLUS whose
 * position depends on the rotation angle, the paper margins and the left, right or centre
 * alignment setting.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using System.Runtime.InteropServices;
using System.Drawing;

using AnalysisCode = ZENROTIX.Controller.Common.FilmeType;

namespace ZENROTIX.OutImageCreate
{
    /// <summary>
    /// フロントプリント文章作成クラス。
    /// </summary>
    public class FrontPrintCreate
    {
        #region　構造体、列挙体

        /// <summary>
        /// Sequential layout matching the argument block passed by reference to the native
        /// IxCreateFntTitle; field order and sizes must not change, or the native side reads the
        /// wrong offsets.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct T_IXCREATEFNT_ARG
        {
            /// <summary>
            /// Marshalled as a pointer to an ANSI, null-terminated copy of the magnetic file path.
            /// </summary>
            [MarshalAs(UnmanagedType.LPStr)]
            public string MagFilePath;
            public int komaNo;
            /// <summary>
            /// Stored inline as exactly m_BYTE_APSTITLE bytes, so the managed array must be
            /// allocated with that length, as _GetApsTitleStr does; the native call writes the
            /// title bytes here.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = m_BYTE_APSTITLE)]
            public byte[] szFntData;
        }

        /// <summary>
        /// 日付フォーマット
        /// </summary>
        private enum IX_DATE_FRT
        {
            /// <summary>
            /// Compared with m_FDate_Format of the magnetic date info; NONE, or any value not
            /// listed, matches no case and leaves the APS date text empty.
            /// </summary>
            YYMMDD,
            MMDDYY,
            DDMMYY,
            NONE
        }

        /// <summary>
        /// 時間フォーマット
        /// </summary>
        private enum IX_TIME_FRT
        {
            /// <summary>
            /// Compared with m_FAM_PM_Format; NONE, or an unlisted value, leaves the APS time text
            /// empty.
            /// </summary>
            HOUR24,
            AMPM,
            NONE
        }

        /// <summary>
        /// EXIF設定値
        /// </summary>
        private enum FRONT_EXIF
        {
            /// <summary>
            /// なし
            /// </summary>
            NONE,
            /// <summary>
            /// 日付＋時刻
            /// </summary>
            DATE_TIME,
            /// <summary>
            /// 日付
            /// </summary>
            DATE,
            /// <summary>
            /// 時刻
            /// </summary>
            TIME,
        }

        /// <summary>
        /// DPOF設定値
        /// </summary>
        private enum FRONT_DPOF
        {
            /// <summary>
            /// なし
            /// </summary>
            NONE,
            /// <summary>
            /// 日付
            /// </summary>
            DTM,
            /// <summary>
            /// ﾌｧｲﾙ　ID
            /// </summary>
            FID,
            /// <summary>
            /// ｺﾒﾝﾄ
            /// </summary>
            CMT,
            /// <summary>
            /// 日付＋ﾌｧｲﾙ　ID 
            /// </summary>
            DTM_FID,
            /// <summary>
            /// 日付＋ｺﾒﾝﾄ
            /// </summary>
            DTM_CMT,
            /// <summary>
            /// ﾌｧｲﾙ　ID ＋ｺﾒﾝﾄ
            /// </summary>
            FID_CMT,
            /// <summary>
            /// 日付＋ﾌｧｲﾙ　ID ＋ｺﾒﾝﾄ
            /// </summary>
            DTM_FID_CMT
        }

        /// <summary>
        /// APS設定値
        /// </summary>
        private enum FRONT_APS
        {
            /// <summary>
            /// 撮影年月日 ＋ 時刻 ＋ ﾀｲﾄﾙ
            /// </summary>
            DATE_TIME_TITLE,
            /// <summary>
            /// 撮影年月日 ＋ ﾀｲﾄﾙ
            /// </summary>
            DATE_TITLE,
            /// <summary>
            /// 撮影年月日 ＋ 時刻
            /// </summary>
            DATE_TIME,
            /// <summary>
            /// 撮影年月日
            /// </summary>
            DATE,
            /// <summary>
            /// ﾀｲﾄﾙ
            /// </summary>
            TITLE
        }

        /// <summary>
        /// GetLogfont assigns RIGHT to both LocateH and LocateV; the numeric values are what
        /// LOGFONTPLUS receives.
        /// </summary>
        private enum LOCATE
        {
            /// <summary>
            /// 右
            /// </summary>
            RIGHT = 1,
            /// <summary>
            /// 左
            /// </summary>
            LEFT = 2,
            /// <summary>
            /// 中央
            /// </summary>
            CENTER = 3,
        }

        /// <summary>
        /// _GetFontPoint maps these to a target text height of 3, 5 or 7 mm; any other configured
        /// value is treated like STANDARD.
        /// </summary>
        private enum FRONT_SIZE
        {
            /// <summary>
            /// 小
            /// </summary>
            SMALL,
            /// <summary>
            /// 標準
            /// </summary>
            STANDARD,
            /// <summary>
            /// 大
            /// </summary>
            BIG
        }

        /// <summary>
        /// フロント出力用文字列ステータス
        /// </summary>
        private enum FP_STATUS
        {
            /// <summary>
            /// 日付
            /// </summary>
            DATE = 1,
            /// <summary>
            /// FileID
            /// </summary>
            FID = 2,
            /// <summary>
            /// コメント
            /// </summary>
            COMMENT = 4
        }

        /// <summary>
        /// フロント出力用APS文字列ステータス
        /// </summary>
        private enum FP_STATUS_APS
        {
            /// <summary>
            /// 日付
            /// </summary>
            DATE = 1,
            /// <summary>
            /// 時間
            /// </summary>
            TIME = 2,
            /// <summary>
            /// タイトル
            /// </summary>
            TITLE = 4
        }

        #endregion

        #region 定数

        private const int m_ciROOL = 0;

        /// <summary>
        /// APSタイトル長
        /// </summary>
        private const int m_BYTE_APSTITLE = 82;

        #endregion

        #region メンバー変数

        /// <summary>
        /// Config.XMLクラスインスタンス
        /// </summary>
        private CONFIGXML m_configInf;
        /// <summary>
        /// ProcessOutPutにより生成されるInput.XMLクラスインスタンス
        /// </summary>
        private Print_Info m_PrintInf;
        /// <summary>
        /// ProcessOutPutにより生成されるInput.XMLクラスインスタンス
        /// </summary>
        private Frame_Info m_FrmInf;
        /// <summary>
        /// ProcessOutPutにより生成されるInput.XMLクラスインスタンス
        /// </summary>
        private Paper_Info m_PapInf;
        /// <summary>
        /// ProcessOutPutにより生成されるInput.XMLクラスインスタンス
        /// </summary>
        private Piece_Info m_PieceInf;
        /// <summary>
        /// Printers.XMLクラスインスタンス
        /// </summary>
        private Printers_Info m_PrintersInfo;
        /// <summary>
        /// 生成されるフロント出力用文字列
        /// </summary>
        private string m_FPStr = string.Empty;

        /// <summary>
        /// Set by CreateFPString from the first configured font, or from the message-table default;
        /// _GetStrSize and GetLogfont read it, so both depend on CreateFPString running first.
        /// </summary>
        private string m_FontFace;

        /// <summary>
        /// Point size chosen by the string builders through their ref parameter; it stays 0 when no
        /// text was produced.
        /// </summary>
        private int m_fPoint;

        /// <summary>
        /// True only through the three-argument constructor; it makes CreateFPString use a BaseSize
        /// of 0, which turns off every width check so no part is dropped or cut.
        /// </summary>
        private bool m_IsLenNoChk;

        /// <summary>
        /// APS磁気から取り出したﾀｲﾄﾙを取得
        /// fid:磁気ファイル
        /// KomaNo:コマ番号
        /// FntData:
        /// </summary>
        /// <param name="Arg"></param>
        /// <returns></returns>
        [DllImport("GFunction.dll", EntryPoint = "IxCreateFntTitle")]
        private static extern int IxCreateFntTitle(ref T_IXCREATEFNT_ARG Arg);
        /// <summary>
        /// Edge thickness values given to TextEdgeThin: the thinner one is used when the text
        /// colour and edge colour are identical.
        /// </summary>
        private readonly int m_THIN_DEFAULT = 4;
        private readonly int m_THIN_SAMECOLOR = 2;
        #endregion

        #region Method

        /// <summary>
        /// コンストラクター
        /// </summary>
        /// <param name="printInf"></param>
        /// <param name="PapInf"></param>
        /// <param name="pieceInf"></param>
        /// <param name="configInf"></param>
        /// <param name="pPrintersInfo"></param>
        /// <returns></returns>
        public FrontPrintCreate(Print_Info printInf,
                            Paper_Info PapInf,
                            Piece_Info pieceInf,
                            CONFIGXML configInf,
                            Printers_Info pPrintersInfo)
        {
            // Frame info is derived from the print info here, not passed in. All five references
            // are kept for later calls, and none is checked for null at this point.
            this.m_PrintInf = printInf;
            this.m_FrmInf = Collect.GetFrameInfo(this.m_PrintInf);
            this.m_configInf = configInf;
            this.m_PapInf = PapInf;
            this.m_PieceInf = pieceInf;
            m_PrintersInfo = pPrintersInfo;
        }

        /// <summary>
        /// コンストラクター
        /// </summary>
        /// <param name="frmInf"></param>
        /// <param name="pieceInf"></param>
        /// <param name="configInf"></param>
        /// <returns></returns>
        public FrontPrintCreate(Frame_Info frmInf,
                            Piece_Info pieceInf,
                            CONFIGXML configInf)
        {
            // Without print, paper or printer info, GetLogfont returns false, _GetResolusion falls
            // back to 300 and AddOffsetAtDS4080 returns 0. This form is only useful for producing
            // the text through CreateFPString and GetFPString.
            this.m_FrmInf = frmInf;
            this.m_PieceInf = pieceInf;
            this.m_configInf = configInf;
            this.m_IsLenNoChk = true;
        }

        ///<summary>生成されるフロント出力用文字列を作成し取得します。</summary>
        public bool CreateFPString(int RotAngle)
        {
            // These three objects are dereferenced unconditionally below, so a missing one ends
            // the call with false before any logging.
            if (m_FrmInf == null)
            {
                return false;
            }
            if (m_configInf == null)
            {
                return false;
            }
            if (m_PieceInf == null)
            {
                return false;
            }

            // Any exception below is logged and flushed, and control then falls through to the
            // length test. The result then depends on whatever m_FPStr already held.
            try
            {
                // Only the first configured font is used; an empty list falls back to a default
                // face from the message table.
                if (this.m_configInf.m_FSystem_Data_Setting.m_FOperator_Selections
                    .m_FFront_Print.m_VFont_Setting.Count > 0)
                {
                    m_FontFace = this.m_configInf.m_FSystem_Data_Setting.m_FOperator_Selections
                    .m_FFront_Print.m_VFont_Setting[0];
                }
                else
                {
                    m_FontFace = CMessageMan.getMessage((int)ZENROTIX.Controller.Common.EMSGNO.FONT_DELIFAULT);
                }

                int BaseSize;
                // BaseSize is the widest the caption may be, in pixels. It is computed from paper
                // size, rotation and alignment unless length checks are disabled.
                if (!this.m_IsLenNoChk)
                {
                    BaseSize = _CalcBaseSize(this.m_PrintInf, this.m_PapInf, this.m_FrmInf, RotAngle);
                }
                else
                {
                    BaseSize = 0;
                }

                // Without a media type the source of the text cannot be decided, so this is logged
                // as abnormal and the call fails.
                if (m_PieceInf.m_VInput_Media_Type.Count == 0)
                {
                    CCommonLog.outimageCreateLog.LogToMemory((int)EIFILE_LVL.LL_ABN, "FrontPrintCreate::CreateFPString() Media_Type Nothing");
                    return false;
                }

                // A film attribute marks film input. Only film whose code analyses as APS gets a
                // caption; other film leaves m_FPStr as it was. Input without a film attribute
                // goes through the DPOF/EXIF path.
                if (m_PieceInf.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count > 0)
                {
                    // Reads the first scanning info entry; an empty list throws here and ends in
                    // the catch block below.
                    AnalysisCode code = CheckFilmCode.FilmCodeAnalysis(m_PieceInf.m_VScanning_Info[0].m_FFilm_Code);
                    if (code == AnalysisCode.APS)
                    {
                        m_FPStr = _CreateFPString4Aps(BaseSize, m_FontFace, ref m_fPoint);
                    }
                }
                else
                {
                    // Both builders write the chosen point size into m_fPoint through the ref
                    // argument.
                    m_FPStr = _CreateFPString4Media(BaseSize, m_FontFace, ref m_fPoint);
                }
            }
            catch (Exception exp)
            {
                // The stack trace is added and the memory log written out with FileOut, so a
                // failure here is preserved even though the method continues.
                CCommonLog.outimageCreateLog.LogToMemory((int)EIFILE_LVL.LL_FATAL,
                    "CreateFPString() Parameter Error" + exp.Message + " : " + exp.GetType().ToString());

                CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, exp.StackTrace);     // v2264
                CCommonLog.outimageCreateLog.FileOut();
            }

            // Success means only that some text was produced; an empty caption reports false even
            // when no error occurred.
            if (m_FPStr.Length > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// ラージサイズ用LogFont構造体を取得します。
        /// </summary>
        /// <param name="Base_W">印字範囲幅</param>
        /// <param name="Base_H">印字範囲高さ</param>
        /// <param name="RotAngle">回転角度</param>
        /// <param name="Offset_Btn">級内オフセット量(Btm)</param>
        /// <param name="Offset_Side_LR">級内オフセット量(L/R)</param>
        /// <param name="Offset_Side_TB">級内オフセット量(T/B)</param>
        /// <param name="logFont"></param>
        /// <returns></returns>
        public bool GetLogfont(int Base_W,
                            int Base_H,
                            int RotAngle,
                            int Offset_Btn,
                            int Offset_Side_LR,
                            int Offset_Side_TB,
                            out LOGFONTPLUS logFont)
        {
            // Starts from a default LOGFONTPLUS, so on the early-return path the caller gets an
            // all-default structure together with false.
            LOGFONTPLUS charLogFont = new LOGFONTPLUS();

            if (m_PrintInf == null || m_PapInf == null)
            {
                logFont = charLogFont;
                return false;
            }
            //フォント情報設定
            charLogFont.lfFaceName = this.m_FontFace;
            // Converts points to pixels at the paper resolution and negates the result, which in
            // LOGFONT asks for a character height rather than a cell height. For example, 14 pt at
            // 300 dpi gives -(14 / 72 * 300) = -58.
            charLogFont.lfHeight = -(int)((m_fPoint / 72d) * _GetResolusion());	// 文字サイズ dpi変換
            charLogFont.lfWidth = 0;	//文字幅（高さに準ずる）
            charLogFont.lfEscapement = 0;	//文字列表示角度
            charLogFont.lfOrientation = 0;	//文字の表示角度
            //文字の太さ	（500だと細文字）
            charLogFont.lfWeight = 0;	//太字 700（太い）、細字500（細い）、標準400(中）
            //true／false値で斜体を設定
            charLogFont.lfItalic = 0;
            //true／false値で下線を設定
            charLogFont.lfUnderline = 0;
            //true／false値で取消線を設定
            charLogFont.lfStrikeOut = 0;
            //使用する文字セット
            charLogFont.lfCharSet = Int32.Parse(CMessageMan.getMessage((int)EMSGNO.FONT_LFCHARSET));	//日本機器専用のコード
            //出力精度	フォント選択時の曖昧は場合の使用選択
            charLogFont.lfOutPrecision = 0;
            //切り取り精度	フォントマップのクリップ精度を設定
            charLogFont.lfClipPrecision = 0;
            //文字列出力における実際の出力文字列画像の情報を設定
            charLogFont.lfQuality = 0;
            //文字間隔(文字当たりのピッチとファミリー)
            charLogFont.lfPitchAndFamily = 0;
            // Both locate fields use the RIGHT value of LOCATE.
            charLogFont.LocateH = (int)LOCATE.RIGHT;
            charLogFont.LocateV = (int)LOCATE.RIGHT;

            // 文字輝度
            charLogFont.TextColorR = (int)this.m_configInf.m_FSystem_Data_Setting.m_FOperator_Selections
                                .m_FFront_Print.m_FFrontPrint_Color.m_FRed;
            charLogFont.TextColorG = (int)this.m_configInf.m_FSystem_Data_Setting.m_FOperator_Selections
                                .m_FFront_Print.m_FFrontPrint_Color.m_FGreen;
            charLogFont.TextColorB = (int)this.m_configInf.m_FSystem_Data_Setting.m_FOperator_Selections
                                .m_FFront_Print.m_FFrontPrint_Color.m_FBlue;
            charLogFont.TextEdgeColorR = (int)this.m_configInf.m_FSystem_Data_Setting.m_FOperator_Selections
                                .m_FFront_Print.m_FFrontPrint_Edge_Color.m_FRed;
            charLogFont.TextEdgeColorG = (int)this.m_configInf.m_FSystem_Data_Setting.m_FOperator_Selections
                                .m_FFront_Print.m_FFrontPrint_Edge_Color.m_FGreen;
            charLogFont.TextEdgeColorB = (int)this.m_configInf.m_FSystem_Data_Setting.m_FOperator_Selections
                                .m_FFront_Print.m_FFrontPrint_Edge_Color.m_FBlue;
            // 枠幅
            if (charLogFont.TextColorR == charLogFont.TextEdgeColorR &&
                charLogFont.TextColorG == charLogFont.TextEdgeColorG &&
                charLogFont.TextColorB == charLogFont.TextEdgeColorB)
            {
                // 文字輝度と枠色が同色は枠幅細く
                charLogFont.TextEdgeThin = m_THIN_SAMECOLOR;
            }
            else
            {
                // Differing text and edge colours get the wider edge of 4; identical colours use
                // 2.
                charLogFont.TextEdgeThin = m_THIN_DEFAULT;
            }
            //背景輝度
            charLogFont.BackColorR = 255;
            // The background is white. BackTransparency below decides whether it shows.
            charLogFont.BackColorG = 255;
            charLogFont.BackColorB = 255;

            // A configured back colour of 0 keeps the background fully transparent; any other
            // value makes it semi-transparent at 128 of 255.
            if (this.m_configInf.m_FSystem_Data_Setting.m_FOperator_Selections
                        .m_FFront_Print.m_FFrontPrint_Back_Color == 0)
            {
                //背景透明度　色を付けないときは透明度を0
                charLogFont.BackTransparency = 0;
            }
            else
            {
                //背景透明度　色を付けるときは半透明に設定
                charLogFont.BackTransparency = 128;
            }

            // Measures the final caption at the chosen point size and paper resolution; w is the
            // text length and h its height, in pixels before rotation.
            SizeF strSize = _GetStrSize(m_FPStr, m_FontFace, m_fPoint, _GetResolusion());

            int w = (int)strSize.Width;
            int h = (int)strSize.Height;
            // Centring values: along the height for the 90 and 270 cases, along the width for 0
            // and 180. For example, Base_W 1200 and w 400 give Positio_Side 400.
            int Positio_left = ((Base_H - w) / 2);	//左から書く場合の縦方向の位置
            int Positio_Side = ((Base_W - w) / 2);	//左から書く場合の横方向の位置

            // Alignment switch for the first frame GUI entry; any value other than RIGHT_SIDE or
            // LEFT_SIDE is treated as centred.
            uint frontSW = m_FrmInf.m_VGui_Info[0].m_VFrontPrintSW[0];
            // The distance from the edge that is the print's bottom at this rotation, plus the
            // caller's extra bottom offset.
            int offset_Bottom = _CalcBottomOffset(this.m_PrintInf, this.m_PapInf, RotAngle);
            offset_Bottom += Offset_Btn;

            //左寄せ・右寄せ字面設定
            int offset_SideLR = 0;
            // The side margin is only needed for left or right alignment; centred text keeps 0.
            if (frontSW == (uint)Front_Print.CFRONT_INFORMATION_LEFT_RIGHT.RIGHT_SIDE ||
                frontSW == (uint)Front_Print.CFRONT_INFORMATION_LEFT_RIGHT.LEFT_SIDE)
            {
                offset_SideLR = _CalcLeftRightOffset(this.m_PrintInf, this.m_PapInf, RotAngle, frontSW);
            }

            string dbgstr;

            // Each case places the text along the edge that is the bottom of the image after
            // rotation. It also sets the escapement in tenths of a degree. For 90 and 270 it swaps
            // the box sizes, because the text then runs vertically.
            switch (RotAngle)
            {
                // Unrotated: text sits above the bottom edge, right-aligned text ends
                // offset_SideLR from the right, and left-aligned text starts offset_SideLR from
                // the left.
                case 0:
                    if (frontSW == (uint)Front_Print.CFRONT_INFORMATION_LEFT_RIGHT.RIGHT_SIDE)
                    {
                        charLogFont.PositionX = Base_W - w - offset_SideLR;
                    }
                    else if (frontSW == (uint)Front_Print.CFRONT_INFORMATION_LEFT_RIGHT.LEFT_SIDE)
                    {
                        charLogFont.PositionX = offset_SideLR;
                    }
                    else
                    {
                        charLogFont.PositionX = Positio_Side;
                    }
                    // Subtracting h and the bottom offset puts the text's top edge that far above
                    // the bottom of the print area.
                    charLogFont.PositionY = Base_H - h - offset_Bottom;
                    charLogFont.SizeCX = w;
                    charLogFont.SizeCY = h;
                    charLogFont.lfEscapement =	// 印字角度
                        charLogFont.lfOrientation = 0;
                    // Only the 0 and 90 cases get the machine-specific shift; here it raises the
                    // text by the returned number of pixels.
                    charLogFont.PositionY = charLogFont.PositionY - AddOffsetAtDS4080();
		     break;
                // At 90 degrees the bottom offset is measured from the left edge, and alignment
                // moves the text along the height, so w is used as the length.
                case 90:
                    charLogFont.PositionX = offset_Bottom;
                    if (frontSW == (uint)Front_Print.CFRONT_INFORMATION_LEFT_RIGHT.RIGHT_SIDE)
                    {
                        charLogFont.PositionY = Base_H - w - offset_SideLR;
                    }
                    else if (frontSW == (uint)Front_Print.CFRONT_INFORMATION_LEFT_RIGHT.LEFT_SIDE)
                    {
                        charLogFont.PositionY = offset_SideLR;
                    }
                    else
                    {
                        charLogFont.PositionY = Positio_left;
                    }
                    // The box is h wide and w tall, and the escapement is 2700, which is 270
                    // degrees in LOGFONT tenths of a degree.
                    charLogFont.SizeCX = h;
                    charLogFont.SizeCY = w;
                    charLogFont.lfEscapement =	// 印字角度
                        charLogFont.lfOrientation = 270 * 10;
                    // Here the machine-specific shift moves the text further from the left edge
                    // instead of up.
                    charLogFont.PositionX = charLogFont.PositionX + AddOffsetAtDS4080();
                    break;
                // Upside down: the bottom offset is measured from the top, and right and left
                // alignment trade edges compared with the 0 case.
                case 180:
                    if (frontSW == (uint)Front_Print.CFRONT_INFORMATION_LEFT_RIGHT.RIGHT_SIDE)
                    {
                        charLogFont.PositionX = offset_SideLR;
                    }
                    else if (frontSW == (uint)Front_Print.CFRONT_INFORMATION_LEFT_RIGHT.LEFT_SIDE)
                    {
                        charLogFont.PositionX = Base_W - w - offset_SideLR;
                    }
                    else
                    {
                        charLogFont.PositionX = Positio_Side;
                    }
                    // No height is subtracted here, unlike the 0 case. The offset is used directly
                    // as the distance from the top.
                    charLogFont.PositionY = offset_Bottom;
                    charLogFont.SizeCX = w;
                    charLogFont.SizeCY = h;
                    charLogFont.lfEscapement =	// 印字角度
                        charLogFont.lfOrientation = 180 * 10;
                    break;
                // At 270 degrees the bottom offset is measured from the right edge, and left and
                // right swap relative to the 90 case.
                case 270:
                    // Subtracting h keeps the text's full height inside the right edge.
                    charLogFont.PositionX = Base_W - h - offset_Bottom;
                    if (frontSW == (uint)Front_Print.CFRONT_INFORMATION_LEFT_RIGHT.RIGHT_SIDE)
                    {
                        charLogFont.PositionY = offset_SideLR;
                    }
                    else if (frontSW == (uint)Front_Print.CFRONT_INFORMATION_LEFT_RIGHT.LEFT_SIDE)
                    {
                        charLogFont.PositionY = Base_H - w - offset_SideLR;
                    }
                    else
                    {
                        charLogFont.PositionY = Positio_left;
                    }
                    charLogFont.SizeCX = h;
                    charLogFont.SizeCY = w;
                    charLogFont.lfEscapement =	// 印字角度
                        charLogFont.lfOrientation = 090 * 10;
                    break;
                // Any angle other than 0, 90, 180 or 270 leaves position, size and escapement at
                // 0, and only the console offsets below are applied.
                default:
                    break;
            }

            //コンソールから調整された値で上書き
            charLogFont.PositionX = charLogFont.PositionX + Offset_Side_LR;
            // The operator's fine adjustments are added last, so they shift the text on top of
            // every calculated position.
            charLogFont.PositionY = charLogFont.PositionY + Offset_Side_TB;

            // Logs face, point size, resolution and box size as an informational entry each time a
            // font is produced.
            dbgstr = "フロントプリント情報 : FontFace =" + charLogFont.lfFaceName +
                    ", FontPoint = " + m_fPoint.ToString() +
                    ", Resolusion = " + this._GetResolusion() +
                    ", Rect SizeCX = " + charLogFont.SizeCX +
                    ", Rect SizeCY = " + charLogFont.SizeCY;

            CCommonLog.outimageCreateLog.LogToMemory((int)EIFILE_LVL.LL_INFO, dbgstr);

            // Returns true even for the default rotation case, where no position was calculated.
            logFont = charLogFont;
            return true;
        }

        /// <summary>
        /// フロント出力用文章取得メソッド
        /// </summary>
        /// <returns></returns>
        public string GetFPString()
        {
            // Returns the text stored by the last CreateFPString call, or an empty string if none
            // was produced.
            return m_FPStr;
        }

        /// <summary>
        /// フロント出力用文章取得メソッド
        /// </summary>
        /// <returns></returns>
        private string _CreateFPString4Media(int BaseSize, string FontFace, ref int fPoint)
        {
            // Format is a bit set of FP_STATUS flags that selects which parts, among date, file ID
            // and comment, to gather.
            int Format = 0;

            // Each combined DPOF setting sets the matching FP_STATUS bits. For example, DTM_CMT
            // gives 1 | 4 = 5.
            switch (m_configInf.m_FSystem_Data_Setting.m_FOperator_Selections
                        .m_FFront_Print.m_FFrontPrint_DPOF_Item_Media)
            {
                // 日付
                case (uint)FRONT_DPOF.DTM:
                    Format |= (int)FP_STATUS.DATE;
                    break;
                // FileID
                case (uint)FRONT_DPOF.FID:
                    Format |= (int)FP_STATUS.FID;
                    break;
                // ｺﾒﾝﾄ
                case (uint)FRONT_DPOF.CMT:
                    Format |= (int)FP_STATUS.COMMENT;
                    break;
                // 日付＋ﾌｧｲﾙ　ID 
                case (uint)FRONT_DPOF.DTM_FID:
                    Format |= (int)FP_STATUS.DATE;
                    Format |= (int)FP_STATUS.FID;
                    break;
                // 日付＋ｺﾒﾝﾄ
                case (uint)FRONT_DPOF.DTM_CMT:
                    Format |= (int)FP_STATUS.DATE;
                    Format |= (int)FP_STATUS.COMMENT;
                    break;
                // ﾌｧｲﾙ　ID ＋ｺﾒﾝﾄ
                case (uint)FRONT_DPOF.FID_CMT:
                    Format |= (int)FP_STATUS.FID;
                    Format |= (int)FP_STATUS.COMMENT;
                    break;
                // 日付＋ﾌｧｲﾙ　ID ＋ｺﾒﾝﾄ
                case (uint)FRONT_DPOF.DTM_FID_CMT:
                    Format |= (int)FP_STATUS.DATE;
                    Format |= (int)FP_STATUS.FID;
                    Format |= (int)FP_STATUS.COMMENT;
                    break;
                // NONE, or any value not listed, clears all bits, so the method returns an empty
                // string with a point size of 0.
                case (uint)FRONT_DPOF.NONE:
                default:
                    Format = 0;
                    break;
            }

            // Each part stays empty when its bit is off or its source list is empty; the empty
            // parts are then skipped during assembly.
            string DateString = string.Empty;
            string FIDString = string.Empty;
            string CmtString = string.Empty;
            if ((Format & (int)FP_STATUS.DATE) != 0)
            {
                // A DPOF date takes priority and is used as stored. EXIF is only consulted when no
                // DPOF date exists and the EXIF setting is not NONE.
                if ((m_FrmInf.m_FOriginal_Image_Source.m_VFrame_DPOF_Info.Count > 0) &&
                    (m_FrmInf.m_FOriginal_Image_Source.m_VFrame_DPOF_Info[0].m_VDscDate.Count > 0))
                {
                    DateString += m_FrmInf.m_FOriginal_Image_Source.m_VFrame_DPOF_Info[0].m_VDscDate[0];
                }
                else if (m_configInf.m_FSystem_Data_Setting.m_FOperator_Selections
                            .m_FFront_Print.m_FFrontPrint_Exif_Item_Media != (uint)FRONT_EXIF.NONE)
                {
                    // The original capture time is preferred; the digitised time is the fallback
                    // when the original is missing.
                    if (m_FrmInf.m_FOriginal_Image_Source.m_VEXIF_Info.Count > 0)
                    {
                        if (m_FrmInf.m_FOriginal_Image_Source.m_VEXIF_Info[0].m_VDateTimeOriginal.Count > 0)
                        {
                            DateString += m_FrmInf.m_FOriginal_Image_Source.m_VEXIF_Info[0].m_VDateTimeOriginal[0];
                        }
                        else if (m_FrmInf.m_FOriginal_Image_Source.m_VEXIF_Info[0].m_VDateTimeDigitized.Count > 0)
                        {
                            DateString += m_FrmInf.m_FOriginal_Image_Source.m_VEXIF_Info[0].m_VDateTimeDigitized[0];
                        }
                        if (DateString.Length > 0)
                        {
                            // Expects the EXIF form "YYYY:MM:DD hh:mm:ss", split at its first
                            // space.
                            int SpaceIndex = DateString.IndexOf(" ");

                            //"日付 時刻"に加工
                            string DateStr = DateString.Remove(SpaceIndex + 1);  // Index +1 まで切り取り
                            // DateStr keeps the trailing space, so joining the two halves again
                            // needs no separator.
                            string TimeStr = DateString.Substring(SpaceIndex + 1); //Index +1 から切り取り
                            // ":" => "."変換
                            string repOld = ":";
                            string repNew = ".";
                            // Only the date half has its colons turned into dots. "YYYY:MM:DD
                            // hh:mm:ss" becomes "YYYY.MM.DD hh:mm:ss", and the time keeps its
                            // colons.
                            DateStr = DateStr.Replace(repOld, repNew);
                            DateString = DateStr + TimeStr;

                            // The dot replacement does not change the string's length, so
                            // SpaceIndex still marks the space. DATE keeps "YYYY.MM.DD", TIME
                            // keeps "hh:mm:ss", and DATE_TIME keeps both.
                            switch (m_configInf.m_FSystem_Data_Setting.m_FOperator_Selections
                                        .m_FFront_Print.m_FFrontPrint_Exif_Item_Media)
                            {
                                case (uint)FRONT_EXIF.DATE:
                                    DateString = DateString.Remove(SpaceIndex);//Index まで切り取り
                                    break;
                                case (uint)FRONT_EXIF.TIME:
                                    DateString = DateString.Substring(SpaceIndex + 1);// Index +1 から切り取り
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
            }

            // The file ID comes only from DPOF data; there is no EXIF fallback.
            if (((Format & (int)FP_STATUS.FID) != 0) &&
                (m_FrmInf.m_FOriginal_Image_Source.m_VFrame_DPOF_Info.Count > 0) &&
                (m_FrmInf.m_FOriginal_Image_Source.m_VFrame_DPOF_Info[0].m_VDscFID.Count > 0))
            {
                FIDString += m_FrmInf.m_FOriginal_Image_Source.m_VFrame_DPOF_Info[0].m_VDscFID[0];
            }

            // Like the file ID, the comment comes only from the first DPOF entry.
            if (((Format & (int)FP_STATUS.COMMENT) != 0) &&
                (m_FrmInf.m_FOriginal_Image_Source.m_VFrame_DPOF_Info.Count > 0) &&
                (m_FrmInf.m_FOriginal_Image_Source.m_VFrame_DPOF_Info[0].m_VDscComment.Count > 0))
            {
                CmtString += m_FrmInf.m_FOriginal_Image_Source.m_VFrame_DPOF_Info[0].m_VDscComment[0];
            }


            string strRet = string.Empty;
            // The point size is chosen from all parts joined, so every part is printed at one
            // size.
            string str = DateString + FIDString + CmtString;
            if (str.Length == 0)
            {
                fPoint = 0;
                return string.Empty;
            }
            // The size depends only on the configured target height, not on the available width.
            // Width is enforced afterwards by dropping parts.
            fPoint = _GetFontPoint(str, FontFace, _GetResolusion());
            if (DateString.Length > 0)
            {
                // Parts are added in the order date, file ID, comment. The first part that would
                // push the text past BaseSize stops assembly, and what has been built so far is
                // returned.
                if (_CheckStrLength(DateString, FontFace, fPoint, BaseSize) == false)
                {
                    return strRet;
                }
                strRet += DateString;
                strRet += " ";	// 半角スペースを入力
            }
            if (FIDString.Length > 0)
            {
                // The test includes the separating space already in strRet, so it measures exactly
                // the text that would be printed.
                if (_CheckStrLength(strRet + FIDString, FontFace, fPoint, BaseSize) == false)
                {
                    return strRet;
                }
                strRet += FIDString;
                strRet += " ";	// 半角スペースを入力
            }
            if (CmtString.Length > 0)
            {
                if (_CheckStrLength(strRet + CmtString, FontFace, fPoint, BaseSize) == false)
                {
                    return strRet;
                }
                strRet += CmtString;
            }

            // Trim removes the trailing separator left after the last part.
            strRet = strRet.Trim();

            return strRet;
        }

        /// <summary>
        /// フロント出力用文章取得メソッド
        /// </summary>
        /// <returns></returns>
        private string _CreateFPString4Aps(int BaseSize, string FontFace, ref int fPoint)
        {
            // Format holds FP_STATUS_APS bits; Aps_Pseudo records that the magnetic data for this
            // frame reports a front switch of 0.
            int Format = 0;
            bool Aps_Pseudo = false;

            // The magnetic check is skipped when the print setting is FIT_SUBJECT_TYPE. It also
            // needs APS magnetic info with at least one file path.
            if(m_configInf.m_FSystem_Data_Setting.m_FOperator_Selections.m_FFront_Print.m_FInjiSitei != (int)Front_Print.INJI_SITEI.FIT_SUBJECT_TYPE)
            {
                if (m_PieceInf.m_VAPSFilm_Mag_Info != null && m_PieceInf.m_VAPSFilm_Mag_Info.Count > 0)
                {
                    T_IXDATAINFO tixdatainfo = new T_IXDATAINFO();
                    string fid = this.m_PieceInf.m_VAPSFilm_Mag_Info[0].m_VMag_File_Path[0];
                    // Reads the magnetic record for this frame number. A failed read leaves
                    // Aps_Pseudo false, so date and time stay enabled.
                    bool blnret = IxData.GetIxDataInfoIf(fid, (int)this.m_FrmInf.m_FFrame_No, ref tixdatainfo);
                    if (blnret == true && tixdatainfo.FrontSW == 0)
                    {
                        Aps_Pseudo = true;
                    }
                }
            }

            // This switch has no default, so a setting outside FRONT_APS leaves Format at 0 and
            // the method returns an empty string.
            switch (m_configInf.m_FSystem_Data_Setting.m_FOperator_Selections
                        .m_FFront_Print.m_FFrontPrint_Item)
            {
                // 撮影年月日＋時刻＋ﾀｲﾄﾙ
                case (uint)FRONT_APS.DATE_TIME_TITLE:
                    Format = ((int)FP_STATUS_APS.DATE | (int)FP_STATUS_APS.TIME | (int)FP_STATUS_APS.TITLE);
                    break;
                // 撮影年月日＋ﾀｲﾄﾙ
                case (uint)FRONT_APS.DATE_TITLE:
                    Format = ((int)FP_STATUS_APS.DATE | (int)FP_STATUS_APS.TITLE);
                    break;
                // 撮影年月日＋時刻
                case (uint)FRONT_APS.DATE_TIME:
                    Format = ((int)FP_STATUS_APS.DATE | (int)FP_STATUS_APS.TIME);
                    break;
                // 撮影年月日
                case (uint)FRONT_APS.DATE:
                    Format = (int)FP_STATUS_APS.DATE;
                    break;
                // ﾀｲﾄﾙ
                case (uint)FRONT_APS.TITLE:
                    Format = (int)FP_STATUS_APS.TITLE;
                    break;
            }

            string DateString = string.Empty;
            string TimeString = string.Empty;
            string ApsTitleString = string.Empty;

            if (Aps_Pseudo == true)
            {
                // When Aps_Pseudo is set, date and time are removed and only the title can remain.
                // For example, DATE_TIME_TITLE (7) becomes 4.
                Format &= ~((int)FP_STATUS_APS.DATE | (int)FP_STATUS_APS.TIME);
            }

            // The date and time are read from the first frame date entry, in the format given by
            // the magnetic date info. Without that info both stay empty.
            if (((Format & (int)FP_STATUS_APS.DATE) != 0) && (m_FrmInf.m_VFrame_Date_Info[0].m_VAPS_Mag_Date_Info.Count > 0))
            {
                // The year is reduced to two digits and zero-padded with d2, while month and day
                // are not padded. Year digits 05, month 3 and day 7 give 05.3.7 for YYMMDD, 3.7.05
                // for MMDDYY and 7.3.05 for DDMMYY.
                uint TmpFYear = m_FrmInf.m_VFrame_Date_Info[0].m_FYear % 100;
                switch (m_FrmInf.m_VFrame_Date_Info[0].m_VAPS_Mag_Date_Info[0].m_FDate_Format)
                {
                    case (uint)IX_DATE_FRT.YYMMDD:
                        DateString = TmpFYear.ToString("d2")
                                    + "."
                                    + m_FrmInf.m_VFrame_Date_Info[0].m_FMonth.ToString()
                                    + "."
                                    + m_FrmInf.m_VFrame_Date_Info[0].m_FDay.ToString();
                        break;
                    case (uint)IX_DATE_FRT.MMDDYY:
                        DateString = m_FrmInf.m_VFrame_Date_Info[0].m_FMonth.ToString()
                                    + "."
                                    + m_FrmInf.m_VFrame_Date_Info[0].m_FDay.ToString()
                                    + "."
                                    + TmpFYear.ToString("d2");
                        break;
                    case (uint)IX_DATE_FRT.DDMMYY:
                        DateString = m_FrmInf.m_VFrame_Date_Info[0].m_FDay.ToString()
                                    + "."
                                    + m_FrmInf.m_VFrame_Date_Info[0].m_FMonth.ToString()
                                    + "."
                                    + TmpFYear.ToString("d2");
                        break;
                }
            }

            // Minutes are not zero-padded. In 24-hour form, hour 9 and minute 5 give "9:5".
            if (((Format & (int)FP_STATUS_APS.TIME) != 0) && (m_FrmInf.m_VFrame_Date_Info[0].m_VAPS_Mag_Date_Info.Count > 0))
            {
                switch (m_FrmInf.m_VFrame_Date_Info[0].m_VAPS_Mag_Date_Info[0].m_FAM_PM_Format)
                {
                    case (uint)IX_TIME_FRT.HOUR24:
                        TimeString = m_FrmInf.m_VFrame_Date_Info[0].m_FHour.ToString()
                                    + ":"
                                    + m_FrmInf.m_VFrame_Date_Info[0].m_FMinute.ToString();
                        break;
                    case (uint)IX_TIME_FRT.AMPM:
                        // Hours above 11 lose 12 and get "P"; others get "A". Hour 15 and minute 5
                        // give "3:5P".
                        uint TmpFHour = m_FrmInf.m_VFrame_Date_Info[0].m_FHour;
                        string AmPm = string.Empty;

                        if (TmpFHour > 11)
                        {
                            TmpFHour -= 12;
                            AmPm = "P";
                        }
                        else
                        {
                            AmPm = "A";
                        }
                        TimeString = TmpFHour.ToString()
                                    + ":"
                                    + m_FrmInf.m_VFrame_Date_Info[0].m_FMinute.ToString()
                                    + AmPm;
                        break;
                }
            }

            // The title is read from the first magnetic file path by the native call, using the
            // frame number as the frame index.
            if (((Format & (int)FP_STATUS_APS.TITLE) != 0) &&
                (m_PieceInf.m_VAPSFilm_Mag_Info != null) &&
                (m_PieceInf.m_VAPSFilm_Mag_Info.Count > 0) &&
                (m_PieceInf.m_VAPSFilm_Mag_Info[0].m_VMag_File_Path.Count != 0))
            {
                ApsTitleString = _GetApsTitleStr(m_PieceInf.m_VAPSFilm_Mag_Info[0].m_VMag_File_Path[0], (int)this.m_FrmInf.m_FFrame_No);
            }

            string strRet = string.Empty;
            string str = DateString + TimeString + ApsTitleString;
            if (str.Length == 0)
            {
                fPoint = 0;
                return string.Empty;
            }
            // As on the media path, the point size is chosen from all parts together before any
            // width check.
            fPoint = _GetFontPoint(str, FontFace, _GetResolusion());
            if (ApsTitleString.Length > 0)
            {
                if (_CheckStrLength(ApsTitleString, FontFace, fPoint, BaseSize) == false)
                {
                    // The title has priority. If it alone is too wide, it is cut from the end to
                    // fit and returned without date or time.
                    return _CutStrPrintEnable(ApsTitleString, FontFace, fPoint, BaseSize);
                }
                // The leading space separates the title from a time or date that may be inserted
                // in front of it later; Trim removes it when nothing is added.
                strRet += " ";
                strRet += ApsTitleString;
            }

            if (TimeString.Length > 0)
            {
                if (DateString.Length > 0)
                {
                    // When a date exists, time is added only if date, time and title would all fit
                    // together, so the time is never kept when it would leave no room for the
                    // date.
                    if (_CheckStrLength(DateString + " " + TimeString + strRet, FontFace, fPoint, BaseSize)
                        && _CheckStrLength(TimeString + strRet, FontFace, fPoint, BaseSize))
                    {
                        TimeString = TimeString.Insert(0, " ");
                        strRet = strRet.Insert(0, TimeString);
                    }
                }
                else if (_CheckStrLength(TimeString + strRet, FontFace, fPoint, BaseSize))
                {
                    TimeString = TimeString.Insert(0, " ");
                    strRet = strRet.Insert(0, TimeString);
                }
            }

            // The date goes in last, at the front. If it does not fit, the time and title built so
            // far are returned without it.
            if (DateString.Length > 0)
            {
                if (_CheckStrLength(DateString + strRet, FontFace, fPoint, BaseSize) == false)
                {
                    return strRet;
                }
                strRet = strRet.Insert(0, DateString);
            }

            // Trim removes the leading space left when only a title, or only a time, was
            // assembled.
            strRet = strRet.Trim();
            return strRet;
        }

        /// <summary>
        /// 指定された文字列に、フロント出力用文章に必要なサイズを取得します。
        /// </summary>
        /// <param name="str"></param>
        /// <param name="FontFace"></param>
        /// <param name="Reso"></param>
        /// <returns></returns>
        private int _GetFontPoint(string str, string FontFace, double Reso)
        {
            // Finds the smallest whole point size whose rendered height exceeds the target height,
            // by measuring the actual string with the actual font.
            int Size = 0;

            switch (m_configInf.m_FSystem_Data_Setting.m_FOperator_Selections
                        .m_FFront_Print.m_FFrontPrint_Size)
            {
                case (uint)FRONT_SIZE.SMALL:
                    Size = 3;
                    break;
                case (uint)FRONT_SIZE.STANDARD:
                    Size = 5;
                    break;
                case (uint)FRONT_SIZE.BIG:
                    Size = 7;
                    break;
                default:
                    Size = 5;
                    break;
            }

            // Converts the target height in millimetres to pixels. STANDARD (5 mm) at 300 dpi
            // gives (5 / 25.4) * 300 = 59 px after truncation.
            int limit_h = (int)((Size / 25.4) * Reso);

            SizeF strSize;
            strSize = new SizeF();

            // Tries sizes 1 to 499 in order and returns the first one taller than the limit. This
            // costs up to 499 measurements per call.
            for (int i = 1; i < 500; i++)
            {
                strSize = _GetStrSize(str, FontFace, i, Reso);
                if (strSize.Height > limit_h)
                {
                    return i;
                }
            }
            // If even 499 points does not exceed the limit, 500 is returned as the cap.
            return 500;
        }


        /// <summary>
        /// 指定された文字列を、指定のフォント・フォントポイントにより、出力したときのサイズを取得
        /// </summary>
        /// <param name="FontFace"></param>
        /// <param name="fontP"></param>
        /// <param name="Reso"></param>
        /// <returns></returns>
        private SizeF _GetStrSize(string str, string FontFace, int fontP, double Reso)
        {
            SizeF strSize;
            strSize = new SizeF();

            // A small bitmap serves only as a Graphics surface. Setting its resolution makes
            // MeasureString report sizes in pixels at the paper dpi.
            Bitmap img = new Bitmap(10, 10);
            img.SetResolution((float)Reso, (float)Reso);
            Graphics gra = Graphics.FromImage(img);
            // The font is built from the m_FontFace field with fontP in points, so m_FontFace must
            // be set before any measurement.
            Font ft = new System.Drawing.Font(this.m_FontFace, fontP);

            // 文字列の全体的なサイズを調べる。
            strSize = gra.MeasureString(str, ft);

            // The bitmap, graphics and font are disposed on every call, because this method runs
            // many times in the point-size and cutting loops.
            img.Dispose();
            gra.Dispose();
            ft.Dispose();

            return strSize;
        }

        /// <summary>
        /// 用紙解像度を取得する。
        /// </summary>
        /// <returns></returns>
        private double _GetResolusion()
        {
            // Without paper info, 300 dpi is used so measurements can still proceed.
            if (m_PapInf == null)
            {
                return 300.0;	// エラー値
            }
            double Reso;
            // 10倍値で保存
            if (m_PapInf.m_VSetResolusion.Count > 0)
            {
                // The paper resolution is stored at ten times its value, so 3000 becomes 300.
                Reso = m_PapInf.m_VSetResolusion[0] / 10;
            }
            else
            {
                Reso = 300.0;	// エラー値
            }
            return Reso;
        }

        /// <summary>
        /// 指定された字面が、指定のフォント・フォントポイントにより、出力したときの幅が印字範囲を超えていればfalseを、そうでなければtrueを返却します。
        /// </summary>
        /// <param name="str"></param>
        /// <param name="FontFace"></param>
        /// <param name="fPoint"></param>
        /// <param name="BaseSize"></param>
        /// <returns></returns>
        private bool _CheckStrLength(string str, string FontFace, int fPoint, int BaseSize)
        {
            // A BaseSize of 0 means there is no limit, so every string passes.
            if (BaseSize == 0)
            {
                return true;
            }

            // フォントサイズを取得
            SizeF strSize = _GetStrSize(str, FontFace, fPoint, _GetResolusion());

            // Only width is checked; the comparison is in pixels at the paper resolution.
            if (strSize.Width > BaseSize)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 字面最大長を算出します。
        /// </summary>
        /// <param name="prnInf"></param>
        /// <param name="PapInfo"></param>
        /// <param name="frameInfo"></param>
        /// <param name="RotAngle"></param>
        /// <returns></returns>
        private int _CalcBaseSize(Print_Info prnInf,
                                Paper_Info PapInfo,
                                Frame_Info frameInfo,
                                int RotAngle)
        {
            // The printable length along the edge where the text runs: the paper height for 90 and
            // 270, otherwise the width. The WB width is taken off both ends, and a further
            // allowance is removed for left or right alignment.
            int Size;
            int reso;

            reso = PapInfo.m_VSetResolusion[0];
            // Angles 90 and 270 give a nonzero remainder, so the text runs along the paper height.
            if (RotAngle % 180 != 0)
            {
                Size = Collect.ConverPixfromMm((int)prnInf.m_FPaper_Size_H,
                                            reso);
            }
            else
            {
                // A virtual paper width, when present, replaces the real width.
                int width_mm = (int)m_PrintInf.m_FPaper_Size_W;
                if (m_PrintInf.m_VVirtual_Paper_Size_W.Count > 0)
                {
                    width_mm = (int)m_PrintInf.m_VVirtual_Paper_Size_W[0];
                }

                // For right-feed paper the pixel width comes from Collect.GetRealPaperHabaPix
                // instead of a plain millimetre conversion.
                if (PapInfo.m_FFeed == (int)Paper_Info.FEED.RIGHT_SEND)
                { // 右送り
                    Size = Collect.GetRealPaperHabaPix(width_mm, reso);
                }
                else
                {
                    Size = Collect.ConverPixfromMm(width_mm, reso);
                }

                // WB付加分を減らす
                if (width_mm == m_PrintInf.m_FPaper_Size_W)
                {
                    // The left and right WB adjustments are added only when the real paper width
                    // is used. After this, the configured WB width is subtracted twice, once per
                    // side.
                    Size += Collect.ConverPixfromMm(PapInfo.m_FWBAdjustLeft, reso)
                                + Collect.ConverPixfromMm(PapInfo.m_FWBAdjustRight, reso);
                }
            }
            // WBを抜いて余白取る前の長さ(プリント範囲)
            Size -= Collect.ConverPixfromMm((int)prnInf.m_VWbHaba[0], reso) * 2;

            //左寄せ・右寄せの場合は字面を小さくする。
            if (frameInfo.m_VGui_Info[0].m_VFrontPrintSW[0] == (uint)Front_Print.CFRONT_INFORMATION_LEFT_RIGHT.RIGHT_SIDE ||
                frameInfo.m_VGui_Info[0].m_VFrontPrintSW[0] == (uint)Front_Print.CFRONT_INFORMATION_LEFT_RIGHT.LEFT_SIDE)
            {
                // Left or right alignment reduces the length by the pixel equivalent of 50.
                // _CalcLeftRightOffset adds the same 50 to the side offset.
                Size -= Collect.ConverPixfromMm(50, reso);
            }

            return Size;
        }

        /// <summary>
        /// フロントプリントのオフセットを計算します。
        /// </summary>
        /// <param name="prnInf"></param>
        /// <param name="PapInfo"></param>
        /// <param name="RotAngle"></param>
        /// <returns></returns>
        private int _CalcBottomOffset(Print_Info prnInf,
                                    Paper_Info PapInfo,
                                    int RotAngle)
        {
            // Chooses the allocation margin on the side that is the bottom at this rotation:
            // bottom, left, top and right for 0, 90, 180 and 270. Any other angle uses 0.
            int offset = 0;
            Allocation_Info alloc = Collect.GetAllocationInfo(prnInf, PapInfo);
            switch (RotAngle)
            {
                case 0:
                    offset = alloc.m_FBottom;
                    break;
                case 90:
                    offset = alloc.m_FLeft;
                    break;
                case 180:
                    offset = alloc.m_FTop;
                    break;
                case 270:
                    offset = alloc.m_FRight;
                    break;
            }
            // 印字範囲取得部でマイナスを取得する事があるので、ここでクリア
            if (offset < 0)
            {
                // A negative margin is clamped to 0 before the WB width is added. For example, a
                // margin of -2 with a WB width of 3 gives 0 + 3 + 10 = 13, which is then
                // converted.
                offset = 0;
            }
            // The conversion below uses the raw stored resolution, the ten-times value, as
            // Collect.ConverPixfromMm receives it.
            offset += (int)prnInf.m_VWbHaba[0];

            // 微調整
            offset += 10;

            // pix単位に変換
            offset = Collect.ConverPixfromMm(offset, PapInfo.m_VSetResolusion[0]);
            return offset;
        }

        /// <summary>
        /// 左右寄せのフロントプリントオフセットを計算します。
        /// </summary>
        /// <param name="prnInf"></param>
        /// <param name="papInfo"></param>
        /// <param name="RotAngle"></param>
        /// <returns></returns>
        private int _CalcLeftRightOffset(Print_Info prnInf,
                                        Paper_Info papInfo,
                                        int RotAngle,
                                        uint Side)
        {
            // Unlike the bottom offset, negative margins are not clamped here, and the fixed
            // addition is 50 rather than 10.
            int offset = 0;
            Allocation_Info alloc = Collect.GetAllocationInfo(prnInf, papInfo);
            switch (RotAngle)
            {
                // At 0 degrees left uses the left margin. At 180 the sides swap, and at 90 and 270
                // the top and bottom margins stand in for left and right.
                case 0:
                    offset = (Side == (uint)Front_Print.CFRONT_INFORMATION_LEFT_RIGHT.LEFT_SIDE)
                        ? alloc.m_FLeft : alloc.m_FRight;
                    break;
                case 90:
                    offset = (Side == (uint)Front_Print.CFRONT_INFORMATION_LEFT_RIGHT.LEFT_SIDE)
                        ? alloc.m_FTop : alloc.m_FBottom;
                    break;
                case 180:
                    offset = (Side == (uint)Front_Print.CFRONT_INFORMATION_LEFT_RIGHT.LEFT_SIDE)
                        ? alloc.m_FRight : alloc.m_FLeft;
                    break;
                case 270:
                    offset = (Side == (uint)Front_Print.CFRONT_INFORMATION_LEFT_RIGHT.LEFT_SIDE)
                        ? alloc.m_FBottom : alloc.m_FTop;
                    break;
            }
            // The WB width and fixed addition are applied before conversion, so the result is in
            // pixels, like BaseSize.
            offset += (int)prnInf.m_VWbHaba[0];

            // 微調整
            offset += 50;

            // pix単位に変換
            offset = Collect.ConverPixfromMm(offset, papInfo.m_VSetResolusion[0]);
            return offset;
        }

        /// <summary>
        /// 印字文字列を印字範囲サイズ以内に収まるように末尾から削ります。
        /// </summary>
        /// <param name="str"></param>
        /// <param name="BaseSize"></param>
        /// <returns></returns>
        private string _CutStrPrintEnable(string str,
                                        string FontFace,
                                        int fPoint,
                                        int BaseSize)
        {
            // Removes one character at a time from the end until the text fits. If nothing fits,
            // it returns an empty string.
            string strTmp = str;
            while (strTmp.Length > 0)
            {
                // The first removal happens before any test, so the input is always shortened by
                // at least one character. The caller only calls this after the full string failed.
                strTmp = strTmp.Remove(strTmp.Length - 1);
                if (_CheckStrLength(strTmp, FontFace, fPoint, BaseSize))
                {
                    break;
                }
            }
            return strTmp;
        }

        /// <summary>
        /// APS磁気から取り出したﾀｲﾄﾙを取得
        /// </summary>
        /// <param name="MagPath">磁気ファイルのパス</param>
        /// <param name="KomaNo">コマ番号(磁気コマ番号に一致させる)</param>
        /// <returns>ﾀｲﾄﾙ</returns>
        private string _GetApsTitleStr(string MagPath, int KomaNo)
        {
            // Returns an empty string when the native call reports IMAGE_NG or decoding throws.
            string ret = string.Empty;

            T_IXCREATEFNT_ARG tArg;
            tArg = new T_IXCREATEFNT_ARG();

            // The frame number passed as komaNo must match the frame number in the magnetic file.
            tArg.komaNo = KomaNo;
            tArg.MagFilePath = MagPath;
            tArg.szFntData = new byte[m_BYTE_APSTITLE];

            // The return value serves both as the error code and, on success, as the number of
            // title bytes written into szFntData.
            int ix_ret = IxCreateFntTitle(ref tArg);
            if (ix_ret != (int)EIMAGE.IMAGE_NG)
            {
                Encoding enc = Encoding.Unicode;
                try
                {
                    // The bytes are decoded as UTF-16 (Encoding.Unicode), so a return of 10 gives
                    // 5 characters. A count beyond the 82-byte buffer throws and ends in the catch
                    // block below.
                    ret = enc.GetString(tArg.szFntData, 0, ix_ret);

                    CCommonLog.outimageCreateLog.LogToMemory((int)EIFILE_LVL.LL_INFO, string.Format("[ApsMagFntTitleInfo] KomaNo:{0:D} Title:{1}",
                        KomaNo,
                        ret));
                }
                catch (Exception exp)
                {
                    // Decoding failures are logged only at info level and leave the title empty,
                    // so the caption is built from date and time alone.
                    CCommonLog.outimageCreateLog.LogToMemory((int)EIFILE_LVL.LL_INFO, "FrontPrintCreate::_GetApsTitleStr() Encode Failure KomaNo:" + KomaNo.ToString());
                    CCommonLog.outimageCreateLog.LogToMemory((int)EIFILE_LVL.LL_INFO, "ErrorMsg:" + exp.Message + " : " + exp.GetType().ToString());
                }
            }
            return ret;
        }

        /// <summary>
        /// ラージ時の微調整 v1862
        /// </summary>
        /// <returns></returns>
        private int AddOffsetAtDS4080()
        {
            // Returns 0, meaning no shift, when printer or paper info is missing, as with the
            // three-argument constructor.
            if (m_PrintersInfo == null || m_PapInf == null)
            {
                return 0;
            }

            try
            {
                bool isDS40Or80 = false;
                // Only the first machine type name is checked, and it must equal one of the two
                // names exactly.
                if (this.m_PrintersInfo.m_VMachineTypeName.Count > 0)
                {
                    if (this.m_PrintersInfo.m_VMachineTypeName[0] == "DS40"
                        || this.m_PrintersInfo.m_VMachineTypeName[0] == "DS80")
                    {
                        isDS40Or80 = true;
                    }
                }

                if (isDS40Or80)
                {
                    // v2249
                    if (this.m_PapInf.m_VSetResolusion.Count > 0)
                    {
                        // Compares the raw ten-times resolution: 3000 (300 dpi) or below gives 15
                        // pixels, and anything higher gives 30.
                        if (this.m_PapInf.m_VSetResolusion[0] <= 3000)
                        {
                            return 15;
                        }
                        else
                        {
                            return 30;
                        }
                    }
                    else
                    {
                        return 0;
                    }
                }
            }
            catch (Exception exp)
            {
                // Errors are logged and the method falls through to return 0, so a failure never
                // moves the text.
                CCommonLog.outimageCreateLog.LogToMemory((int)EIFILE_LVL.LL_INFO, "AddOffsetAtDS4080()");
                CCommonLog.outimageCreateLog.LogToMemory((int)EIFILE_LVL.LL_INFO, "ErrorMsg:" + exp.Message + " : " + exp.GetType().ToString());
            }

            return 0;
        }


        #endregion // Method

    }
}
