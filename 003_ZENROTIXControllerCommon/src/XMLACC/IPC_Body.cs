/*
 * Defines the object shapes that XmlSerializer maps to and from a family of XML messages. Each
 * NQA2XML_ wrapper pairs a list of IPC_Header_NQA elements with one body element. MediaOutInfo
 * nests image, copy, price, label and total records beneath it. None of the types carry logic: the
 * attributes fix the element and attribute names, and the public fields and parameterless
 * constructors are what XmlSerializer needs to create and fill the objects. Every List field is
 * created by its class's constructor, and every class carries a Space field that writes xml:space
 * on its element.
 */
namespace ZENROTIX.Controller.Common.XMLACC
{
    /// <summary>
    /// Wrapper for the A006 message. With no XmlRoot attribute, XmlSerializer uses the class name
    /// NQA2XML_A006 as the root element name when this type is serialized directly, so renaming the
    /// class changes the document.
    /// </summary>
    public class NQA2XML_A006
    {
        /// <summary>
        /// XmlElement on a List writes each header as a sibling IPC_Header_NQA element with no
        /// enclosing collection element. An empty list writes nothing, and two headers write two
        /// consecutive IPC_Header_NQA elements ahead of the body, because XmlSerializer emits
        /// fields in declaration order.
        /// </summary>
        [System.Xml.Serialization.XmlElement("IPC_Header_NQA")]
        public System.Collections.Generic.List<IPC_Header_NQA> m_VIPC_Header_NQA;
        /// <summary>
        /// The constructor always creates the body, so a freshly built wrapper serializes one
        /// IPC_Body_A006 element even if the caller never touches it. Setting the field to null
        /// drops that element from the output.
        /// </summary>
        [System.Xml.Serialization.XmlElement("IPC_Body_A006")]
        public IPC_Body_A006 m_FIPC_Body_A006;
        /// <summary>
        /// Binds to the standard xml:space attribute in the XML namespace. The "preserve" default
        /// is written on the element and tells XML consumers to keep whitespace inside it;
        /// assigning null omits the attribute entirely.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        /// <summary>
        /// XmlSerializer requires a public parameterless constructor and calls it before filling
        /// fields. When the incoming XML lacks headers or a body, the empty list and blank body
        /// created here are what the caller gets back instead of null.
        /// </summary>
        public NQA2XML_A006()
        {
            this.m_VIPC_Header_NQA = new System.Collections.Generic.List<IPC_Header_NQA>();
            this.m_FIPC_Body_A006 = new IPC_Body_A006();
        }
    }

    /// <summary>
    /// Same layout as NQA2XML_A006, carrying an IPC_Body_A007 body. The root element name again
    /// comes from the class name.
    /// </summary>
    public class NQA2XML_A007
    {
        [System.Xml.Serialization.XmlElement("IPC_Header_NQA")]
        public System.Collections.Generic.List<IPC_Header_NQA> m_VIPC_Header_NQA;
        [System.Xml.Serialization.XmlElement("IPC_Body_A007")]
        public IPC_Body_A007 m_FIPC_Body_A007;
        [System.Xml.Serialization.XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        /// <summary>
        /// Pre-creates the header list and body, so callers can add headers without a null check.
        /// </summary>
        public NQA2XML_A007()
        {
            this.m_VIPC_Header_NQA = new System.Collections.Generic.List<IPC_Header_NQA>();
            this.m_FIPC_Body_A007 = new IPC_Body_A007();
        }
    }

    /// <summary>
    /// Same layout as NQA2XML_A006, carrying an IPC_Body_A009 body.
    /// </summary>
    public class NQA2XML_A009
    {
        [System.Xml.Serialization.XmlElement("IPC_Header_NQA")]
        public System.Collections.Generic.List<IPC_Header_NQA> m_VIPC_Header_NQA;
        [System.Xml.Serialization.XmlElement("IPC_Body_A009")]
        public IPC_Body_A009 m_FIPC_Body_A009;
        [System.Xml.Serialization.XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        public NQA2XML_A009()
        {
            this.m_VIPC_Header_NQA = new System.Collections.Generic.List<IPC_Header_NQA>();
            this.m_FIPC_Body_A009 = new IPC_Body_A009();
        }
    }

