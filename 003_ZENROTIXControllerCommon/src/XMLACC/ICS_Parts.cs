using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    /// <summary>
    /// A colour of the ICS drawing steps, given as one RGBColor element.
    /// </summary>
    public class ColorInfo
    {
        [XmlElement("RGBColor")] public RGBColor m_FRGBColor;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public ColorInfo()
        {
            m_FRGBColor = new RGBColor();
        }
    }

    /// <summary>
    /// A point in pixels.
    /// </summary>
    public class PointInfo
    {
        [XmlElement("X")] public int m_FX;
        [XmlElement("Y")] public int m_FY;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    /// <summary>
    /// A size in pixels.
    /// </summary>
    public class SizeInfo
    {
        [XmlElement("Width")] public int m_FWidth;
        [XmlElement("Height")] public int m_FHeight;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    /// <summary>
    /// Transform step of an ICS target; the controller writes none.
    /// </summary>
    public class Transform
    {
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    /// <summary>
    /// Config entry of an ICS document; the controller writes none.
    /// </summary>
    public class Config
    {
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }
}
