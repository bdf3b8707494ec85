// Parts of the media-out documents: MediaOutConfig.xml, MediaOutPrice.xml, the MediaOutInfo order
// sent to the publisher and the MediaOutTotal it returns.
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    /// <summary>
    /// Root of MediaOutConfig.xml: the media-out services. Elements the controller does not read are
    /// kept in m_VAny, since UpdateStartEZC writes the file back.
    /// </summary>
    public class MediaOutConfig
    {
        [XmlElement("MediaOutService")] public List<MediaOutService> m_VMediaOutService;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        [XmlAnyElement] public XmlElement[] m_VAny;
        [XmlAnyAttribute] public XmlAttribute[] m_VAnyAttr;

        public MediaOutConfig()
        {
            m_VMediaOutService = new List<MediaOutService>();
        }
    }

    /// <summary>
    /// Root of MediaOutPrice.xml: one price table per media-out service.
    /// </summary>
    public class MediaOutPrice
    {
        [XmlElement("MediaOutPriceInfo")] public List<MediaOutPriceInfo> m_VMediaOutPriceInfo;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public MediaOutPrice()
        {
            m_VMediaOutPriceInfo = new List<MediaOutPriceInfo>();
        }
    }

    /// <summary>
    /// Base price of a media-out order, price 1 and price 2.
    /// </summary>
    public class BasePrice
    {
        [XmlElement("Price1")] public uint m_FPrice1;
        [XmlElement("Price2")] public uint m_FPrice2;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class MediaPrice
    {
        [XmlElement("Price1")] public uint m_FPrice1;
        [XmlElement("Price2")] public uint m_FPrice2;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class ImagePrice
    {
        [XmlElement("Price1")] public uint m_FPrice1;
        [XmlElement("Price2")] public uint m_FPrice2;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class PcPrice
    {
        [XmlElement("Price1")] public uint m_FPrice1;
        [XmlElement("Price2")] public uint m_FPrice2;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class VideoPrice
    {
        [XmlElement("Price1")] public uint m_FPrice1;
        [XmlElement("Price2")] public uint m_FPrice2;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    /// <summary>
    /// Number of videos in the two play-time classes.
    /// </summary>
    public class VideoPlayTime
    {
        [XmlElement("PlayTime1Count")] public int m_FPlayTime1Count;
        [XmlElement("PlayTime2Count")] public int m_FPlayTime2Count;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    /// <summary>
    /// Original image of a media-out image.
    /// </summary>
    public class OrgImageInfo
    {
        [XmlElement("OrgImageFileName")] public string m_FOrgImageFileName;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    /// <summary>
    /// Thumbnail of a media-out image.
    /// </summary>
    public class ThmImageInfo
    {
        [XmlElement("ThmImagePath")] public string m_FThmImagePath;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    /// <summary>
    /// Customer image and edit data of a media-out image.
    /// </summary>
    public class CustomData
    {
        [XmlElement("CustomImageData")] public string m_FCustomImageData;
        [XmlElement("CustomEditData")] public string m_FCustomEditData;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class CVP1Info
    {
        [XmlElement("CVP1")] public string m_FCVP1;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class CVP2Info
    {
        [XmlElement("CVP2")] public string m_FCVP2;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    /// <summary>
    /// Front print text and its position.
    /// </summary>
    public class FrontPrintInfo
    {
        [XmlElement("Front")] public string m_FFront;
        [XmlElement("FrontPos")] public string m_FFrontPos;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class DiskNoInfo
    {
        [XmlElement("DiskNo")] public int m_FDiskNo;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class FilmNoInfo
    {
        [XmlElement("FilmNo")] public uint m_FFilmNo;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    /// <summary>
    /// Media copy: the folder read and the folder it is written into.
    /// </summary>
    public class MediaOutCopyInfo
    {
        [XmlElement("InputFolder")] public string m_FInputFolder;
        [XmlElement("ContainFolder")] public string m_FContainFolder;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    /// <summary>
    /// Label printed on the media, line by line.
    /// </summary>
    public class MediaOutLabelPrintInfo
    {
        [XmlElement("MediaOutLabelPrintLineInfo")] public List<MediaOutLabelPrintLineInfo> m_VMediaOutLabelPrintLineInfo;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public MediaOutLabelPrintInfo()
        {
            m_VMediaOutLabelPrintLineInfo = new List<MediaOutLabelPrintLineInfo>();
        }
    }

    /// <summary>
    /// Parts of a media-out service that the controller passes on without reading.
    /// </summary>
    public class PrnImageSizeInfo
    {
        [XmlAnyElement] public XmlElement[] m_VAny;
        [XmlAnyAttribute] public XmlAttribute[] m_VAnyAttr;
    }

    /// <summary>
    /// Index of a media-out service; IndexInfoSec "-" means none.
    /// </summary>
    public class IndexInfo
    {
        [XmlElement("IndexInfoSec")] public string m_FIndexInfoSec;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        [XmlAnyElement] public XmlElement[] m_VAny;
        [XmlAnyAttribute] public XmlAttribute[] m_VAnyAttr;
    }

    public class LogoInfo
    {
        [XmlAnyElement] public XmlElement[] m_VAny;
        [XmlAnyAttribute] public XmlAttribute[] m_VAnyAttr;
    }

    /// <summary>
    /// Totals of one period per service.
    /// </summary>
    public class Daily
    {
        [XmlElement("ServiceTotalInfo")] public List<ServiceTotalInfo> m_VServiceTotalInfo;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public Daily()
        {
            m_VServiceTotalInfo = new List<ServiceTotalInfo>();
        }
    }

    public class TotalCount1
    {
        [XmlElement("ServiceTotalInfo")] public List<ServiceTotalInfo> m_VServiceTotalInfo;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public TotalCount1()
        {
            m_VServiceTotalInfo = new List<ServiceTotalInfo>();
        }
    }

    public class TotalCount2
    {
        [XmlElement("ServiceTotalInfo")] public List<ServiceTotalInfo> m_VServiceTotalInfo;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public TotalCount2()
        {
            m_VServiceTotalInfo = new List<ServiceTotalInfo>();
        }
    }

    /// <summary>
    /// Name lists of the media-out totals; the controller reads only the numbers.
    /// </summary>
    public class ListMediaName
    {
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class ListMediaTypeName
    {
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    /// <summary>
    /// Sold, sale and copied totals at price 1 and price 2.
    /// </summary>
    public class TotalSold
    {
        [XmlElement("TotalPrice1")] public uint m_FTotalPrice1;
        [XmlElement("TotalPrice2")] public uint m_FTotalPrice2;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class TotalSale
    {
        [XmlElement("TotalPrice1")] public uint m_FTotalPrice1;
        [XmlElement("TotalPrice2")] public uint m_FTotalPrice2;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    public class TotalCopied
    {
        [XmlElement("TotalPrice1")] public uint m_FTotalPrice1;
        [XmlElement("TotalPrice2")] public uint m_FTotalPrice2;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    /// <summary>
    /// Video totals per play-time class.
    /// </summary>
    public class TotalVideoPlayTime
    {
        [XmlElement("TotalVideoPlayTimeCount")] public List<TotalVideoPlayTimeCount> m_VTotalVideoPlayTimeCount;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public TotalVideoPlayTime()
        {
            m_VTotalVideoPlayTimeCount = new List<TotalVideoPlayTimeCount>();
        }
    }
}
