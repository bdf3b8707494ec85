using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    // Parts of Config.xml (CONFIGXML) and of the image-quality settings. Config.xml is written back
    // at start (CCommonConfigXml.UpdateStartEZC): the parts whose values the controller never reads
    // keep whatever the file holds in m_VAny / m_VAnyAttr, so that the write loses nothing.

    /// <summary>
    /// Shortcut keys of the PRM settings.
    /// </summary>
    public class Short_Cut_Key
    {
        [XmlAnyElement] public XmlElement[] m_VAny;
        [XmlAnyAttribute] public XmlAttribute[] m_VAnyAttr;
    }

    /// <summary>
    /// Paper surface (Mensitu 1-4) to the surface code sent in the 3C57 message.
    /// </summary>
    public class Surface_Correspondent_Table
    {
        [XmlElement("Mensitu")] public uint m_FMensitu;
        [XmlElement("Surface")] public uint m_FSurface;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    /// <summary>
    /// Media-out setting of EZLab: paths of the output image information.
    /// </summary>
    public class EZLab_MediaOut_Setting
    {
        [XmlElement("OutImgInfoPath")] public List<string> m_VOutImgInfoPath;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public EZLab_MediaOut_Setting()
        {
            m_VOutImgInfoPath = new List<string>();
        }
    }

    /// <summary>
    /// DSA values per input media.
    /// </summary>
    public class MasterDSA
    {
        [XmlElement("DSAInfo")] public List<DSAInfo> m_VDSAInfo;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public MasterDSA()
        {
            m_VDSAInfo = new List<DSAInfo>();
        }
    }

    /// <summary>
    /// Second auto-contrast group of a DSAInfo (dodging).
    /// </summary>
    public class AutoContrast2
    {
        [XmlElement("DodVal")] public int m_FDodVal;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class MrgRevise
    {
        [XmlAnyElement] public XmlElement[] m_VAny;
        [XmlAnyAttribute] public XmlAttribute[] m_VAnyAttr;
    }

    public class AbrRevise
    {
        [XmlAnyElement] public XmlElement[] m_VAny;
        [XmlAnyAttribute] public XmlAttribute[] m_VAnyAttr;
    }

    public class DstRevise
    {
        [XmlAnyElement] public XmlElement[] m_VAny;
        [XmlAnyAttribute] public XmlAttribute[] m_VAnyAttr;
    }

    public class ReferenceSlope
    {
        [XmlAnyElement] public XmlElement[] m_VAny;
        [XmlAnyAttribute] public XmlAttribute[] m_VAnyAttr;
    }

    public class DxSlope
    {
        [XmlAnyElement] public XmlElement[] m_VAny;
        [XmlAnyAttribute] public XmlAttribute[] m_VAnyAttr;
    }

    public class LensAberrationCorr
    {
        [XmlAnyElement] public XmlElement[] m_VAny;
        [XmlAnyAttribute] public XmlAttribute[] m_VAnyAttr;
    }

    public class CommonParam
    {
        [XmlAnyElement] public XmlElement[] m_VAny;
        [XmlAnyAttribute] public XmlAttribute[] m_VAnyAttr;
    }

    public class MediaParam
    {
        [XmlAnyElement] public XmlElement[] m_VAny;
        [XmlAnyAttribute] public XmlAttribute[] m_VAnyAttr;
    }

    /// <summary>
    /// Group of the image-quality settings: its group number.
    /// </summary>
    public class Group_Settings
    {
        [XmlElement("GNo")] public uint m_FGNo;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }
}