    /// <summary>
    /// Same layout as NQA2XML_A006, carrying an IPC_Body_A308 body.
    /// </summary>
    public class NQA2XML_A308
    {
        [System.Xml.Serialization.XmlElement("IPC_Header_NQA")]
        public System.Collections.Generic.List<IPC_Header_NQA> m_VIPC_Header_NQA;
        [System.Xml.Serialization.XmlElement("IPC_Body_A308")]
        public IPC_Body_A308 m_FIPC_Body_A308;
        [System.Xml.Serialization.XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        public NQA2XML_A308()
        {
            this.m_VIPC_Header_NQA = new System.Collections.Generic.List<IPC_Header_NQA>();
            this.m_FIPC_Body_A308 = new IPC_Body_A308();
        }
    }   

    /// <summary>
    /// Same layout as NQA2XML_A006, carrying an IPC_Body_A30A body.
    /// </summary>
    public class NQA2XML_A30A
    {
        [System.Xml.Serialization.XmlElement("IPC_Header_NQA")]
        public System.Collections.Generic.List<IPC_Header_NQA> m_VIPC_Header_NQA;
        [System.Xml.Serialization.XmlElement("IPC_Body_A30A")]
        public IPC_Body_A30A m_FIPC_Body_A30A;
        [System.Xml.Serialization.XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        public NQA2XML_A30A()
        {
            this.m_VIPC_Header_NQA = new System.Collections.Generic.List<IPC_Header_NQA>();
            this.m_FIPC_Body_A30A = new IPC_Body_A30A();
        }
    }

    /// <summary>
    /// Same layout as NQA2XML_A006. Its body type, IPC_Body_A30B, is defined just below, so the
    /// whole message shape can be read from this file apart from the header.
    /// </summary>
    public class NQA2XML_A30B
    {
        [System.Xml.Serialization.XmlElement("IPC_Header_NQA")]
        public System.Collections.Generic.List<IPC_Header_NQA> m_VIPC_Header_NQA;
        [System.Xml.Serialization.XmlElement("IPC_Body_A30B")]
        public IPC_Body_A30B m_FIPC_Body_A30B;
        [System.Xml.Serialization.XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        public NQA2XML_A30B()
        {
            this.m_VIPC_Header_NQA = new System.Collections.Generic.List<IPC_Header_NQA>();
            this.m_FIPC_Body_A30B = new IPC_Body_A30B();
        }
    }

    /// <summary>
    /// Body of the A30B message: one job identifier plus two repeated lists of unsigned results and
    /// errors.
    /// </summary>
    public class IPC_Body_A30B
    {
        /// <summary>
        /// The constructor does not set m_FJobID, so it stays null until assigned. While it is
        /// null, XmlSerializer writes no JobID element at all, rather than an empty one.
        /// </summary>
        [System.Xml.Serialization.XmlElement("JobID")]
        public string m_FJobID;
        /// <summary>
        /// Each uint becomes its own Result element in list order. For example, values 0 and 5
        /// serialize as two Result elements holding 0 and 5, and all of them come before any
        /// FadError element.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Result")]
        public System.Collections.Generic.List<uint> m_VResult;
        /// <summary>
        /// Independent of m_VResult: nothing here ties the number of FadError entries to the number
        /// of Result entries, or pairs them by index.
        /// </summary>
        [System.Xml.Serialization.XmlElement("FadError")]
        public System.Collections.Generic.List<uint> m_VFadError;
        [System.Xml.Serialization.XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        /// <summary>
        /// Both lists start empty rather than null, so an A30B body with no results still
        /// serializes without error and simply omits those elements.
        /// </summary>
        public IPC_Body_A30B()
        {
            this.m_VResult = new System.Collections.Generic.List<uint>();
            this.m_VFadError = new System.Collections.Generic.List<uint>();
        }
    }

    /// <summary>
    /// Same layout as NQA2XML_A006, carrying an IPC_Body_A30C body.
    /// </summary>
    public class NQA2XML_A30C
    {
        [System.Xml.Serialization.XmlElement("IPC_Header_NQA")]
        public System.Collections.Generic.List<IPC_Header_NQA> m_VIPC_Header_NQA;
        [System.Xml.Serialization.XmlElement("IPC_Body_A30C")]
        public IPC_Body_A30C m_FIPC_Body_A30C;
        [System.Xml.Serialization.XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        public NQA2XML_A30C()
        {
            this.m_VIPC_Header_NQA = new System.Collections.Generic.List<IPC_Header_NQA>();
            this.m_FIPC_Body_A30C = new IPC_Body_A30C();
        }
    }

