/*
 * Maps the 3C59 message to XML through XmlSerializer: an IPC_3C59 root carries a header and an
 * IPC_Body_3C59 body. The body pairs three fixed sets of scalar media settings (width, surface and
 * usage, numbered 1 to 3) with three matching sets of index-print lists, plus a media count, a
 * viewer type and channel numbers. The body constructor creates every list, so callers can Add to
 * them at once. Scalar uint fields are always written, 0 by default, while list fields write one
 * element per item and nothing when empty.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC {
    /// <summary>
    /// Root object handed to XmlSerializer for this message. Its constructor creates the header and
    /// body, so both are always written.
    /// </summary>
    public class IPC_3C59 {
        [XmlElement("IPC_Header")]
        public IPC_Header               m_FIPC_Header;
        [XmlElement("IPC_Body_3C59")]
        public IPC_Body_3C59            m_FIPC_Body_3C59;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string                   Space = "preserve";

        public IPC_3C59() {
            m_FIPC_Header           = new IPC_Header();
            m_FIPC_Body_3C59        = new IPC_Body_3C59();
        }
    }


    public class IPC_Body_3C59 {
        [XmlElement("TalmevexXMLVersion")]
        public uint m_FTalmevexXMLVersion;                                                       // 임시 XML Version

        /// <summary>
        /// Strings are held in lists rather than plain string fields, so an absent element leaves
        /// an empty list instead of null, and several elements with the same name are all kept.
        /// </summary>
        [XmlElement("Reference_Number")]
        public List<string>             m_VReference_Number;                                // Reference No
        [XmlElement("Host")]
        public List<string>             m_VHost;                                            // HostID 
        [XmlElement("User")]
        public List<string>             m_VUser;                                            // User ID

        [XmlElement("Paper_Width_1")]
        public uint m_FPaper_Width_1;                                                       // 1LM 매체 폭
        [XmlElement("Surface_1")]
        public uint m_FSurface_1;                                                           // 1LM 매체 도출면
        /// <summary>
        /// XML names are case-sensitive, so the peer must match the element name Paper_usage_1,
        /// with its lower-case u, exactly. Changing it to the Paper_Usage spelling of sets 2 and 3
        /// would change what is written.
        /// </summary>
        [XmlElement("Paper_usage_1")]
        public uint m_FPaper_usage_1;                                                       // 1LM 매체 사용 여부

        [XmlElement("Paper_Width_2")]
        public uint m_FPaper_Width_2;                                                       // 2LM 매체 폭
        [XmlElement("Surface_2")]
        public uint m_FSurface_2;                                                           // 2LM 매체 도출면
        [XmlElement("Paper_Usage_2")]
        public uint  m_FPaper_Usage_2;                                                       // 2LM 매체 사용여부

        [XmlElement("Paper_Width_3")]
        public uint m_FPaper_Width_3;                                                       // 3LM 매체 폭
        [XmlElement("Surface_3")]
        public uint m_FSurface_3;                                                           // 3LM 매체 도출명
        [XmlElement("Paper_Usage_3")]
        public uint m_FPaper_Usage_3;                                                       // 3LM 매체 사용여부

        /// <summary>
        /// Unlike the scalar sets above, the index-print values are lists of any length, one
        /// element per entry. Nothing ties the lengths of the width, surface and usage lists
        /// together, so a reader that pairs them by position must check their counts.
        /// </summary>
        [XmlElement("Idx_Paper_Width_1")]
        public List<uint> m_VIdx_Paper_Width_1;                                             // 인덱스 프린트 1 매체 폭
        [XmlElement("Idx_Surface_1")]
        public List<uint> m_VIdx_Surface_1;                                                 // 인덱스 프린트 1 매체 도출면
        [XmlElement("Idx_Paper_Usage_1")]
        public List<uint> m_VIdx_Paper_Usage_1;                                             // 인덱스 프린트 1 매체 사용 여부

        [XmlElement("Idx_Paper_Width_2")]
        public List<uint> m_VIdx_Paper_Width_2;                                             // 인덱스 프린트 2 매체 폭
        [XmlElement("Idx_Surface_2")]
        public List<uint> m_VIdx_Surface_2;                                                 // 인덱스 프린트 2 매체 도출면
        [XmlElement("Idx_Paper_Usage_2")]
        public List<uint> m_VIdx_Paper_Usage_2;                                             // 인덱스 프린트 2 매체 사용 여부

        [XmlElement("Idx_Paper_Width_3")]
        public List<uint> m_VIdx_Paper_Width_3;                                             // 인덱스 프린트 3 매체 폭
        [XmlElement("Idx_Surface_3")]
        public List<uint> m_VIdx_Surface_3;                                                 // 인덱스 프린트 3 매체 도출면
        [XmlElement("Idx_Paper_Usage_3")]
        public List<uint> m_VIdx_Paper_Usage_3;                                             // 인덱스 프린트 3 매체 사용여부

        /// <summary>
        /// Media_Counts and Viewer_Type are plain uint, so they are always written, as 0 when
        /// unset, and a missing element reads back as 0.
        /// </summary>
        [XmlElement("Media_Counts")]
        public uint m_FMedia_Counts;
        [XmlElement("Viewer_Type")]
        public uint m_FViewer_Type;                                                         // Viewer 종류 (MagicONE/Magic35/MagicQUENCE)

        /// <summary>
        /// Writes one Print_Channel_Number element per list entry, and omits the element entirely
        /// when the list is empty.
        /// </summary>
        [XmlElement("Print_Channel_Number")]                                                                    
        public List<uint> m_VPrint_Channel_Number;                                          // Print channel number (MagicONE)
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string                   Space = "preserve";
        /// <summary>
        /// Creates every list field. The scalar uint fields keep their default of 0.
        /// </summary>
        public IPC_Body_3C59() {
            m_VReference_Number     = new List<string>();
            m_VHost                 = new List<string>();
            m_VUser                 = new List<string>();
            m_VIdx_Paper_Width_1    = new List<uint>();
            m_VIdx_Surface_1        = new List<uint>();
            m_VIdx_Paper_Usage_1    = new List<uint>();
            m_VIdx_Paper_Width_2    = new List<uint>();
            m_VIdx_Surface_2        = new List<uint>();
            m_VIdx_Paper_Usage_2    = new List<uint>();
            m_VIdx_Paper_Width_3    = new List<uint>();
            m_VIdx_Surface_3        = new List<uint>();
            m_VIdx_Paper_Usage_3    = new List<uint>();
            m_VPrint_Channel_Number = new List<uint>();
        }
    }
}
