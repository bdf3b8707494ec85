/*
 * Describes one supported film size with the film codes allowed for it. Film_Size is written once,
 * and Film_Code repeats once per code. The list is created in the constructor, so it starts empty
 * rather than null.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    /// <summary>
    /// Support_Film_Size_Kind NTC.XML サブクラス
    /// </summary>
    public class Support_Film_Size_Kind
    {
        [XmlElement("Film_Size")]
        public UInt32 m_FFilm_Size;

        [XmlElement("Film_Code")]
        public List<UInt32> m_VFilm_Code;

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";

        public Support_Film_Size_Kind()
        {
            m_VFilm_Code = new List<UInt32>();
        }
    }
}
