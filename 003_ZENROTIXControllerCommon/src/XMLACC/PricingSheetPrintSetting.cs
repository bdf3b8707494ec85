using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    /// <summary>
    /// プライシングシート印刷設定クラスです。
    /// </summary>
    public class PricingSheetPrintSetting
    {
        /// <summary>
        /// プライシングシート出力スイッチ(有効：1,無効：0
        /// </summary>
        [XmlElement("OutPricingSheetSw")]
        public uint m_FOutPricingSheetSw = new uint();

        /// <summary>
        /// プライシングシート種類番号
        /// </summary>
        [XmlElement("Paper_Type_No")]
        public uint m_FPaper_Type_No = new uint();

        /// <summary>
        /// プライシングシートの種類
        /// </summary>
        [XmlElement("PricingSheet")]
        public uint m_FPricingSheet = new uint();

        /// <summary>
        /// 授受時米国系に変更する
        /// </summary>
        [XmlElement("PriceSystem")]
        public uint m_FPriceSystem = new uint();
        
        /// <summary>
        /// 空白を空白として扱う(PreserveSpace)
        /// </summary>
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// プライシングシート印刷設定クラスのコンストラクタです。
        /// </summary>
        public PricingSheetPrintSetting()
        {
        }              
    }
}
