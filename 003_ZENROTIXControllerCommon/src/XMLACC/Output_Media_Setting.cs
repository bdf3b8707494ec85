/*
 * Maps the output media settings to XML through XmlSerializer. The switch, count, paper type and
 * label index numbers become single elements. The service name and media type lists become
 * repeated OutMediaServiceName and OutMediaType elements. The two lists are filled independently,
 * and nothing in this class ties entry i of one to entry i of the other or to m_FOutMediaCount.
 */
using System.Collections.Generic;

using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    /// <summary>
    /// 出力メディア設定クラスです。
    /// </summary>
    public class Output_Media_Setting
    {
        /// <summary>
        /// 出力メディア設定スイッチ(有効：1,無効：0
        /// </summary>
        [XmlElement("OutMediaSw")]
        public uint m_FOutMediaSw = new uint();

        /// <summary>
        /// 出力メディア設定数
        /// </summary>
        [XmlElement("OutMediaCount")]
        public uint m_FOutMediaCount = new uint();

        /// <summary>
        /// 出力メディアサービス指示文字列
        /// </summary>
        [XmlElement("OutMediaServiceName")]
        public List<string> m_VOutMediaServiceName;

        /// <summary>
        /// 出力メディア文字
        /// </summary>
        [XmlElement("OutMediaType")]
        public List<string> m_VOutMediaType;

        /// <summary>
        /// 出力用紙種類番号
        /// </summary>
        [XmlElement("Paper_Type_No")]
        public uint m_FPaper_Type_No = new uint();

        /// <summary>
        /// インデックス出力印画するかのスイッチ
        /// </summary>
        [XmlElement("LabelIndexSw")]
        public uint m_FLabelIndexSw = new uint();

        /// <summary>
        /// 出力ラベルインデックス数
        /// </summary>
        [XmlElement("LabelIndexCount")]
        public uint m_FLabelIndexCount = new uint();
        
        /// <summary>
        /// 空白を空白として扱う(PreserveSpace)
        /// </summary>
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// 出力メディア設定クラスのコンストラクタです。
        /// </summary>
        public Output_Media_Setting()
        {
            //	動的配列値初期化      
            this.m_VOutMediaServiceName = new List<string>();
            // Both lists start empty, so a new instance can be filled with Add. Serializing it
            // writes no media elements but still writes every number field as 0.
            this.m_VOutMediaType = new List<string>();
        }              
    }
}
