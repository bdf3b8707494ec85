/*
 * Describes one media output service entry and three small element types nested in it, all mapped
 * to XML through XmlSerializer. Most settings are plain strings, and only ImageQuality and
 * MediaSize are typed as uint, so the other values are kept as text with no parsing or range check
 * here. Repeated settings are List fields written as runs of same-named elements. The constructor
 * allocates every list, so a new entry never carries a null collection. DiskSplitInfo, ViewerPath
 * and PictureCDInfo each add one more level of child elements with their own xml:space attribute.
 */
using System;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    /// <summary>
    /// ©“®Cn‹@\îñ ‚ÍÀÛ‚É“¯“™•¨‚ªˆø‚Ëpš´ÀíÊ
    /// “¯“™•¨‚Í ·ˆÒ®İÁ¯ÌŞSerializeİ¸µ½ÒkÌß½nAne@“¯“™•¨f[^Ì“Ç‚İ‚İ^Û‘¶•ûw’è‚à‚±‚±
    ///                          ââÎ³‚Ç‚¤‚â‚Á‚Ä”Fz‚·‚é‚Ì‚©HHH
    /// </summary>
    public class MediaOutService
    {
        /// <summary>
        /// "2" : Name
        /// </summary>
        [XmlElement("Name")]
        public string m_FName;
        /// <summary>
        /// "3" : Type
        /// </summary>
        [XmlElement("Type")]
        public string m_FType;
        /// <summary>
        /// "4" : Valid
        /// </summary>
        [XmlElement("Valid")]
        public string m_FValid;
        /// <summary>
        /// "5" : Drive
        /// </summary>
        [XmlElement("Drive")]
        public string m_FDrive;
        /// <summary>
        /// "7" : MediaType
        /// </summary>
        [XmlElement("MediaType")]
        public string m_FMediaType;
        /// <summary>
        /// "9" : ServiceType
        /// </summary>
        [XmlElement("ServiceType")]
        public string m_FServiceType;
        /// <summary>
        /// "10" : ImageQuality
        /// </summary>
        [XmlElement("ImageQuality")]
        public uint m_FImageQuality;
        /// <summary>
        /// "13" : ImageSize
        /// </summary>
        [XmlElement("ImageSize")]
        public string m_FImageSize;
        /// <summary>
        /// "17" : ImageFormat
        /// </summary>
        [XmlElement("ImageFormat")]
        public string m_FImageFormat;

        /// <summary>
        /// Each string becomes one FilmCorrect element between ImageFormat and ImageNameFormat. An
        /// empty list writes nothing, so an empty set shows up in the XML as the absence of
        /// FilmCorrect.
        /// </summary>
        [XmlElement("FilmCorrect")]
        public System.Collections.Generic.List<string> m_VFilmCorrect;

        /// <summary>
        /// "33" : ImageNameFormat
        /// </summary>
        [XmlElement("ImageNameFormat")]
        public string m_FImageNameFormat;
        /// <summary>
        /// "34" : SavePassFrame
        /// </summary>
        [XmlElement("SavePassFrame")]
        public string m_FSavePassFrame;
        /// <summary>
        /// "35" : MediaSize
        /// </summary>
        [XmlElement("MediaSize")]
        public uint m_FMediaSize;
        /// <summary>
        /// "36" : WriteSpeed
        /// </summary>
        [XmlElement("WriteSpeed")]
        public string m_FWriteSpeed;
        /// <summary>
        /// "37" : OutImageForm
        /// </summary>
        [XmlElement("OutImageForm")]
        public string m_FOutImageForm;
        /// <summary>
        /// "38" : FrameSort
        /// </summary>
        [XmlElement("FrameSort")]
        public string m_FFrameSort;
        /// <summary>
        /// "39" : Folder
        /// </summary>
        [XmlElement("Folder")]
        public string m_FFolder;
        /// <summary>
        /// "40" : DPOFOutput
        /// </summary>
        [XmlElement("DPOFOutput")]
        public string m_FDPOFOutput;
        /// <summary>
        /// "41" : HDFolder
        /// </summary>
        [XmlElement("HDFolder")]
        public string m_FHDFolder;
        /// <summary>
        /// "42" : AutoHDOut
        /// </summary>
        [XmlElement("AutoHDOut")]
        public string m_FAutoHDOut;
        /// <summary>
        /// "43" : Merge
        /// </summary>
        [XmlElement("Merge")]
        public string m_FMerge;
        /// <summary>
        /// "44" : VolumeLabel
        /// </summary>
        [XmlElement("VolumeLabel")]
        public string m_FVolumeLabel;
        /// <summary>
        /// "45" : AutoEject
        /// </summary>
        [XmlElement("AutoEject")]
        public string m_FAutoEject;

        /// <summary>
        /// Repeated SaveCompositeImage elements sit between AutoEject and PrnImageSizeInfo. The
        /// list is allocated last in the constructor, but allocation order has no effect on XML
        /// order.
        /// </summary>
        [XmlElement("SaveCompositeImage")]
        public System.Collections.Generic.List<string> m_VSaveCompositeImage;

        /// <summary>
        /// "48" : PrnImageSizeInfo
        /// </summary>
        [XmlElement("PrnImageSizeInfo")]
        public System.Collections.Generic.List<PrnImageSizeInfo> m_VPrnImageSizeInfo;
        /// <summary>
        /// "53" : IndexInfo
        /// </summary>
        [XmlElement("IndexInfo")]
        public System.Collections.Generic.List<IndexInfo> m_VIndexInfo;


        /// <summary>
        /// "67" : LogoInfo
        /// </summary>
        [XmlElement("LogoInfo")]
        public System.Collections.Generic.List<LogoInfo> m_VLogoInfo;

        // ‚±‚ê‚Í’P‚Éô‚ÌŒ`®‚Ü‚Å‚ÅÀÛ‚ÌŒ`®+Àô°«Àß°À°°Ì§²İ‚ğô‚ÌŒ`®‚É‚µ‚½‚à‚Ì
        /// <summary>
        /// "85" : PrintLabel
        /// </summary>
        [XmlElement("PrintLabel")]
        public System.Collections.Generic.List<uint> m_VPrintLabel;
        /// <summary>
        /// "86" : DiskSplitInfo
        /// </summary>
        [XmlElement("DiskSplitInfo")]
        public System.Collections.Generic.List<DiskSplitInfo> m_VDiskSplitInfo;

        /// <summary>
        /// "90" : ViewerPath
        /// </summary>
        [XmlElement("ViewerPath")]
        public System.Collections.Generic.List<ViewerPath> m_VViewerPath;
        /// <summary>
        /// "91" : PictureCDInfo
        /// </summary>
        [XmlElement("PictureCDInfo")]
        public System.Collections.Generic.List<PictureCDInfo> m_VPictureCDInfo;
        /// <summary>
        /// "92" : DVDInfo
        /// </summary>
        [XmlElement("DVDInfo")]
        public System.Collections.Generic.List<DVDInfo> m_VDVDInfo;


        /// <summary>
        /// Written as xml:space="preserve" on the service element, asking XML readers to keep
        /// whitespace in string settings such as Folder or VolumeLabel.
        /// </summary>
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// String fields start null and are left out of the XML until set, while ImageQuality and
        /// MediaSize start at 0 and are always written. Only the lists need allocating here.
        /// </summary>
        public MediaOutService()
        {
            m_VFilmCorrect              = new System.Collections.Generic.List<string>();
            
            // Lists of nested types; each item is serialized as one element named after its field,
            // in the field's place in the sequence.
            m_VPrnImageSizeInfo         = new System.Collections.Generic.List<PrnImageSizeInfo>();
            m_VIndexInfo                = new System.Collections.Generic.List<IndexInfo>();
            m_VLogoInfo                 = new System.Collections.Generic.List<LogoInfo>();
            // PrintLabel holds uint values, one per PrintLabel element. For example, adding 1 and
            // 4 writes two PrintLabel elements holding those numbers, placed after the LogoInfo
            // elements.
            m_VPrintLabel               = new System.Collections.Generic.List<uint>();
            // DiskSplitInfo, ViewerPath and PictureCDInfo items use the classes below, whose
            // string fields start null.
            m_VDiskSplitInfo            = new System.Collections.Generic.List<DiskSplitInfo>();
            m_VViewerPath               = new System.Collections.Generic.List<ViewerPath>();
            m_VPictureCDInfo            = new System.Collections.Generic.List<PictureCDInfo>();
            m_VDVDInfo                  = new System.Collections.Generic.List<DVDInfo>();

            // Allocated apart from the other lists, yet it still serializes in its declared
            // position after AutoEject.
            m_VSaveCompositeImage       = new System.Collections.Generic.List<string>();
        }
    }

    /// <summary>
    /// 86 : DiskSplitInfo
    /// </summary>
    public class DiskSplitInfo
    {
        /// <summary>
        /// "86-2" : ValidSaveImage
        /// </summary>
        [XmlElement("ValidSaveImage")]
        public string m_FValidSaveImage;
        /// <summary>
        /// "86-3" : SaveImageNum
        /// </summary>
        [XmlElement("SaveImageNum")]
        public uint m_FSaveImageNum;
        /// <summary>
        /// "86-4" : ValidEqualize
        /// </summary>
        [XmlElement("ValidEqualize")]
        public string m_FValidEqualize;

        /// <summary>
        /// Attribute on each DiskSplitInfo element; it has no effect on the order of the three
        /// child elements.
        /// </summary>
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// Left empty for XmlSerializer: the two string fields stay null and are omitted, while
        /// SaveImageNum is always written, as 0 if unset.
        /// </summary>
        public DiskSplitInfo()
        {
        }
    }

    /// <summary>
    /// 90 : ViewerPath
    /// </summary>
    public class ViewerPath
    {
        /// <summary>
        /// "90-1" : SimpleWinView
        /// </summary>
        [XmlElement("SimpleWinView")]
        public string m_FSimpleWinView;
        /// <summary>
        /// "90-2" : SimpleMacView
        /// </summary>
        [XmlElement("SimpleMacView")]
        public string m_FSimpleMacView;
        /// <summary>
        /// "90-3" : DeluxViewer
        /// </summary>
        [XmlElement("DeluxViewer")]
        public string m_FDeluxViewer;

        /// <summary>
        /// Emitted as xml:space="preserve" on every ViewerPath element.
        /// </summary>
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// Empty constructor; any of the three path strings left null is simply absent from that
        /// ViewerPath element.
        /// </summary>
        public ViewerPath()
        {
        }
    }


    /// <summary>
    /// 91 : PictureCDInfo
    /// </summary>
    public class PictureCDInfo
    {
        /// <summary>
        /// "91-1" : LabID
        /// </summary>
        [XmlElement("LabID")]
        public string m_FLabID;
        /// <summary>
        /// "91-2" : Volume
        /// </summary>
        [XmlElement("Volume")]
        public string m_FVolume;
        /// <summary>
        /// "91-3" : RetID
        /// </summary>
        [XmlElement("RetID")]
        public string m_FRetID;

        /// <summary>
        /// Emitted as xml:space="preserve" on each PictureCDInfo element, so whitespace in LabID,
        /// Volume or RetID is kept by readers that honor it.
        /// </summary>
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// Empty constructor for XmlSerializer; all three string fields start null and are omitted
        /// until set.
        /// </summary>
        public PictureCDInfo()
        {
        }
    }

    
    
}