    /// <summary>
    /// Same layout as NQA2XML_A006, carrying an IPC_Body_A30D body.
    /// </summary>
    public class NQA2XML_A30D
    {
        [System.Xml.Serialization.XmlElement("IPC_Header_NQA")]
        public System.Collections.Generic.List<IPC_Header_NQA> m_VIPC_Header_NQA;
        [System.Xml.Serialization.XmlElement("IPC_Body_A30D")]
        public IPC_Body_A30D m_FIPC_Body_A30D;
        [System.Xml.Serialization.XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        public NQA2XML_A30D()
        {
            this.m_VIPC_Header_NQA = new System.Collections.Generic.List<IPC_Header_NQA>();
            this.m_FIPC_Body_A30D = new IPC_Body_A30D();
        }
    }

    /// <summary>
    /// Same layout as NQA2XML_A006, carrying an IPC_Body_A30E body.
    /// </summary>
    public class NQA2XML_A30E
    {
        [System.Xml.Serialization.XmlElement("IPC_Header_NQA")]
        public System.Collections.Generic.List<IPC_Header_NQA> m_VIPC_Header_NQA;
        [System.Xml.Serialization.XmlElement("IPC_Body_A30E")]
        public IPC_Body_A30E m_FIPC_Body_A30E;
        [System.Xml.Serialization.XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        public NQA2XML_A30E()
        {
            this.m_VIPC_Header_NQA = new System.Collections.Generic.List<IPC_Header_NQA>();
            this.m_FIPC_Body_A30E = new IPC_Body_A30E();
        }
    }

    //--<MediaOutInfo>--
    public class MediaOutInfo
    {
        /// <summary>
        /// OrderNo is a value type, so XmlSerializer always writes it, producing OrderNo 0 when
        /// unset. The string strOrderNo is a separate field that is written only when non-null, and
        /// nothing here keeps the two in step.
        /// </summary>
        [System.Xml.Serialization.XmlElement("OrderNo")]
        public System.UInt32 m_FOrderNo;
        [System.Xml.Serialization.XmlElement("strOrderNo")]
        public System.String m_FstrOrderNo;
        /// <summary>
        /// Repeated RefID strings, each written as its own element in list order.
        /// </summary>
        [System.Xml.Serialization.XmlElement("RefID")]
        public System.Collections.Generic.List<System.String> m_VRefID;
        [System.Xml.Serialization.XmlElement("CID")]
        public System.String m_FCID;
        /// <summary>
        /// Quality, ImageNum and Copies are uints, so each is always written, defaulting to 0.
        /// Nothing here checks that ImageNum matches the number of entries in m_VMediaOutImageInfo.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Quality")]
        public System.UInt32 m_FQuality;
        [System.Xml.Serialization.XmlElement("ImageNum")]
        public System.UInt32 m_FImageNum;
        [System.Xml.Serialization.XmlElement("Action")]
        public System.String m_FAction;
        [System.Xml.Serialization.XmlElement("Copies")]
        public System.UInt32 m_FCopies;
        /// <summary>
        /// Repeated DeleteImage values, one element per uint, in list order.
        /// </summary>
        [System.Xml.Serialization.XmlElement("DeleteImage")]
        public System.Collections.Generic.List<System.UInt32> m_VDeleteImage;
        /// <summary>
        /// One MediaOutImageInfo element per list entry; the nested class below defines each
        /// entry's children.
        /// </summary>
        [System.Xml.Serialization.XmlElement("MediaOutImageInfo")]
        public System.Collections.Generic.List<MediaOutImageInfo> m_VMediaOutImageInfo;
        [System.Xml.Serialization.XmlElement("MediaOutCopyInfo")]
        public System.Collections.Generic.List<MediaOutCopyInfo> m_VMediaOutCopyInfo;
        [System.Xml.Serialization.XmlElement("MediaOutOrderPriceInfo")]
        public System.Collections.Generic.List<MediaOutOrderPriceInfo> m_VMediaOutOrderPriceInfo;
        [System.Xml.Serialization.XmlElement("MediaOutLabelPrintInfo")]
        public System.Collections.Generic.List<MediaOutLabelPrintInfo> m_VMediaOutLabelPrintInfo;
        [System.Xml.Serialization.XmlElement("MediaOutOrderTotalInfo")]
        public System.Collections.Generic.List<MediaOutOrderTotalInfo> m_VMediaOutOrderTotalInfo;
        [System.Xml.Serialization.XmlElement("MediaOutImageDataSalesInfo")]
        public System.Collections.Generic.List<MediaOutImageDataSalesInfo> m_VMediaOutImageDataSalesInfo;
        [System.Xml.Serialization.XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        /// <summary>
        /// Creates all eight lists of this record, so a new MediaOutInfo can be filled by calling
        /// Add on any of them directly.
        /// </summary>
        public MediaOutInfo()
        {
            this.m_VRefID = new System.Collections.Generic.List<System.String>();
            this.m_VDeleteImage = new System.Collections.Generic.List<System.UInt32>();
            this.m_VMediaOutImageInfo = new System.Collections.Generic.List<MediaOutImageInfo>();
            this.m_VMediaOutCopyInfo = new System.Collections.Generic.List<MediaOutCopyInfo>();
            this.m_VMediaOutOrderPriceInfo = new System.Collections.Generic.List<MediaOutOrderPriceInfo>();
            this.m_VMediaOutLabelPrintInfo = new System.Collections.Generic.List<MediaOutLabelPrintInfo>();
            this.m_VMediaOutOrderTotalInfo = new System.Collections.Generic.List<MediaOutOrderTotalInfo>();
            this.m_VMediaOutImageDataSalesInfo = new System.Collections.Generic.List<MediaOutImageDataSalesInfo>();
        }
    }

