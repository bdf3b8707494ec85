using ZENROTIX.Controller.Common;

namespace ZENROTIX.DB.manageOrder
{
    /// <summary>
    /// ICCS の MediaInf/MedKind に書く媒体種別（getMediaInf が決める）。
    /// 0,2 はフィルム、1 はデジタル、4 はデジカメ RAW として読まれる
    /// （019 TALMEVEXImgIFCs.SetImageQuality、016 WholeStateMachine.36）。
    /// </summary>
    public enum MEDIATYPE
    {
        COLOR = 0,
        DIGITAL = 1,
        MONO = 2,
        APS = 3,
        DIGITALRAW = 4,
    }

    /// <summary>
    /// MediaInf/MedType に書くフィルムサイズ。フィルムでは commandFrameXmlData.Film134240
    /// （eAcquireItemFilmKind）の値がそのまま入る。APS は "110" の設定に当たる。
    /// </summary>
    public enum FILMTYPE
    {
        TYPE135 = (int)eAcquireItemFilmKind.FILM_135,
        TYPE240 = (int)eAcquireItemFilmKind.FILM_240,
        TYPE120 = (int)eAcquireItemFilmKind.FILM_120,
        APS = (int)eAcquireItemFilmKind.FILM_110,
    }

    /// <summary>
    /// MediaInf/PriKind に書くプリント種別。0（デジタル）は赤目マークの対象（016 OrderStateMachine.29）。
    /// </summary>
    public enum PRINTTYPE
    {
        VIRTUALPRINTER = 0,
        CP21 = 1,
        PRN1000 = 2,
        QSS3211 = 3,
    }

    /// <summary>
    /// SetCorType が MedKind を分ける名前。MedKind は getMediaInf が MEDIATYPE で決めた値なので、
    /// 同じ値を補正の区分で呼ぶ: ネガ（スキャナ補正）、ポジ（Posi 設定）、デジタル（自動補正）。
    /// </summary>
    public enum eCoreMedKind
    {
        Digi_4x6 = (int)MEDIATYPE.COLOR,
        Digi_Film = (int)MEDIATYPE.MONO,
        Print = (int)MEDIATYPE.APS,
        Scan = (int)MEDIATYPE.DIGITAL,
        Chart = (int)MEDIATYPE.DIGITALRAW,
    }

    /// <summary>
    /// SetCorType が MedType を比べる名前（FILMTYPE と同じ値）。
    /// </summary>
    public enum eCoreMedType
    {
        K120 = (int)FILMTYPE.TYPE120,
    }
}
