/*
 * Holds one process-wide flag that starts false; nothing here sets it.
 */
namespace ZENROTIX.Controller.Common
{
    /// <summary>
    /// dsp_softフラグ
    /// </summary>
    public class DspSoftFlg
    {
        public static bool flg = false;
    }
}
