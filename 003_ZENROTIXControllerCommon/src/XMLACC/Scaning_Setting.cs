/*
 * Keeps two lists of strings for the scan condition and scan environment XML paths. XmlSerializer
 * writes each list as repeated Scan_ConditionXml_Path or Scan_EnvXml_Path elements under
 * xml:space="preserve".
 */
using System.Collections.Generic;

using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    /// <summary>
    /// スキャン情報設定クラスです。
    /// </summary>
    public class Scaning_Setting
    {
        /// <summary>
        /// スキャン状態ファイルの文字列
        /// </summary>
        [XmlElement("Scan_ConditionXml_Path")]
        public List<string> m_VScan_ConditionXml_Path;

        /// <summary>
        /// スキャン環境ファイルの文字列
        /// </summary>
        [XmlElement("Scan_EnvXml_Path")]
        public List<string> m_VScan_EnvXml_Path;
        
        /// <summary>
        /// 空白を空白として扱う(PreserveSpace)
        /// </summary>
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// スキャン情報設定クラスのコンストラクタです。
        /// </summary>
        public Scaning_Setting()
        {
            //	動的配列値初期化      
            this.m_VScan_ConditionXml_Path = new List<string>();
            // Both lists start empty. A path added to one list is not mirrored in the other, so
            // their counts can differ.
            this.m_VScan_EnvXml_Path = new List<string>();
        }              
    }
}