    /// <summary>
    /// One image entry of a media-out order. It holds the image path, its size, descriptive
    /// strings, and repeated sub-records for film, original, thumbnail, print, composite, custom,
    /// CVP, front-print, disk and DPOF data.
    /// </summary>
    public class MediaOutImageInfo
    {
        [System.Xml.Serialization.XmlElement("ImagePath")]
        public System.String m_FImagePath;
        /// <summary>
        /// Width and height are uints and are always serialized, defaulting to 0. The path and the
        /// strings after it are written only when non-null.
        /// </summary>
        [System.Xml.Serialization.XmlElement("ImageWidth")]
        public System.UInt32 m_FImageWidth;
        [System.Xml.Serialization.XmlElement("ImageHeight")]
        public System.UInt32 m_FImageHeight;
        [System.Xml.Serialization.XmlElement("Source")]
        public System.String m_FSource;
        [System.Xml.Serialization.XmlElement("SourceName")]
        public System.String m_FSourceName;
        /// <summary>
        /// Rotation, SizeType, Date and FrameNo are plain strings, so XmlSerializer passes their
        /// text through unchanged, with no number or date parsing or formatting.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Rotation")]
        public System.String m_FRotation;
        [System.Xml.Serialization.XmlElement("SizeType")]
        public System.String m_FSizeType;
        [System.Xml.Serialization.XmlElement("Date")]
        public System.String m_FDate;
        [System.Xml.Serialization.XmlElement("FrameNo")]
        public System.String m_FFrameNo;
        /// <summary>
        /// Repeated NoneImage values, one element per uint.
        /// </summary>
        [System.Xml.Serialization.XmlElement("NoneImage")]
        public System.Collections.Generic.List<System.UInt32> m_VNoneImage;
        [System.Xml.Serialization.XmlElement("FilmNoInfo")]
        public System.Collections.Generic.List<FilmNoInfo> m_VFilmNoInfo;
        [System.Xml.Serialization.XmlElement("OrgImageInfo")]
        public System.Collections.Generic.List<OrgImageInfo> m_VOrgImageInfo;
        [System.Xml.Serialization.XmlElement("ThmImageInfo")]
        public System.Collections.Generic.List<ThmImageInfo> m_VThmImageInfo;
        [System.Xml.Serialization.XmlElement("PrnImageInfo")]
        public System.Collections.Generic.List<PrnImageInfo> m_VPrnImageInfo;
        /// <summary>
        /// This list holds PrnImageInfo objects, so each CompositeImageInfo element is read and
        /// written with PrnImageInfo's child names: PrnImagePath, PrnImageWidth, PrnImageHeight and
        /// PrnThmImagePath.
        /// </summary>
        [System.Xml.Serialization.XmlElement("CompositeImageInfo")]
        public System.Collections.Generic.List<PrnImageInfo> m_VCompositeImageInfo;
        [System.Xml.Serialization.XmlElement("CustomData")]
        public System.Collections.Generic.List<CustomData> m_VCustomData;
        [System.Xml.Serialization.XmlElement("CVP1Info")]
        public System.Collections.Generic.List<CVP1Info> m_VCVP1Info;
        [System.Xml.Serialization.XmlElement("CVP2Info")]
        public System.Collections.Generic.List<CVP2Info> m_VCVP2Info;
        [System.Xml.Serialization.XmlElement("FrontPrintInfo")]
        public System.Collections.Generic.List<FrontPrintInfo> m_VFrontPrintInfo;
        [System.Xml.Serialization.XmlElement("DiskNoInfo")]
        public System.Collections.Generic.List<DiskNoInfo> m_VDiskNoInfo;
        [System.Xml.Serialization.XmlElement("DPOFInfo")]
        public System.Collections.Generic.List<DPOFInfo> m_VDPOFInfo;
        [System.Xml.Serialization.XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        /// <summary>
        /// Creates all twelve lists, including the composite list last. Creation order has no
        /// effect on the XML, which follows field declaration order.
        /// </summary>
        public MediaOutImageInfo()
        {
            this.m_VNoneImage = new System.Collections.Generic.List<System.UInt32>();
            this.m_VFilmNoInfo = new System.Collections.Generic.List<FilmNoInfo>();
            this.m_VOrgImageInfo = new System.Collections.Generic.List<OrgImageInfo>();
            this.m_VThmImageInfo = new System.Collections.Generic.List<ThmImageInfo>();
            this.m_VPrnImageInfo = new System.Collections.Generic.List<PrnImageInfo>();
            this.m_VCustomData = new System.Collections.Generic.List<CustomData>();
            this.m_VCVP1Info = new System.Collections.Generic.List<CVP1Info>();
            this.m_VCVP2Info = new System.Collections.Generic.List<CVP2Info>();
            this.m_VFrontPrintInfo = new System.Collections.Generic.List<FrontPrintInfo>();
            this.m_VDiskNoInfo = new System.Collections.Generic.List<DiskNoInfo>();
            this.m_VDPOFInfo = new System.Collections.Generic.List<DPOFInfo>();
            this.m_VCompositeImageInfo = new System.Collections.Generic.List<PrnImageInfo>();
        }
    }

