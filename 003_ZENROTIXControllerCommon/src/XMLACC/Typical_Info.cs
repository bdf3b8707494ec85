using System.Collections.Generic;

using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    /// <summary>
    /// プリント情報(標準情報)クラスです。
    /// </summary>
    public class Typical_Info
    {
        /// <summary>
        /// 設定中の機種・用紙名称
        /// </summary>
        [XmlElement("PaperName")]
        public List<string> m_VPaperName;

        /// <summary>
        /// WB授受時、Left方向に調整可能なピクセル数
        /// </summary>
        [XmlElement("WB_Adjust_Left")]
        public int m_FWB_Adjust_Left = new int();

        /// <summary>
        /// WB授受時、Right方向に調整可能なピクセル数
        /// </summary>
        [XmlElement("WB_Adjust_Right")]
        public int m_FWB_Adjust_Right = new int();

        /// <summary>
        /// 解像度(dpi)
        /// </summary>
        [XmlElement("Resolusion")]
        public int m_FResolusion = new int();

        /// <summary>
        /// サブスキャン下側の最小値
        /// </summary>
        [XmlElement("LengthMin")]
        public int m_FLengthMin = new int();

        /// <summary>
        /// サブスキャン下側の最大値
        /// </summary>
        [XmlElement("LengthMax")]
        public int m_FLengthMax = new int();

        /// <summary>
        /// 画像割り付け位置の回転処理前Topからのマージン(PosiUnit)
        /// </summary>
        [XmlElement("Allocation_Top")]
        public int m_FAllocation_Top = new int();

        /// <summary>
        /// 画像割り付け位置の回転処理前Bottomからのマージン(PosiUnit)
        /// </summary>
        [XmlElement("Allocation_Bottom")]
        public int m_FAllocation_Bottom = new int();

        /// <summary>
        /// 画像割り付け位置の回転処理前Leftからのマージン(PosiUnit)
        /// </summary>
        [XmlElement("Allocation_Left")]
        public int m_FAllocation_Left = new int();

        /// <summary>
        /// 画像割り付け位置の回転処理前Rightからのマージン(PosiUnit)
        /// </summary>
        [XmlElement("Allocation_Right")]
        public int m_FAllocation_Right = new int();
        
        /// <summary>
        /// 空白を空白として扱う(PreserveSpace)
        /// </summary>
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// プリント情報(標準情報)クラスのコンストラクタです。
        /// </summary>
        public Typical_Info()
        {
            //	動的配列値初期化      
            this.m_VPaperName = new List<string>();
        }              
    }
}
