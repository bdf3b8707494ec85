/*
 * Maps a numeric film code to a FilmeType member, then sorts those members into two families.
 * FilmCodeAnalysis tests the code against fixed sets of values in turn and returns the first
 * match, or eOther when none matches. Is135FilmKind and Is120FilmKind take that result and answer
 * with a switch, so callers run the analysis first and pass its output on. All three methods are
 * static and keep no state.
 */
namespace ZENROTIX.Controller.Common
{
    /// <summary>
    /// フィルムコード確認クラス
    /// </summary>
    public class CheckFilmCode
    {
        /// <summary>
        /// フィルムコード解析
        /// </summary>
        /// <param name="FilmCode">フィルムコード</param>
        /// <returns>判定結果</returns>
        public static FilmeType FilmCodeAnalysis(uint FilmCode)
        {
            //フィルム判定
            if (FilmCode == 1 || FilmCode == 15 || FilmCode == 30 || FilmCode == 101 || FilmCode == 130)
            {
                // No value appears in more than one of the sets below, so the order of the tests
                // does not change the result; for example 101 returns e135F here and 131 falls
                // through to return e135P.
                return FilmeType.e135F;
            }
            if (FilmCode == 2 || FilmCode == 16 || FilmCode == 31 || FilmCode == 102 || FilmCode == 131)
            {
                return FilmeType.e135P;
            }
            if (FilmCode == 3 || FilmCode == 17 || FilmCode == 32 || FilmCode == 103 || FilmCode == 132)
            {
                return FilmeType.e135H;
            }
            if (FilmCode == 4 || FilmCode == 18 || FilmCode == 33 || FilmCode == 104 || FilmCode == 133)
            {
                return FilmeType.e135HD;
            }
            if (FilmCode == 6 || FilmCode == 7 || FilmCode == 8 ||
                FilmCode == 20 || FilmCode == 21 || FilmCode == 22 ||
                FilmCode == 35 || FilmCode == 36 || FilmCode == 37 ||
                FilmCode == 106 || FilmCode == 107 || FilmCode == 108 ||
                FilmCode == 135 || FilmCode == 136 || FilmCode == 137)
            {
                // The widest set: fifteen codes in five runs of three all lead here, so 107, for
                // example, returns e240.
                return FilmeType.e240;
            }
            if (FilmCode == 14 || FilmCode == 114)
            {
                return FilmeType.e110;
            }
             if (FilmCode == 9 || FilmCode == 25 || FilmCode == 109 || FilmCode == 125)
            {
                return FilmeType.e6x4_5;
            }
            if (FilmCode == 10 || FilmCode == 26 || FilmCode == 110 || FilmCode == 126)
            {
                return FilmeType.e6x6;
            }
            if (FilmCode == 23 || FilmCode == 38 || FilmCode == 123 || FilmCode == 138)
            {
                return FilmeType.e6x6V;
            }
            if (FilmCode == 24 || FilmCode == 39 || FilmCode == 124 || FilmCode == 139)
            {
                return FilmeType.e6x6H;
            }
            if (FilmCode == 11 || FilmCode == 27 || FilmCode == 111 || FilmCode == 127)
            {
                return FilmeType.e6x7;
            }
            if (FilmCode == 12 || FilmCode == 28 || FilmCode == 112 || FilmCode == 128)
            {
                return FilmeType.e6x8;
            }
            if (FilmCode == 13 || FilmCode == 29 || FilmCode == 113 || FilmCode == 129)
            {
                return FilmeType.e6x9;
            }
            if (FilmCode == 41 || FilmCode == 42)
            {
                return FilmeType.e6x12;
            }
            if (FilmCode == 201 || FilmCode == 202 || FilmCode == 203 ||
                FilmCode == 204 || FilmCode == 205 || FilmCode == 206 ||
                FilmCode == 207 || FilmCode == 208 || FilmCode == 209 ||
                FilmCode == 210 || FilmCode == 211)
            {
                // All eleven consecutive codes from 201 through 211 map to eCROP.
                return FilmeType.eCROP;
            }
            if (FilmCode == 5 || FilmCode == 19 || FilmCode == 34 || FilmCode == 105 || FilmCode == 134)
            {
                return FilmeType.e135FP;
            }
            if (FilmCode == 40)
            {
                return FilmeType.e135FPS;
            }
            // Any code not listed above, such as 0, 115 or 212, ends here as eOther, which both
            // family checks treat as false.
            return FilmeType.eOther;
        }

        /// <summary>
        /// フィルムコード種類が135種かどうか
        /// </summary>
        /// <param name="FilmType">[in]確認するフィルム種類</param>
        /// <returns>
        /// 判定結果
        /// </returns>
        public static bool Is135FilmKind(FilmeType FilmType)
        {
            // The flag starts false and the default arm sets false again, so only the five members
            // listed below give true.
            bool bOK = false;

            switch (FilmType)
            {
                case FilmeType.e135F:
                case FilmeType.e135H:
                case FilmeType.e135HD:
                case FilmeType.e135FP:
                case FilmeType.e135FPS:
                    bOK = true;
                    break;
                // eOther and every member not listed above land here and return false.
                default :
                    bOK = false;
                    break;
            }
            return bOK;
        }

        /// <summary>
        /// フィルムコード種類が120種かどうか
        /// </summary>
        /// <param name="FilmType">[in]確認するフィルム種類</param>
        /// <returns>
        /// 判定結果
        /// </returns>
        public static bool Is120FilmKind(FilmeType FilmType)
        {
            bool bOK = false;

            // Nine members answer true: every 6x size, including the V and H variants, plus eCROP.
            // For example FilmCodeAnalysis(41) gives e6x12, which returns true here, while
            // FilmCodeAnalysis(212) gives eOther and false.
            switch (FilmType)
            {
                case FilmeType.e6x4_5:
                case FilmeType.e6x6:
                case FilmeType.e6x7:
                case FilmeType.e6x8:
                case FilmeType.e6x9:
                case FilmeType.e6x12:
                case FilmeType.eCROP:
                case FilmeType.e6x6V:
                case FilmeType.e6x6H:
                    bOK = true;
                    break;
                default:
                    bOK = false;
                    break;
            }
            return bOK;
        }
    };
}
