
namespace ZENROTIX.OutDeviceIf
{
    /// <summary>
    /// Members after None take 1, 2 and 3 by order, so reordering changes their numbers.
    /// </summary>
    public enum EZSMPrintingMethod { None = 0, Printer, Normal, Quality1 };
    /// <summary>
    /// A zero or default value is TYPE_135, which also covers the non-film sources listed below.
    /// </summary>
    public enum E_MEDIA_TYPE
    {
        /// <summary>
        /// ネット、CDDB、ELM、AppIF、135、AUTO用
        /// </summary>
        TYPE_135 = 0,
        /// <summary>
        /// 240用
        /// </summary>
        TYPE_240,
        /// <summary>
        /// 135、240以外
        /// </summary>
        TYPE_MEDIA,
        // Names the manage-order part uses for the same kinds.
        TYPE135 = TYPE_135,
        FILM = TYPE_135,
        MEDIATYPE_FILM = TYPE_135,
        TYPE120 = TYPE_240,
        BR = TYPE_240,
        MEDIATYPE_NA = TYPE_240,
        TYPE_OTHER = TYPE_MEDIA,
        DSC = TYPE_MEDIA,
        PRINT = TYPE_MEDIA,
        MEDIATYPE_INPUT_QUALITY = TYPE_MEDIA,
    };

    public enum WEBAUTH_TYPE { BASIC, DIGEST, NTLM, NONE = -1 };
}
