/*
 * Classifies the pieces and frames of an order by input source, reading list-valued fields of
 * XML-mapped structures. Film input and film polarity come from the entry at index MEDIA (0) of a
 * piece's input media list. The digital camera and raw flags come from the first element of a
 * frame's lists, compared against the ON value. The three bool checks treat an empty list as
 * false. GetFilmType indexes the lists without any checks.
 */
namespace ZENROTIX.Controller.Common
{
    using ZENROTIX.Controller.Common.XMLACC;

    /// <summary>
    /// 入力元media種別定義クラス
    /// </summary>
    public class InputMediaType
    {
        #region プロパティ

        /// <summary>
        /// COUNT evaluates to 2. FTYPE_NEGA is an alias equal to NEGA_FILM (1) and does not change
        /// COUNT.
        /// </summary>
        public enum eFilmType
        {
            POSI_FILM = 0,
            NEGA_FILM = 1,
            COUNT,
            // Name the order manager (part 016) uses for this value.
            FTYPE_NEGA = NEGA_FILM,
        };      // 種別の数(64種になると要変更)

        /// <summary>
        /// 入力元media種類
        /// </summary>
        private enum eInputMediaKind
        {
            /// <summary>
            /// MEDIA is the index used into m_VInput_Media_Type by the methods below.
            /// </summary>
            MEDIA = 0,                  // フィルム種別IDが存在する。(フィルム入力)
            DIGICAME = 1,               // デジカメデータ-->使えない種類
            COUNT
        };      // 入力元種類の要素数
        #endregion

        #region パブリックメソッド

        /// <summary>
        /// 指定したピースがフィルム入力かどうかを返す
        /// </summary>
        /// <param name="pieceInfo">ピースinfo</param>
        /// <returns>フィルム入力の場合trueを返す</returns>
        public static bool IsFilmInput(Piece_Info pieceInfo)
        {
            bool bFlg = false;

            // && short-circuits, so element 0 is read only when the list is non-empty. The result
            // is true only when that entry has at least one film attribute.
            if (0 < pieceInfo.m_VInput_Media_Type.Count
                && 0 < pieceInfo.m_VInput_Media_Type[(int)eInputMediaKind.MEDIA].m_VInput_Media_FilmAttribute.Count)
            {
                bFlg = true;
            }
            return bFlg;
        }

        /// <summary>
        /// 指定したフレームがデジイメ入力かどうかを返す
        /// </summary>
        /// <param name="frameInfo">フレームinfo</param>
        /// <returns>デジイメ入力の場合trueを返す</returns>
        public static bool IsDigiCameInput(Frame_Info frameInfo)
        {
            bool bFlg = false;

            // true only when the flag list has elements and its first value equals ON. Any other
            // value gives false.
            if ((0 < frameInfo.m_VDigiCameMediaFile.Count)	// 存在のNULLチェック
                && ((uint)CCommonConst.eStaff_data_sub1Value.ON == frameInfo.m_VDigiCameMediaFile[0]))
            {
                bFlg = true;
            }
            return bFlg;
        }

        /// <summary>
        /// 指定したピースがネガ入力かどうかを返す
        /// </summary>
        /// <param name="pieceInfo">ピースinfo</param>
        /// <returns>ネガ入力かどうか</returns>
        public static eFilmType GetFilmType(Piece_Info pieceInfo)
        {
            // Defaults to POSI_FILM. An empty media list or attribute list makes the indexing
            // below throw, so IsFilmInput returning true is the precondition for calling this.
            eFilmType Type = eFilmType.POSI_FILM;

            // レンズ付フィルム、カラーネガフィルム、ジレットフィルムはネガ判定
            if (pieceInfo.m_VInput_Media_Type[(int) eInputMediaKind.MEDIA].m_VInput_Media_FilmAttribute[0] ==  (uint)CCommonConst.eFilm_Attributes_Value.NEGA
                || pieceInfo.m_VInput_Media_Type[(int)eInputMediaKind.MEDIA].m_VInput_Media_FilmAttribute[0] == (uint)CCommonConst.eFilm_Attributes_Value.COLOR_NEGA
                || pieceInfo.m_VInput_Media_Type[(int)eInputMediaKind.MEDIA].m_VInput_Media_FilmAttribute[0] == (uint)CCommonConst.eFilm_Attributes_Value.ADVANCED_LENS
                || pieceInfo.m_VInput_Media_Type[(int)eInputMediaKind.MEDIA].m_VInput_Media_FilmAttribute[0] == (uint)CCommonConst.eFilm_Attributes_Value.SLATED)
            {
                // Any of the four attribute values in the condition gives NEGA_FILM. Every other
                // value, including unknown ones, stays POSI_FILM.
                Type = eFilmType.NEGA_FILM;
            }
            return Type;
        }

        /// <summary>
        /// 指定したフレームがRaw入力かどうかを返す
        /// </summary>
        /// <param name="frameInfo">フレームinfo</param>
        /// <returns>Raw入力かどうか</returns>
        public static bool IsDigiCameRaw(Frame_Info frameInfo)
        {
            bool bFlg = false;

            // Same rule as IsDigiCameInput, applied to the raw file flag list.
            if ((0 < frameInfo.m_VDigicameRawFile.Count)				// 存在のNULLチェック
                && ((uint)CCommonConst.eStaff_data_sub1Value.ON == frameInfo.m_VDigicameRawFile[0]))
            {
                bFlg = true;
            }

            return bFlg;
        }
        #endregion
    }
}
