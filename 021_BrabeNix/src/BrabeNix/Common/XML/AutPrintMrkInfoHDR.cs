/*
 * Holds one header block of a spool entry: a PCH number and its marking text lines, both blank
 * until filled.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace BrabeNix.Common.XML
{
    /// <summary>
    /// DPOFファイルのスプール情報(Header)
    /// </summary>
    public class AutPrintMrkInfoHDR
    {
        /// <summary>
        /// PCH番号
        /// </summary>
        public int PRT_PCH;
        /// <summary>
        /// プリントマーキング文字列
        /// </summary>
        public List<string> HDR_TEXT;

        public AutPrintMrkInfoHDR()
        {
            // The PCH number starts at -1 until a value is assigned.
            PRT_PCH = -1;
            HDR_TEXT = new List<string>();
        }
    }
}
