/*
 * Holds the output index settings as a tree of plain objects that XmlSerializer maps to XML. Each
 * public field becomes a child element named by its XmlElement attribute, and each Space field
 * becomes an xml:space="preserve" attribute that marks whitespace in values such as Index_Name as
 * significant. Index_Print_Setting owns one Index_135, one Index_240 and one Index_Media, and each
 * of those owns a list of names. A List field with XmlElement is written as repeated sibling
 * elements with no wrapper, so an Index_Name list of three strings becomes three Index_Name
 * elements. Number fields start at 0, because new uint() yields 0.
 */
using System.Collections.Generic;

using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    /// <summary>
    /// 出力インデックス設定クラスです。
    /// </summary>
    public class Index_Print_Setting
    {
        /// <summary>
        /// 出力インデックス設定スイッチ(有効：1,無効：0
        /// </summary>
        [XmlElement("OutIndexSw")]
        public uint m_FOutIndexSw = new uint();

        /// <summary>
        /// 出力インデックス設定数
        /// </summary>
        [XmlElement("OutIndexCount")]
        public uint m_FOutIndexCount = new uint();


        /// <summary>
        /// 135のインデックス設定
        /// </summary>
        [XmlElement("Index_135")]
        public Index_135 m_FIndex_135;

        /// <summary>
        /// APSA，Bのインデックス設定
        /// </summary>
        [XmlElement("Index_240")]
        public Index_240 m_FIndex_240;

        /// <summary>
        /// メディアDのインデックス設定
        /// </summary>
        [XmlElement("Index_Media")]
        public Index_Media m_FIndex_Media;
        
        /// <summary>
        /// 空白を空白として扱う(PreserveSpace)
        /// </summary>
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// 出力インデックス設定クラスのコンストラクタです。
        /// </summary>
        public Index_Print_Setting()
        {
            // Creating the children here means a newly built Index_Print_Setting holds no null
            // sub-objects, so callers can set m_FIndex_135 fields directly. Serializing a fresh
            // instance writes an Index_135 element with Index_Kind, Index_ID and Paper_Type_No set
            // to 0 and no Index_Name elements, because an empty list writes nothing.
            this.m_FIndex_135 = new Index_135();
            // Index_240 has no kind field, so its element holds only Index_Name entries, Index_ID
            // and Paper_Type_No, and a fresh instance writes both numbers as 0.
            this.m_FIndex_240 = new Index_240();
            // Index_Media has the same three fields as Index_240. XmlSerializer needs the public
            // parameterless constructors of all three child classes, and those constructors also
            // create their empty Index_Name lists.
            this.m_FIndex_Media = new Index_Media();
        }              
    }
    
    /// <summary>
    /// ﾌﾟﾘﾝﾄ情報(ｲﾝﾃﾞｯｸｽ)135ｲﾝﾃﾞｯｸｽｱﾙﾊﾞﾑﾌｨﾙﾑ情報ｸﾗｽです。
    /// </summary>
    public class Index_135
    {
        /// <summary>
        /// サービス指示媒体による印画物種別
        ///  １：ＰＯＭ
        ///  ２：＆ＰＯＭ
        /// </summary>
        [XmlElement("Index_Kind")]
        public uint m_FIndex_Kind = new uint();

        /// <summary>
        /// 各ｲﾝﾃﾞｯｸｽ名称
        /// </summary>
        [XmlElement("Index_Name")]
        public List<string> m_VIndex_Name;

        /// <summary>
        /// インデックスの機種識別子
        /// </summary>
        [XmlElement("Index_ID")]
        public uint m_FIndex_ID = new uint();


        /// <summary>
        /// 135ｲﾝﾃﾞｯｸｽ印画時の用紙種類番号
        /// </summary>
        [XmlElement("Paper_Type_No")]
        public uint m_FPaper_Type_No = new uint();
        
        /// <summary>
        /// 空白を空白として扱う(PreserveSpace)
        /// </summary>
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";


        /// <summary>
        /// ﾌﾟﾘﾝﾄ情報(ｲﾝﾃﾞｯｸｽ)135ｲﾝﾃﾞｯｸｽｱﾙﾊﾞﾑﾌｨﾙﾑ情報ｸﾗｽのｺﾝｽﾄﾗｸﾀです。
        /// </summary>
        public Index_135()
        {
            //	動的配列値初期化      
            this.m_VIndex_Name = new List<string>();
        }              
    }
    
    /// <summary>
    /// ﾌﾟﾘﾝﾄ情報(ｲﾝﾃﾞｯｸｽ)APS-A,Bｲﾝﾃﾞｯｸｽｱﾙﾊﾞﾑﾌｨﾙﾑ情報ｸﾗｽです。
    /// </summary>
    public class Index_240
    {
        /// <summary>
        /// 各ｲﾝﾃﾞｯｸｽ名称
        /// </summary>
        [XmlElement("Index_Name")]
        public List<string> m_VIndex_Name;

        /// <summary>
        /// インデックスの機種識別子
        /// </summary>
        [XmlElement("Index_ID")]
        public uint m_FIndex_ID = new uint();

        /// <summary>
        /// 240ｲﾝﾃﾞｯｸｽ印画時の用紙種類番号
        /// </summary>
        [XmlElement("Paper_Type_No")]
        public uint m_FPaper_Type_No = new uint();
        
        /// <summary>
        /// 空白を空白として扱う(PreserveSpace)
        /// </summary>
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";


        /// <summary>
        /// ﾌﾟﾘﾝﾄ情報(ｲﾝﾃﾞｯｸｽ)APS-A,Bｲﾝﾃﾞｯｸｽｱﾙﾊﾞﾑﾌｨﾙﾑ情報ｸﾗｽのｺﾝｽﾄﾗｸﾀです。
        /// </summary>
        public Index_240()
        {
            //	動的配列値初期化      
            this.m_VIndex_Name = new List<string>();
        }              
    }
    
    /// <summary>
    /// ﾌﾟﾘﾝﾄ情報(ｲﾝﾃﾞｯｸｽ)ﾒﾃﾞｨｱDｲﾝﾃﾞｯｸｽｱﾙﾊﾞﾑﾌｨﾙﾑ情報ｸﾗｽです。
    /// </summary>
    public class Index_Media
    {
        /// <summary>
        /// 各ｲﾝﾃﾞｯｸｽ名称
        /// </summary>
        [XmlElement("Index_Name")]
        public List<string> m_VIndex_Name;

        /// <summary>
        /// インデックスの機種識別子
        /// </summary>
        [XmlElement("Index_ID")]
        public uint m_FIndex_ID = new uint();

        /// <summary>
        /// Dｲﾝﾃﾞｯｸｽ印画時の用紙種類番号
        /// </summary>
        [XmlElement("Paper_Type_No")]
        public uint m_FPaper_Type_No = new uint();
        
        /// <summary>
        /// 空白を空白として扱う(PreserveSpace)
        /// </summary>
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";


        /// <summary>
        /// ﾌﾟﾘﾝﾄ情報(ｲﾝﾃﾞｯｸｽ)ﾒﾃﾞｨｱDｲﾝﾃﾞｯｸｽｱﾙﾊﾞﾑﾌｨﾙﾑ情報ｸﾗｽのｺﾝｽﾄﾗｸﾀです。
        /// </summary>
        public Index_Media()
        {
            //	動的配列値初期化      
            this.m_VIndex_Name = new List<string>();
        }              
    }
}
