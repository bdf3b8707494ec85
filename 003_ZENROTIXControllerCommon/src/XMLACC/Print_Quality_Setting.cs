using System.Collections.Generic;

using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    /// <summary>
    /// 画質クラスです。
    /// </summary>
    public class Print_Quality_Setting
    {
        /// <summary>
        /// ﾌﾟﾘﾝﾄ情報(画質)原稿種・仕上がりサイズクラスです。
        /// </summary>
        [XmlElement("Paper_Type_PQ")]
        public List<Paper_Type_PQ> m_VPaper_Type_PQ;
        
        /// <summary>
        /// 色補正特別処理になっていないかチェック
        /// </summary>
        [XmlElement("IsSpecialCorrectionDisable")]
        public uint m_FIsSpecialCorrectionDisable = new uint();

        /// <summary>
        /// 色味合成機能を対象にするかどうかのチェック
        /// </summary>
        [XmlElement("IsImageCompositionDisable")]
        public uint m_FIsImageCompositionDisable = new uint();
        
        /// <summary>
        /// 空白を空白として扱う(PreserveSpace)
        /// </summary>
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// 画質クラスのコンストラクタです。
        /// </summary>
        public Print_Quality_Setting()
        {
            //	動的配列値初期化      
            this.m_VPaper_Type_PQ = new List<Paper_Type_PQ>();
        }              
    }
    
    /// <summary>
    /// ﾌﾟﾘﾝﾄ情報(画質)原稿種・仕上がりサイズクラスです。
    /// </summary>
    public class Paper_Type_PQ
    {
        /// <summary>
        /// 用紙種類番号
        /// </summary>
        [XmlElement("Paper_Type_No")]
        public uint m_FPaper_Type_No = new uint();

        /// <summary>
        /// 設定解像度
        /// </summary>
        [XmlElement("SetResolusion")]
        public uint m_FSetResolusion = new uint();

        /// <summary>
        /// 設定トーン
        /// </summary>
        [XmlElement("SetTone")]
        public uint m_FSetTone = new uint();

        /// <summary>
        /// 空白を空白として扱う(PreserveSpace)
        /// </summary>
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }
}
