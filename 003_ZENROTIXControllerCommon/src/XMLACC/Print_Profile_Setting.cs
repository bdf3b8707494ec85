/*
 * Holds the C, P and H profile settings as six lists of unsigned numbers that XmlSerializer writes
 * as repeated Profile_Setting_* elements. Each setting list sits beside a matching _Num list, and
 * the class itself does not keep the lengths of the two in step.
 */
using System.Collections.Generic;

using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    /// <summary>
    /// プロファイルセットクラスです。
    /// </summary>
    public class Print_Profile_Setting
    {
        /// <summary>
        /// カラーネガプロファイル設定
        /// </summary>
        [XmlElement("Profile_Setting_C")]
        public List<uint> m_VProfile_Setting_C;

        /// <summary>
        /// カラーネガプロファイル設定数
        /// </summary>
        [XmlElement("Profile_Setting_C_Num")]
        public List<uint> m_VProfile_Setting_C_Num;

        /// <summary>
        /// カラーポジプロファイル設定
        /// </summary>
        [XmlElement("Profile_Setting_P")]
        public List<uint> m_VProfile_Setting_P;

        /// <summary>
        /// カラーポジプロファイル設定数
        /// </summary>
        [XmlElement("Profile_Setting_P_Num")]
        public List<uint> m_VProfile_Setting_P_Num;

        /// <summary>
        /// ハイグロプロファイル設定
        /// </summary>
        [XmlElement("Profile_Setting_H")]
        public List<uint> m_VProfile_Setting_H;

        /// <summary>
        /// ハイグロプロファイル設定数
        /// </summary>
        [XmlElement("Profile_Setting_H_Num")]
        public List<uint> m_VProfile_Setting_H_Num;
        
        /// <summary>
        /// 空白を空白として扱う(PreserveSpace)
        /// </summary>
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// プロファイルセットクラスのコンストラクタです。
        /// </summary>
        public Print_Profile_Setting()
        {
            //	動的配列値初期化      
            this.m_VProfile_Setting_C = new List<uint>();
            // The C_Num list is a separate object from the C setting list, so a caller filling C
            // must add to both itself.
            this.m_VProfile_Setting_C_Num = new List<uint>();
            this.m_VProfile_Setting_P = new List<uint>();
            // P uses the same pairing as C, with Profile_Setting_P values and
            // Profile_Setting_P_Num values written as two separate runs of elements.
            this.m_VProfile_Setting_P_Num = new List<uint>();
            this.m_VProfile_Setting_H = new List<uint>();
            // All six lists start empty, so serializing a new instance writes only the element
            // with its xml:space attribute and no children.
            this.m_VProfile_Setting_H_Num = new List<uint>();
        }              
    }
}
