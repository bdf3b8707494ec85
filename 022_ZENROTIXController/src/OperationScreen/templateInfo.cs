/*
 * Defines two readers of template definition INI files built on dataIniInfo. Each constructor
 * registers the sections and keys it knows through InitInfo, and the two-argument form also loads
 * the file when its flag is true. templateInfoV2 reads the MASTER section and decides whether a
 * template is master data. Its USE_SIZE_FRAME count chooses between the A select-button key and
 * the C, P and H keys. templateInfoV1 only registers its sections and keys and adds no checks.
 */
using System;

namespace ZENROTIX.Controller.OperationScreen
{

    public class templateInfoV2 : dataIniInfo
    {

        #region 定数
        #region 有効判定用
        private static String SECTION_MASTER = "MASTER";
        private static String[] strMasterSectionArray = new String[] { SECTION_MASTER };
        private static String KEY_USE_SIZE_FRAME = "USE_SIZE_FRAME";
        private static String KEY_SELECT_FRAME = "SELECT_FRAME_";
        private static String KEY_SELECT_BTN_IMG = "SELECT_BTN_IMG_";
        /// <summary>
        /// The methods below read this array by position: 0 to 3 are the A, C, P and H
        /// select-button keys, 4 to 7 the frame keys, and 8 USE_SIZE_FRAME. Reordering the entries
        /// changes which key each check reads.
        /// </summary>
        private static String[] strMasterKeyArray = new String[] { KEY_SELECT_BTN_IMG + "A", KEY_SELECT_BTN_IMG + "C", KEY_SELECT_BTN_IMG + "P", KEY_SELECT_BTN_IMG + "H", KEY_SELECT_FRAME + "A", KEY_SELECT_FRAME + "C", KEY_SELECT_FRAME + "P", KEY_SELECT_FRAME + "H", KEY_USE_SIZE_FRAME };
        #endregion
        #endregion

        #region コンストラクタ
        public templateInfoV2(String _path)
        {
            //定義ファイル指定
            InitInfo(_path, strMasterSectionArray, strMasterKeyArray);
        }
        /// <summary>
        /// With _bLoadFlg false this matches the one-argument constructor: the file and keys are
        /// registered but nothing is loaded here.
        /// </summary>
        public templateInfoV2(String _path, bool _bLoadFlg)
        {
            //定義ファイル指定
            InitInfo(_path, strMasterSectionArray, strMasterKeyArray);

            if (_bLoadFlg)
            {
                //ロード
                LoadDataInfo();
            }
        }
        #endregion
        /// <summary>
        /// マスターデータ判定
        /// </summary>
        /// <returns>Trueマスター</returns>
        public bool IsMasterData()
        {
            bool bMasterFlg = false;

            // A count of zero means a plain frame template, judged by the A key alone; any other
            // count means a sized frame template, judged by C, H and P.
            uint cnt = GetSizeFrameCount();

            if (cnt == 0)
            {
                //Frameマスター
                if (IsMasterDataA() == true)
                {
                    bMasterFlg = true;
                }
            }
            else
            {
                //Sizeフレーム
                if (IsMasterDataC() == true || IsMasterDataH() == true || IsMasterDataP() == true)
                {
                    bMasterFlg = true;
                }
            }

            return bMasterFlg;
        }

        /// <summary>
        /// マスターデータ総合判定
        /// </summary>
        /// <returns>Trueマスター</returns>
        public bool IsMasterDataAll()
        {
            bool bMasterFlg = false;

            uint cnt = GetSizeFrameCount();

            if (cnt == 0)
            {
                //Frameマスター
                if (IsMasterDataA() == true)
                {
                    bMasterFlg = true;
                }
            }
            else
            {
                //Sizeフレーム
                if (IsMasterDataC() == true && IsMasterDataH() == true && IsMasterDataP() == true)
                {
                    bMasterFlg = true;
                }
            }

            return bMasterFlg;
        }