    /// <summary>
    /// Print-image record: a path, a width and height that are always written, and any number of
    /// thumbnail paths. It is also the element type of MediaOutImageInfo's composite list.
    /// </summary>
    public class PrnImageInfo
    {
        [System.Xml.Serialization.XmlElement("PrnImagePath")]
        public System.String m_FPrnImagePath;
        [System.Xml.Serialization.XmlElement("PrnImageWidth")]
        public System.UInt32 m_FPrnImageWidth;
        [System.Xml.Serialization.XmlElement("PrnImageHeight")]
        public System.UInt32 m_FPrnImageHeight;
        /// <summary>
        /// Zero or more PrnThmImagePath strings, written as repeated elements after the height.
        /// </summary>
        [System.Xml.Serialization.XmlElement("PrnThmImagePath")]
        public System.Collections.Generic.List<System.String> m_VPrnThmImagePath;
        [System.Xml.Serialization.XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        public PrnImageInfo()
        {
            this.m_VPrnThmImagePath = new System.Collections.Generic.List<System.String>();
        }
    }

    /// <summary>
    /// Composite-image record with its own path, two uint size fields that are always serialized,
    /// and repeated CompositeThmImagePath strings.
    /// </summary>
    public class CompositeImageInfo
    {
        [System.Xml.Serialization.XmlElement("CompositeImagePath")]
        public System.String m_FCompositeImagePath;
        [System.Xml.Serialization.XmlElement("CompositeImageWidth")]
        public System.UInt32 m_FCompositeImageWidth;
        [System.Xml.Serialization.XmlElement("PrnImageHeight")]
        public System.UInt32 m_FPrnImageHeight;
        [System.Xml.Serialization.XmlElement("CompositeThmImagePath")]
        public System.Collections.Generic.List<System.String> m_VCompositeThmImagePath;
        [System.Xml.Serialization.XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        public CompositeImageInfo()
        {
            this.m_VCompositeThmImagePath = new System.Collections.Generic.List<System.String>();
        }
    }

