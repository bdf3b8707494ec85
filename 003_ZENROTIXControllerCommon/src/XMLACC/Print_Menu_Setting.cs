/*
 * Holds the print menu settings as an XmlSerializer-mapped object. Its three lists of free words
 * are written as repeated FreeWord1, FreeWord2 or FreeWord3 elements. The print icon, film and
 * print method values are single numeric elements that all start at 0. The Space field adds
 * xml:space="preserve", which marks whitespace in the free word strings as significant.
 */
using System.Collections.Generic;

using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    /// <summary>
    /// 機種・オプション情報クラスです。
    /// </summary>
    public class Print_Menu_Setting
    {
        /// <summary>
        /// ﾌﾘｰﾜｰﾄﾞ1
        /// </summary>
        [XmlElement("FreeWord1")]
        public List<string> m_VFreeWord1;

        /// <summary>
        /// ﾌﾘｰﾜｰﾄﾞ2
        /// </summary>
        [XmlElement("FreeWord2")]
        public List<string> m_VFreeWord2;

        /// <summary>
        /// ﾌﾘｰﾜｰﾄﾞ3
        /// </summary>
        [XmlElement("FreeWord3")]
        public List<string> m_VFreeWord3;

        /// <summary>
        /// ﾌﾟﾘﾝﾄアイコンの識別子
        /// </summary>
        [XmlElement("PrintIconId")]
        public uint m_FPrintIconId = new uint();

        /// <summary>
        /// ﾌﾟﾘﾝﾄアイコンの画像サイズ
        /// </summary>
        [XmlElement("PrintIconSize")]
        public uint m_FPrintIconSize = new uint();

        /// <summary>
        /// 業務用フィルム面上の種類
        /// </summary>
        [XmlElement("FilmType")]
        public uint m_FFilmType = new uint();

        /// <summary>
        /// 業務用フィルム面下の種類
        /// </summary>
        [XmlElement("FilmCarrier")]
        public uint m_FFilmCarrier = new uint();

        /// <summary>
        /// 業務用フィルム面下の個数
        /// </summary>
        [XmlElement("Attachment")]
        public uint m_FAttachment = new uint();

        /// <summary>
        /// 業務用フィルムサイズ
        /// </summary>
        [XmlElement("FilmSize")]
        public uint m_FFilmSize = new uint();

        /// <summary>
        /// プリント方式
        /// </summary>
        [XmlElement("PrintMethod")]
        public uint m_FPrintMethod = new uint();
        
        /// <summary>
        /// 空白を空白として扱う(PreserveSpace)
        /// </summary>
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// 機種・オプション情報クラスのコンストラクタです。
        /// </summary>
        public Print_Menu_Setting()
        {
            //	動的配列値初期化      
            this.m_VFreeWord1 = new List<string>();
            // Each free word list is its own object, so a value added to m_VFreeWord2 appears only
            // under FreeWord2 elements. The three lists may differ in length, for example two
            // FreeWord1 entries and none for FreeWord3.
            this.m_VFreeWord2 = new List<string>();
            // Without these initialisers the lists would be null after construction, and a
            // caller's Add would throw NullReferenceException.
            this.m_VFreeWord3 = new List<string>();
        }              
    }
}
