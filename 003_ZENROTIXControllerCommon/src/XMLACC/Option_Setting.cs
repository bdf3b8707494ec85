using System.Collections.Generic;

using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    /// <summary>
    /// プリント画質XML設定オプション情報クラスです。
    /// </summary>
    public class Option_Setting
    {
        /// <summary>
        /// ソーティング
        /// </summary>
        [XmlElement("Sorting")]
        public uint m_FSorting = new uint();

        /// <summary>
        /// 両面印刷
        /// </summary>
        [XmlElement("Duplex_Printing")]
        public uint m_FDuplex_Printing = new uint();

        /// <summary>
        /// ブック印刷とじ幅用紙種類番号
        /// </summary>
        [XmlElement("Binding_Standard")]
        public List<uint> m_VBinding_Standard;

        /// <summary>
        /// ブック印刷とじ方向
        /// </summary>
        [XmlElement("Binding_Direction")]
        public uint m_FBinding_Direction = new uint();

        /// <summary>
        /// ブック印刷とじ幅
        /// </summary>
        [XmlElement("Binding_Width")]
        public uint m_FBinding_Width = new uint();
        
        /// <summary>
        /// 空白を空白として扱う(PreserveSpace)
        /// </summary>
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// プリント画質XML設定オプション情報クラスのコンストラクタです。
        /// </summary>
        public Option_Setting()
        {
            //	動的配列値初期化      
            this.m_VBinding_Standard = new List<uint>();
        }              
    }
}
