/*
 * Picks a dedicated index format ID from a film code and the index name stored in an INI-style
 * file, and declares a data holder for index piece layout. GetOnlyFormatID and Is120OnlyFormat
 * both rely on _GetTblIdxOnly120. It turns the film type into a position from 0 to 5 that is
 * shared by the two parallel ID tables, with 0xffff meaning no entry.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ZENROTIX.WIN32API;
using ZENROTIX.Controller.Common;

namespace ZENROTIX.OutImageCreate
{
    public class IndexOnlyFormatManage
    {
        /// <summary>
        /// Both tables are indexed by the same position from _GetTblIdxOnly120, so each must keep
        /// six entries in matching order.
        /// </summary>
        private readonly int[] Tbl_4R_Only120 = new int[] { 5001, 5002, 5003, 5004, 5005, 5006 };
        private readonly int[] Tbl_8R_Only120 = new int[] { 5021, 5022, 5023, 5024, 5025, 5026 };

        public int GetOnlyFormatID(int FormatNo, UInt32 FCode, string IdxFile)
        {
            int OnlyFmtNo = 0;
            UInt32 nTblNo = 0xffff;
            string FNoToIniSection = string.Copy(CCommonCtrlConfig.contConfig.idxKey.IDX_SECTION_PREFIX);
            StringBuilder str = new StringBuilder(64);
            // Reads the IDX_NAME key from the section named prefix plus FormatNo. A missing key
            // yields "Err", which matches neither branch below, so the result stays 0.
            CTalmevexWin32API.PreGetPrivateProfileString(
                                            FNoToIniSection + Convert.ToString(FormatNo),
                                            CCommonCtrlConfig.contConfig.idxKey.IDX_NAME, "Err",
                                            str, 64, IdxFile);
            string s = str.ToString();

            #region (H20.07.13)Update start *** IndexOnlyFormatの処理 ***
            // IDXファイルの形式で分けてテーブル取得
            if (s == "4R(PC)")
            {
                nTblNo = _GetTblIdxOnly120(FCode);
                // The 0xffff check keeps unknown film types from indexing past the end of the
                // table.
                if( nTblNo != 0xffff )
                {
                    OnlyFmtNo = Tbl_4R_Only120[nTblNo];
                }
            }
            else if (s == "8R")
            {
                // For example, a film code analysed as e_IX_ADV135_PC80 gives 2, and under "8R"
                // that selects 5023.
                nTblNo = _GetTblIdxOnly120(FCode);
                if( nTblNo != 0xffff )
                {
                    OnlyFmtNo = Tbl_8R_Only120[nTblNo];
                }
            }
            #endregion (H20.07.13)UpDateEnd *** IndexOnlyFormatの処理 ***


            if (OnlyFmtNo != 0 )
            {
                CCommonLog.outimageCreateLog.LogToMemory( 3, $"IndexOnlyFormatManage::GetOnlyFormatID() 専用インデックスあり FormatNo:" + Convert.ToString( OnlyFmtNo ) );
                CCommonLog.outimageCreateLog.LogToMemory( 3, $"FilmCode:" + Convert.ToString( FCode ) );
            }

            // Zero means no dedicated format applies, whether from an unmatched index name or an
            // unknown film type.
            return OnlyFmtNo;
        }

        /// <summary>
        /// Returns true when FormatID equals this film type's entry in either table, regardless of
        /// the index file's name. Unknown film types give false.
        /// </summary>
        public bool Is120OnlyFormat(int FormatID, UInt32 FCode)
        {
            UInt32 nTblNo = _GetTblIdxOnly120(FCode);
            if( nTblNo != 0xffff )
            {
                if (Tbl_4R_Only120[nTblNo] == FormatID) return true;
                if (Tbl_8R_Only120[nTblNo] == FormatID) return true;
            }
            return false;
        }

        /// <summary>
        /// Linear scan over the whole table that keeps going after a match. It returns true if any
        /// element equals FrmID, and false for an empty table.
        /// </summary>
        private bool _IsFindFrm(int[] Tbl, int FrmID)
        {
            bool bRet = false;
            int i;

            for (i = 0; i < Tbl.Length; i++)
            {
                if (Tbl[i] == FrmID)
                {
                    bRet = true;
                }
            }

            return bRet;
        }

        /// <summary>
        /// Several film types may share one position: the three e_IX_ADV135_APC variants all map to
        /// 1.
        /// </summary>
        private UInt32 _GetTblIdxOnly120(UInt32 FCode)
        {
            UInt32 nRet;

            switch (CheckFilmCode.FilmCodeAnalysis(FCode))
            {
                case FilmeType.e_ZenrotixPrint: nRet = 0; break;
                case FilmeType.e_IX_ADV135_APC:
                case FilmeType.e_IX_ADV135_APC_H:
                case FilmeType.e_IX_ADV135_APC_P: nRet = 1; break;
                case FilmeType.e_IX_ADV135_PC80: nRet = 2; break;
                case FilmeType.e_IX_ADV135_PC140: nRet = 3; break;
                case FilmeType.e_IX_ADV135_180: nRet = 4; break;
                case FilmeType.e_IX_ADV135_240: nRet = 5; break;
                default: nRet = 0xffff; break;
            }

            return nRet;
        }

    }

    public class T_CPIndexPieceInfo
    {
        public int PieceNum;
        public int Long_Short_Type;
        public List<int> FrameNum;
        public int IndexPrintNo;
        public bool IsFullPanorama;
        public int HeadBlank;
        public int ChangeLine;
        public int FrameNumX;
        public int FrameNumY;
        public int FrameNumXY;
        public int Org_HeadBlank;
        public int Org_FrameNumX;
        public int Org_FrameNumXY;
        public int dstW;
        public int dstH;
        public float Zoom_idx2dst;

        public T_CPIndexPieceInfo()
        {
            // FrameNum starts empty rather than null, so callers can add to it directly.
            FrameNum = new List<int>();
            IsFullPanorama = false;
        }
    }
}