        /// <summary>
        /// マスターデータ判定　A
        /// </summary>
        /// <returns>Trueマスター</returns>
        public bool IsMasterDataA()
        {
            bool bMasterFlg = false;

            // A is only considered when the size frame count is zero, so A can never be true at
            // the same time as C, P or H.
            if (GetSizeFrameCount() == 0)
            {
                String sVal = GetDataValue(SECTION_MASTER, strMasterKeyArray[0]);

                // Only the presence of a value is checked, not its content.
                if (sVal.Length > 0)
                {
                    bMasterFlg = true;
                }
            }

            return bMasterFlg;
        }

        /// <summary>
        /// マスターデータ判定　C
        /// </summary>
        /// <returns>Trueマスター</returns>
        public bool IsMasterDataC()
        {
            bool bMasterFlg = false;

            // C, P and H all depend on a non-zero size frame count, the opposite of the A case.
            if (GetSizeFrameCount() != 0)
            {
                String sVal = GetDataValue(SECTION_MASTER, strMasterKeyArray[1]);

                if (sVal.Length > 0)
                {
                    bMasterFlg = true;
                }
            }

            return bMasterFlg;
        }
        /// <summary>
        /// マスターデータ判定　P
        /// </summary>
        /// <returns>Trueマスター</returns>
        public bool IsMasterDataP()
        {
            bool bMasterFlg = false;

            if (GetSizeFrameCount() != 0)
            {
                String sVal = GetDataValue(SECTION_MASTER, strMasterKeyArray[2]);

                if (sVal.Length > 0)
                {
                    bMasterFlg = true;
                }
            }

            return bMasterFlg;
        }

        /// <summary>
        /// マスターデータ判定　H
        /// </summary>
        /// <returns>Trueマスター</returns>
        public bool IsMasterDataH()
        {
            bool bMasterFlg = false;

            if (GetSizeFrameCount() != 0)
            {
                String sVal = GetDataValue(SECTION_MASTER, strMasterKeyArray[3]);

                if (sVal.Length > 0)
                {
                    bMasterFlg = true;
                }
            }

            return bMasterFlg;
        }

        /// <summary>
        /// サイズ付きフレームカウント取得処理
        /// </summary>
        /// <returns>カウント</returns>
        public uint GetSizeFrameCount()
        {
            uint uiRet = 0;
            // Index 8 is USE_SIZE_FRAME. The value is read again on every call, so each
            // IsMasterData* method reads it itself.
            String sVal = GetDataValue(SECTION_MASTER, strMasterKeyArray[8]);

            // An empty value counts as 0, and a value of "3" gives 3. A non-numeric or negative
            // value makes Convert.ToUInt32 throw.
            if (sVal.Length > 0)
            {
                uiRet = Convert.ToUInt32(sVal);
            }

            return uiRet;
        }
    }


    public class templateInfoV1 : dataIniInfo
    {

        #region 定数
        private static String SECTION_ERRINFO = "ERR_INFO";
        /// <summary>
        /// V1 registers six sections, starting with ERR_INFO, and thirteen keys. Unlike V2, it adds
        /// no methods of its own that read them.
        /// </summary>
        private static String[] strMasterSectionArray = new String[] { SECTION_ERRINFO, "TMP_DSP_INF", "TMP_C_INF", "TMP_P_INF", "TMP_H_INF", "TMP_B32_INF" };
        private static String KEY_SETTIME = "SetTime";
        private static String KEY_TMPB32NAME = "TMPB32Name";
        private static String[] strMasterKeyArray = new String[] { KEY_SETTIME, "ThumNailName", "PsdFileName", "InputStr", "SizeChk", "PsdName", "IconName", "StrFrame", "InpStr", "InfoName", "C_" + KEY_TMPB32NAME, "P_" + KEY_TMPB32NAME, "H_" + KEY_TMPB32NAME };
        #endregion

        #region コンストラクタ
        public templateInfoV1(String _path)
        {
            //定義ファイル指定
            InitInfo(_path, strMasterSectionArray, strMasterKeyArray);
        }
        public templateInfoV1(String _path, bool _bLoadFlg)
        {
            //定義ファイル指定
            InitInfo(_path, strMasterSectionArray, strMasterKeyArray);

            // Loading happens only when the flag is true.
            if (_bLoadFlg)
            {
                //ロード
                LoadDataInfo();
            }
        }
        #endregion
    }

}