    /// <summary>
    /// Per-line price data for a media-out order: naming strings, three counts, and repeated price
    /// and play-time sub-records.
    /// </summary>
    public class MediaOutOrderPriceInfo
    {
        [System.Xml.Serialization.XmlElement("Name")]
        public System.String m_FName;
        [System.Xml.Serialization.XmlElement("Media")]
        public System.String m_FMedia;
        [System.Xml.Serialization.XmlElement("MediaType")]
        public System.String m_FMediaType;
        /// <summary>
        /// DivDiskNum, OutDiskNum and TotalImageNum are uints and are always written, defaulting to
        /// 0. The same three names also appear in MediaOutOrderTotalInfo, but nothing links the two
        /// sets of values.
        /// </summary>
        [System.Xml.Serialization.XmlElement("DivDiskNum")]
        public System.UInt32 m_FDivDiskNum;
        [System.Xml.Serialization.XmlElement("OutDiskNum")]
        public System.UInt32 m_FOutDiskNum;
        [System.Xml.Serialization.XmlElement("TotalImageNum")]
        public System.UInt32 m_FTotalImageNum;
        /// <summary>
        /// The six price and play-time lists can each hold any number of entries, each serialized
        /// under its element name in list order.
        /// </summary>
        [System.Xml.Serialization.XmlElement("BasePrice")]
        public System.Collections.Generic.List<BasePrice> m_VBasePrice;
        [System.Xml.Serialization.XmlElement("MediaPrice")]
        public System.Collections.Generic.List<MediaPrice> m_VMediaPrice;
        [System.Xml.Serialization.XmlElement("ImagePrice")]
        public System.Collections.Generic.List<ImagePrice> m_VImagePrice;
        [System.Xml.Serialization.XmlElement("PcPrice")]
        public System.Collections.Generic.List<PcPrice> m_VPcPrice;
        [System.Xml.Serialization.XmlElement("VideoPrice")]
        public System.Collections.Generic.List<VideoPrice> m_VVideoPrice;
        [System.Xml.Serialization.XmlElement("VideoPlayTime")]
        public System.Collections.Generic.List<VideoPlayTime> m_VVideoPlayTime;
        [System.Xml.Serialization.XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        /// <summary>
        /// Pre-creates all six lists so an order line with no prices still serializes cleanly.
        /// </summary>
        public MediaOutOrderPriceInfo()
        {
            this.m_VBasePrice = new System.Collections.Generic.List<BasePrice>();
            this.m_VMediaPrice = new System.Collections.Generic.List<MediaPrice>();
            this.m_VImagePrice = new System.Collections.Generic.List<ImagePrice>();
            this.m_VPcPrice = new System.Collections.Generic.List<PcPrice>();
            this.m_VVideoPrice = new System.Collections.Generic.List<VideoPrice>();
            this.m_VVideoPlayTime = new System.Collections.Generic.List<VideoPlayTime>();
        }
    }

    /// <summary>
    /// One printed label line, made of a line number, a print type, and any number of text strings.
    /// </summary>
    public class MediaOutLabelPrintLineInfo
    {
        /// <summary>
        /// LineNo and PrintType are always written. This class does not check LineNo for duplicates
        /// or sequence, so line order in the output is the order the caller adds lines.
        /// </summary>
        [System.Xml.Serialization.XmlElement("LineNo")]
        public System.UInt32 m_FLineNo;
        [System.Xml.Serialization.XmlElement("PrintType")]
        public System.UInt32 m_FPrintType;
        /// <summary>
        /// Each string becomes its own PrintText element, so a line with no text writes only LineNo
        /// and PrintType.
        /// </summary>
        [System.Xml.Serialization.XmlElement("PrintText")]
        public System.Collections.Generic.List<System.String> m_VPrintText;
        [System.Xml.Serialization.XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        public MediaOutLabelPrintLineInfo()
        {
            this.m_VPrintText = new System.Collections.Generic.List<System.String>();
        }
    }

