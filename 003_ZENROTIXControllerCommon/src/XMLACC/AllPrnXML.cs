/*
 * XML-serialized root of the all-printer state file, holding a format version, an xml:space
 * attribute set to "preserve", and a list of per-printer entries written as Printers_Info
 * elements.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Net.NetworkInformation;

namespace ZENROTIX.Controller.Common.XMLACC
{
    /// <summary>
    /// 全プリンタ状態保持ファイル
    /// </summary>
    public class ALLPRNXML
    {
        /// <summary>
        /// XMLバージョンをファイル内に記述できるように追加定義
        /// </summary>
        [XmlElement("TalmevexXMLVersion")]
        public uint m_FTalmevexXMLVersion;
        /// <summary>
        /// コンストラクター
        /// </summary>
        public ALLPRNXML()
        {
            // Creating the list here means a freshly constructed object holds zero printers rather
            // than null.
            m_VPrinters_Info = new List<Printers_Info>();
        }
        /// <summary>
        /// XML読み書きのために名前空間を作成します。
        /// </summary>
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = ((string)("preserve"));
        /// <summary>
        /// プリンタ状態情報
        /// </summary>
        [XmlElement("Printers_Info")]
        public List<Printers_Info> m_VPrinters_Info;
    }
}
