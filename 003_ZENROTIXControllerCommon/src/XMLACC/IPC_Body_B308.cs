/*
 * Body for B308 holding a version number and four lists of file path strings, each list written as
 * repeated elements named after it. The constructor creates all four lists empty, so a new body
 * serializes only TalmevexXMLVersion and the xml:space attribute.
 */
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    public class IPC_Body_B308
    {
        /// <summary>
        /// "1" : TalmevexXMLVersion
        /// </summary>
        [XmlElement("TalmevexXMLVersion")]
        public uint m_FTalmevexXMLVersion;
        /// <summary>
        /// Placed between fields but written as an attribute on the IPC_Body_B308 start tag.
        /// </summary>
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        /// <summary>
        /// "4a" : Daily Totals‚Ì“Ç‚Ý‚¾‚µ‚±‚±‚Ü‚Å
        /// </summary>
       [XmlElement("FilePathDailyTotals")]
        public System.Collections.Generic.List<string> m_VFilePathDailyTotals;
        /// <summary>
        /// "5a" : Total Counter‚Ì“Ç‚Ý‚¾‚µ‚±‚±‚Ü‚Å
        /// </summary>
        [XmlElement("FilePathTotalCounter")]
        public System.Collections.Generic.List<string> m_VFilePathTotalCounter;
        /// <summary>
        /// "6a" : Total Counter‚Ì“Ç‚Ý‚¾‚µ‚±‚±‚Ü‚ÅiÅV‚Ìí—Ş•ÊTotalFilm_f—v‘f‚ğ–ß‚·j
        /// </summary>
        [XmlElement("FilePathTotalCounter2")]
        public System.Collections.Generic.List<string> m_VFilePathTotalCounter2;
        /// <summary>
        /// "7a" : Publisher Total‚Ì“Ç‚Ý‚¾‚µ‚±‚±‚Ü‚Å
        /// </summary>
        [XmlElement("FilePathPublisherTotal")]
        public System.Collections.Generic.List<string> m_VFilePathPublisherTotal;

        /// <summary>
        /// XmlSerializer runs this first when reading, so paths from the XML are added to these
        /// empty lists and none of the lists is null afterward.
        /// </summary>
        public IPC_Body_B308()
        {
            m_VFilePathDailyTotals      = new System.Collections.Generic.List<string>();

            m_VFilePathTotalCounter     = new System.Collections.Generic.List<string>();

            m_VFilePathTotalCounter2    = new System.Collections.Generic.List<string>();

            m_VFilePathPublisherTotal   = new System.Collections.Generic.List<string>();
        }
    }
}