    /// <summary>
    /// Three independent string lists, each written as repeated elements under its own name. Every
    /// DPOFInfo_DTM entry comes before every DPOFInfo_FID entry, and those before every
    /// DPOFInfo_CMT entry.
    /// </summary>
    public class DPOFInfo
    {
        [System.Xml.Serialization.XmlElement("DPOFInfo_DTM")]
        public System.Collections.Generic.List<System.String> m_VDPOFInfo_DTM;
        [System.Xml.Serialization.XmlElement("DPOFInfo_FID")]
        public System.Collections.Generic.List<System.String> m_VDPOFInfo_FID;
        [System.Xml.Serialization.XmlElement("DPOFInfo_CMT")]
        public System.Collections.Generic.List<System.String> m_VDPOFInfo_CMT;
        [System.Xml.Serialization.XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        public DPOFInfo()
        {
            this.m_VDPOFInfo_DTM = new System.Collections.Generic.List<System.String>();
            this.m_VDPOFInfo_FID = new System.Collections.Generic.List<System.String>();
            this.m_VDPOFInfo_CMT = new System.Collections.Generic.List<System.String>();
        }
    }

    /// <summary>
    /// Order-wide totals: three counts that are always written, plus four repeated uint lists that
    /// may be empty.
    /// </summary>
    public class MediaOutOrderTotalInfo
    {
        [System.Xml.Serialization.XmlElement("DivDiskNum")]
        public System.UInt32 m_FDivDiskNum;
        [System.Xml.Serialization.XmlElement("OutDiskNum")]
        public System.UInt32 m_FOutDiskNum;
        [System.Xml.Serialization.XmlElement("TotalImageNum")]
        public System.UInt32 m_FTotalImageNum;
        /// <summary>
        /// The four lists are optional repeats. An empty list writes no element, while a single 0
        /// entry writes one element holding 0, so a reader can tell the two cases apart.
        /// </summary>
        [System.Xml.Serialization.XmlElement("PCVideoDiskNum")]
        public System.Collections.Generic.List<System.UInt32> m_VPCVideoDiskNum;
        [System.Xml.Serialization.XmlElement("VideoDiskNum")]
        public System.Collections.Generic.List<System.UInt32> m_VVideoDiskNum;
        [System.Xml.Serialization.XmlElement("PlayTime1Num")]
        public System.Collections.Generic.List<System.UInt32> m_VPlayTime1Num;
        [System.Xml.Serialization.XmlElement("PlayTime2Num")]
        public System.Collections.Generic.List<System.UInt32> m_VPlayTime2Num;
        [System.Xml.Serialization.XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        public MediaOutOrderTotalInfo()
        {
            this.m_VPCVideoDiskNum = new System.Collections.Generic.List<System.UInt32>();
            this.m_VVideoDiskNum = new System.Collections.Generic.List<System.UInt32>();
            this.m_VPlayTime1Num = new System.Collections.Generic.List<System.UInt32>();
            this.m_VPlayTime2Num = new System.Collections.Generic.List<System.UInt32>();
        }
    }

    /// <summary>
    /// Error report made of two parallel string lists. All IDS_errorCode elements are written
    /// before any IDS_message element, and nothing here keeps the lists the same length. Any
    /// pairing of codes with messages by index is left to whoever fills and reads them.
    /// </summary>
    public class IDS_error
    {
        [System.Xml.Serialization.XmlElement("IDS_errorCode")]
        public System.Collections.Generic.List<System.String> m_VIDS_errorCode;
        [System.Xml.Serialization.XmlElement("IDS_message")]
        public System.Collections.Generic.List<System.String> m_VIDS_message;
        [System.Xml.Serialization.XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        /// <summary>
        /// Both lists start empty, so an IDS_error with no entries serializes as an element
        /// carrying only the xml:space attribute.
        /// </summary>
        public IDS_error()
        {
            this.m_VIDS_errorCode = new System.Collections.Generic.List<System.String>();
            this.m_VIDS_message = new System.Collections.Generic.List<System.String>();
        }
    }
}
