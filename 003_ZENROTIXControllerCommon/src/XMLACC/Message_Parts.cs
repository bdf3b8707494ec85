using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    /// <summary>
    /// Media copy request of the B30C message: number of copies and the media-out service.
    /// </summary>
    public class OutMediaCopy
    {
        [XmlElement("OutMediaCount")] public uint m_FOutMediaCount;
        [XmlElement("OutMediaServiceName")] public string m_FOutMediaServiceName;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    /// <summary>
    /// Range of film frame IDs of the B30B message.
    /// </summary>
    public class FIDNo
    {
        [XmlElement("Lower")] public uint m_FLower;
        [XmlElement("Upper")] public uint m_FUpper;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    /// <summary>
    /// Status of one input device of the 2320 message; the controller reads none of its values.
    /// </summary>
    public class Input_Driven_Device_Status
    {
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    /// <summary>
    /// Template print channel of the B320 message; the controller reads none of its values.
    /// </summary>
    public class Tmpl_PrintChInfo
    {
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    /// <summary>
    /// Order data handed to the dispenser: one DispenserOrderInfo.
    /// </summary>
    public class DispenserOrderData
    {
        [XmlElement("DispenserOrderInfo")] public DispenserOrderInfo m_FDispenserOrderInfo;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public DispenserOrderData()
        {
            m_FDispenserOrderInfo = new DispenserOrderInfo();
        }
    }

    /// <summary>
    /// Parts of the error-module documents (ErrorOccur, ErrorHistoryClear, ErrorHistoryPath) that
    /// the controller passes on without reading.
    /// </summary>
    public class AllHistoryPath
    {
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class AutoDelete
    {
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class HistoryFormat
    {
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class HistoryAllFormat
    {
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }
}
