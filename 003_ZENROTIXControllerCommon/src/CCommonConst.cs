namespace ZENROTIX.Controller.Common
{
    /// <summary>
    /// Values of the order and frame XML that InputMediaType compares with.
    /// </summary>
    public static class CCommonConst
    {
        /// <summary>
        /// Film attributes (Input_Media_FilmAttribute) handled as negatives: the negative types of
        /// SrcIDAnalyze.eFilmAtt (1 colour negative, 3 black-and-white negative, 5 sepia, 6 orange).
        /// </summary>
        public enum eFilm_Attributes_Value : uint
        {
            COLOR_NEGA = 1,
            NEGA = 3,
            ADVANCED_LENS = 5,
            SLATED = 6,
        }

        /// <summary>
        /// On/off flags of the frame data (DigiCameMediaFile, DigicameRawFile); ON as eOnOff.ON.
        /// </summary>
        public enum eStaff_data_sub1Value : uint
        {
            ON = 1,
        }
    }

    public static class CCommonDefinition
    {
        /// <summary>
        /// OrderStatus of an order in a status-notice file (OrderStateAdvice): 0 none, 1 undone.
        /// </summary>
        public enum Status : uint
        {
            NONE = 0,
            UNDONE = 1,
        }
    }

    /// <summary>
    /// System kinds of the registry value InstallInfo\System (CRegAcc.System).
    /// </summary>
    public static class TalmevexRegistry
    {
        public static class eSystem
        {
            /// <summary>
            /// No special system: the value a missing registry entry gives.
            /// </summary>
            public const SYSTEM_MODE EunknowSystem = SYSTEM_MODE.SYSTEM_NORMAL;
        }
    }
}
