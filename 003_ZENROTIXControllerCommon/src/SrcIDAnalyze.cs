namespace ZENROTIX.Controller.Common
{
    /// <summary>
    /// SRC-ID 解析
    /// </summary>
    public class SrcIDAnalyze
    {
        /// <summary>
        /// フィルム属性値の定義
        /// </summary>
        private enum eFilmAtt
	    {
		    /// <summary>
            /// カラーネガ
            /// </summary>
            ATT_COLOR_NEGA =1,
            /// <summary>
            /// カラーポジ
            /// </summary>
		    ATT_COLOR_POSI =2,
            /// <summary>
            /// 白黒ネガ
            /// </summary>
		    ATT_BW_NEGA =3,
            /// <summary>
            /// 白黒ポジ
            /// </summary>
		    ATT_BW_POSI =4,
            /// <summary>
            /// セピア
            /// </summary>
		    ATT_SEPIA =5,
            /// <summary>
            /// オレンジ
            /// </summary>
		    ATT_ORANGE =6,
	    };
        /// <summary>
        /// フィルムタイプの取得
        /// </summary>
        /// <param name="FilmAttribute">フィルム属性値</param>
        /// <returns>フィルムタイプ</returns>
	    public static eFilmType GetFilmType(uint FilmAttribute){
		    // Attributes outside 1 to 6 map to OTHER.
		    eFilmType fmType = eFilmType.OTHER;
		    switch(FilmAttribute){
		    case (uint)eFilmAtt.ATT_COLOR_NEGA:
		    // Sepia and orange are handled as negatives, and black-and-white positives as ordinary
		    // positives; only black-and-white negative has its own type.
		    case (uint)eFilmAtt.ATT_SEPIA:
		    case (uint)eFilmAtt.ATT_ORANGE:
			    fmType = eFilmType.FILM_NEGA;
			    break;
		    case (uint)eFilmAtt.ATT_COLOR_POSI:
		    case (uint)eFilmAtt.ATT_BW_POSI:
			    fmType = eFilmType.FILM_POSI;
			    break;
		    case (uint)eFilmAtt.ATT_BW_NEGA:
			    fmType = eFilmType.FILM_BWNEGA;
			    break;
		    }
		    return fmType;
	    }
    }
}
