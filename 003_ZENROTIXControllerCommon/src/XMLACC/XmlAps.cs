/*
 * Plain data classes that XmlSerializer maps to and from XML. Original_Image_Source,
 * MediaOut_Info, Index_Info, Print_Info, SaveImage_Info and the other types nest inside one
 * another through typed list fields, so one object graph mirrors one element tree. Each List field
 * carries XmlElementAttribute, so its items become repeated sibling elements with no wrapper
 * element, and an empty list writes nothing. Each constructor creates all of its class's lists, so
 * callers can Add without a null check and the serializer fills those same instances when reading.
 * The classes hold no logic and check no ranges, lengths or cross-field rules.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    /// <summary>
    /// Describes one source image: its path and file name, and many per-image values in separate
    /// lists. Lists such as m_VThumbnail_Image_Size_H and m_VThumbnail_Image_Size_W read as pairs,
    /// but nothing here keeps their lengths equal, so code that indexes one list by another list's
    /// position must check both counts first.
    /// </summary>
    public class Original_Image_Source
    {
        /// <summary>
        /// With XmlElementAttribute on a List, two EXIF_Info items serialize as two consecutive
        /// EXIF_Info elements directly inside the parent, not under a collection element. On read,
        /// each such sibling element is added to this list in document order.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("EXIF_Info")]
        public List<EXIF_Info> m_VEXIF_Info = null;
        [System.Xml.Serialization.XmlElementAttribute("Frame_DPOF_Info")]
        public List<Frame_DPOF_Info> m_VFrame_DPOF_Info = null;

        /// <summary>
        /// A null string is omitted when writing, and a missing element leaves it null when
        /// reading, so callers must handle null here and in m_FFile_Name.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("File_Path")]
        public string m_FFile_Path = null;
        [System.Xml.Serialization.XmlElementAttribute("File_Name")]
        public string m_FFile_Name = null;
        /// <summary>
        /// A path is held as a list, so the XML may contain zero, one or several
        /// FullScan_Image_Path elements. Code that wants a single path must check Count before
        /// reading index 0.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("FullScan_Image_Path")]
        public List<string> m_VFullScan_Image_Path = null;
        [System.Xml.Serialization.XmlElementAttribute("Thumbnail_Image_Path")]
        public List<string> m_VThumbnail_Image_Path = null;
        /// <summary>
        /// A uint element must hold text that parses as an unsigned integer. For example, "-1" or
        /// "12.5" makes deserialization fail with an InvalidOperationException from the serializer,
        /// not a silent zero.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Thumbnail_Image_Size_H")]
        public List<uint> m_VThumbnail_Image_Size_H = null;
        [System.Xml.Serialization.XmlElementAttribute("Thumbnail_Image_Size_W")]
        public List<uint> m_VThumbnail_Image_Size_W = null;
        [System.Xml.Serialization.XmlElementAttribute("DataBit")]
        public List<uint> m_VDataBit = null;
        [System.Xml.Serialization.XmlElementAttribute("FullScan_Image_Size_H")]
        public List<uint> m_VFullScan_Image_Size_H = null;
        [System.Xml.Serialization.XmlElementAttribute("FullScan_Image_Size_W")]
        public List<uint> m_VFullScan_Image_Size_W = null;
        /// <summary>
        /// Example: a list holding 3 and 7 writes as two Frame_Code elements with texts 3 and 7, in
        /// that order; an empty list writes none.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Frame_Code")]
        public List<uint> m_VFrame_Code = null;
        [System.Xml.Serialization.XmlElementAttribute("Frame_Detected_Result")]
        public List<uint> m_VFrame_Detected_Result = null;
        [System.Xml.Serialization.XmlElementAttribute("Frame_Detected_Size")]
        public List<uint> m_VFrame_Detected_Size = null;
        [System.Xml.Serialization.XmlElementAttribute("Top_Bottom")]
        public List<uint> m_VTop_Bottom = null;
        [System.Xml.Serialization.XmlElementAttribute("PJP_Size_H")]
        public List<uint> m_VPJP_Size_H = null;
        [System.Xml.Serialization.XmlElementAttribute("PJP_Size_L")]
        public List<uint> m_VPJP_Size_L = null;
        [System.Xml.Serialization.XmlElementAttribute("Rotation_Angle")]
        public List<uint> m_VRotation_Angle = null;
        [System.Xml.Serialization.XmlElementAttribute("InputColorSpace")]
        public List<uint> m_VInputColorSpace = null;
        [System.Xml.Serialization.XmlElementAttribute("FullScan_Image_Valid_Size_H")]
        public List<uint> m_VFullScan_Image_Valid_Size_H = null;
        [System.Xml.Serialization.XmlElementAttribute("FullScan_Image_Valid_Size_W")]
        public List<uint> m_VFullScan_Image_Valid_Size_W = null;
        /// <summary>
        /// XmlSerializer writes doubles with culture-invariant formatting, so 1.5 is always written
        /// as "1.5", never "1,5", whatever the machine's locale. Reading uses the same rule.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Thumbnail_Image_DigMag_H")]
        public List<double> m_VThumbnail_Image_DigMag_H = null;
        [System.Xml.Serialization.XmlElementAttribute("Thumbnail_Image_DigMag_W")]
        public List<double> m_VThumbnail_Image_DigMag_W = null;
        [System.Xml.Serialization.XmlElementAttribute("FullScan_Image_DigMag_H")]
        public List<double> m_VFullScan_Image_DigMag_H = null;
        [System.Xml.Serialization.XmlElementAttribute("FullScan_Image_DigMag_W")]
        public List<double> m_VFullScan_Image_DigMag_W = null;
        [System.Xml.Serialization.XmlElementAttribute("APF_FullScan_Image_Path")]
        public List<string> m_VAPF_FullScan_Image_Path = null;
        [System.Xml.Serialization.XmlElementAttribute("APF_Thumbnail_Image_Path")]
        public List<string> m_VAPF_Thumbnail_Image_Path = null;
        [System.Xml.Serialization.XmlElementAttribute("APF_OrgWorkColorSpac")]
        public List<uint> m_VAPF_OrgWorkColorSpac = null;
        /// <summary>
        /// Holds zero or more PDF_Info entries. Each entry names one PDF file and page through its
        /// own fields.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("PDF_Info")]
        public List<PDF_Info> m_VPDF_Info = null;

        /// <summary>
        /// The namespace given is the reserved XML namespace, so this field is written as the
        /// attribute xml:space with the value "preserve" on the element for this object. That
        /// standard attribute asks XML processors to keep whitespace in the element's text. It is
        /// serialized like any other field, so a caller that changes or nulls Space changes or
        /// drops the attribute. Every class in this file declares the same field.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor. Creating every list here means a
        /// fresh object is never in a half-null state, and reading XML appends into these same
        /// lists.
        /// </summary>
        public Original_Image_Source()
        {
            m_VEXIF_Info = new List<EXIF_Info>();
            m_VFrame_DPOF_Info = new List<Frame_DPOF_Info>();
            m_VFullScan_Image_Path = new List<string>();
            m_VThumbnail_Image_Path = new List<string>();
            m_VThumbnail_Image_Size_H = new List<uint>();
            m_VThumbnail_Image_Size_W = new List<uint>();
            m_VDataBit = new List<uint>();
            m_VFullScan_Image_Size_H = new List<uint>();
            m_VFullScan_Image_Size_W = new List<uint>();
            m_VFrame_Code = new List<uint>();
            m_VFrame_Detected_Result = new List<uint>();
            m_VFrame_Detected_Size = new List<uint>();
            m_VTop_Bottom = new List<uint>();
            m_VPJP_Size_H = new List<uint>();
            m_VPJP_Size_L = new List<uint>();
            m_VRotation_Angle = new List<uint>();
            m_VInputColorSpace = new List<uint>();
            m_VFullScan_Image_Valid_Size_H = new List<uint>();
            m_VFullScan_Image_Valid_Size_W = new List<uint>();
            m_VThumbnail_Image_DigMag_H = new List<double>();
            m_VThumbnail_Image_DigMag_W = new List<double>();
            m_VFullScan_Image_DigMag_H = new List<double>();
            m_VFullScan_Image_DigMag_W = new List<double>();
            m_VAPF_FullScan_Image_Path = new List<string>();
            m_VAPF_Thumbnail_Image_Path = new List<string>();
            m_VAPF_OrgWorkColorSpac = new List<uint>();
            m_VPDF_Info = new List<PDF_Info>();
        }
    }

    /// <summary>
    /// Points at one page of one PDF file, with the output image size for it. The uint fields
    /// default to 0, and a 0 is still written as an element because XmlSerializer always writes
    /// value-type fields.
    /// </summary>
    public class PDF_Info
    {
        [System.Xml.Serialization.XmlElementAttribute("FilePath")]
        public string m_FFilePath = null;

        /// <summary>
        /// No rule here sets whether page numbers start at 0 or 1. A missing PageNo element on read
        /// leaves 0, which looks the same as an explicit 0.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("PageNo")]
        public uint m_FPageNo = 0;

        [System.Xml.Serialization.XmlElementAttribute("OutImageWidth")]
        public uint m_FOutImageWidth = 0;

        [System.Xml.Serialization.XmlElementAttribute("OutImageHeight")]
        public uint m_FOutImageHeight = 0;

        [System.Xml.Serialization.XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// Has no lists to create, so the constructor stays empty; it remains public for the
        /// serializer.
        /// </summary>
        public PDF_Info() { }
    }

    /// <summary>
    /// Media output settings: one switch value plus lists of launch, repeat and done counts,
    /// service names, media types and Label_Info entries.
    /// </summary>
    public class MediaOut_Info
    {
        /// <summary>
        /// A plain uint rather than a bool, so any unsigned value round-trips. Nothing here
        /// restricts it to 0 or 1.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("OutMediaSw")]
        public uint m_FOutMediaSw = 0;
        /// <summary>
        /// The element name is fixed by the attribute string, so renaming the field does not change
        /// the XML. Changing that string does, and breaks reading of files already written with the
        /// old name.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("OutMeidaLaunch")]
        public List<uint> m_VOutMeidaLaunch = null;
        [System.Xml.Serialization.XmlElementAttribute("OutMediaRept")]
        public List<uint> m_VOutMediaRept = null;
        /// <summary>
        /// The Rept and ReptDone lists sit side by side, but nothing here updates one when the
        /// other changes or compares them.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("OutMediaReptDone")]
        public List<uint> m_VOutMediaReptDone = null;
        [System.Xml.Serialization.XmlElementAttribute("OutMediaServiceName")]
        public List<string> m_VOutMediaServiceName = null;
        [System.Xml.Serialization.XmlElementAttribute("OutMediaType")]
        public List<string> m_VOutMediaType = null;
        [System.Xml.Serialization.XmlElementAttribute("Label_Info")]
        public List<Label_Info> m_VLabel_Info = null;

        [System.Xml.Serialization.XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// Creates all six lists. m_FOutMediaSw needs no setup because it is a value type that
        /// starts at 0.
        /// </summary>
        public MediaOut_Info()
        {
            m_VOutMeidaLaunch = new List<uint>();
            m_VOutMediaRept = new List<uint>();
            m_VOutMediaReptDone = new List<uint>();
            m_VOutMediaServiceName = new List<string>();
            m_VOutMediaType = new List<string>();
            m_VLabel_Info = new List<Label_Info>();
        }
    }
    
    /// <summary>
    /// Index output settings: a switch, launch, repeat and done lists, plus names, IDs, paper type
    /// numbers and Index_Date entries, each as its own list.
    /// </summary>
    public class Index_Info
    {
        [System.Xml.Serialization.XmlElementAttribute("OutIndexSw")]
        public uint m_FOutIndexSw = 0;
        [System.Xml.Serialization.XmlElementAttribute("IndexLaunch")]
        public List<uint> m_VIndexLaunch = null;
        [System.Xml.Serialization.XmlElementAttribute("IndexRept")]
        public List<uint> m_VIndexRept = null;
        [System.Xml.Serialization.XmlElementAttribute("IndexReptDone")]
        public List<uint> m_VIndexReptDone = null;
        [System.Xml.Serialization.XmlElementAttribute("Index_Name")]
        public List<string> m_VIndex_Name = null;
        [System.Xml.Serialization.XmlElementAttribute("Index_ID")]
        public List<uint> m_VIndex_ID = null;
        [System.Xml.Serialization.XmlElementAttribute("Paper_Type_No")]
        public List<uint> m_VPaper_Type_No = null;
        /// <summary>
        /// Each Index_Date item holds its own Year, Month and Date lists, so one Index_Info can
        /// carry several date groups.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Index_Date")]
        public List<Index_Date> m_VIndex_Date = null;

        [System.Xml.Serialization.XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// Creates every list so the serializer and callers can append without a null check.
        /// </summary>
        public Index_Info()
        {
            m_VIndexLaunch = new List<uint>();
            m_VIndexRept = new List<uint>();
            m_VIndexReptDone = new List<uint>();
            m_VIndex_Name = new List<string>();
            m_VIndex_ID = new List<uint>();
            m_VPaper_Type_No = new List<uint>();
            m_VIndex_Date = new List<Index_Date>();
        }
    }

    /// <summary>
    /// Label output settings. Label_Info items are nested in MediaOut_Info through m_VLabel_Info.
    /// </summary>
    public class Label_Info
    {
        [System.Xml.Serialization.XmlElementAttribute("OutLabelSw")]
        public uint m_FOutLabelSw = 0;
        [System.Xml.Serialization.XmlElementAttribute("OutLabelRept")]
        public List<uint> m_VOutLabelRept = null;
        [System.Xml.Serialization.XmlElementAttribute("OutLabelReptDone")]
        public List<uint> m_VOutLabelReptDone = null;
        [System.Xml.Serialization.XmlElementAttribute("Label_ID")]
        public List<uint> m_VLabel_ID = null;
        /// <summary>
        /// Uses the same element name, Paper_Type_No, as Index_Info. Element names only need to be
        /// unique within one class, so the two do not clash.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Paper_Type_No")]
        public List<uint> m_VPaper_Type_No = null;

        [System.Xml.Serialization.XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public Label_Info()
        {
            m_VOutLabelRept = new List<uint>();
            m_VOutLabelReptDone = new List<uint>();
            m_VLabel_ID = new List<uint>();
            m_VPaper_Type_No = new List<uint>();
        }
    }

    /// <summary>
    /// Settings for one print job: scalar paper size, magazine code, repeat counts, fitting,
    /// offsets, resolution and kind, plus lists for back-print text, created images, tiling and
    /// color values.
    /// </summary>
    public class Print_Info
    {
        /// <summary>
        /// Each Back_Print_Info item has its own switch, text lists and layout values.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Back_Print_Info")]
        public List<Back_Print_Info> m_VBack_Print_Info = null;
        /// <summary>
        /// Uses the same element name, Created_Image, as SaveImage_Info and as the nested list
        /// inside Created_Image, so an element named Created_Image can sit at several depths in one
        /// document.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Created_Image")]
        public List<Created_Image> m_VCreated_Image = null;
        [System.Xml.Serialization.XmlElementAttribute("Paper_Size_H")]
        public uint m_FPaper_Size_H = 0;
        [System.Xml.Serialization.XmlElementAttribute("Paper_Size_W")]
        public uint m_FPaper_Size_W = 0;
        [System.Xml.Serialization.XmlElementAttribute("Magazine_Code")]
        public uint m_FMagazine_Code = 0;
        /// <summary>
        /// Unlike the list-based repeat values in MediaOut_Info and Label_Info, this and
        /// m_FPrintReptDone are single values and are always written.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("PrintRept")]
        public uint m_FPrintRept = 0;
        [System.Xml.Serialization.XmlElementAttribute("PrintReptDone")]
        public uint m_FPrintReptDone = 0;
        [System.Xml.Serialization.XmlElementAttribute("Paper_Fitting")]
        public uint m_FPaper_Fitting = 0;
        /// <summary>
        /// The offsets are uint, so negative offsets cannot be stored; reading a negative text
        /// value fails deserialization.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Offset_Position_X")]
        public uint m_FOffset_Position_X = 0;
        [System.Xml.Serialization.XmlElementAttribute("Offset_Position_Y")]
        public uint m_FOffset_Position_Y = 0;
        [System.Xml.Serialization.XmlElementAttribute("Paper_Width")]
        public List<uint> m_VPaper_Width = null;
        [System.Xml.Serialization.XmlElementAttribute("Output_Resolution")]
        public uint m_FOutput_Resolution = 0;
        [System.Xml.Serialization.XmlElementAttribute("Print_Kind")]
        public uint m_FPrint_Kind = 0;
        [System.Xml.Serialization.XmlElementAttribute("IsEditQRCodePrint")]
        public List<uint> m_VIsEditQRCodePrint = null;
        [System.Xml.Serialization.XmlElementAttribute("TilingPrintNo")]
        public List<uint> m_VTilingPrintNo = null;
        [System.Xml.Serialization.XmlElementAttribute("TilingPrintNum")]
        public List<uint> m_VTilingPrintNum = null;
        [System.Xml.Serialization.XmlElementAttribute("WbHaba")]
        public List<uint> m_VWbHaba = null;
        /// <summary>
        /// A double list, written in invariant format like the DigMag lists in
        /// Original_Image_Source.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("SizeRate")]
        public List<double> m_VSizeRate = null;
        /// <summary>
        /// The R, G and B parts are three separate lists. Keeping them the same length is the
        /// caller's job; nothing here enforces it.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Space_Color_R")]
        public List<uint> m_VSpace_Color_R = null;
        [System.Xml.Serialization.XmlElementAttribute("Space_Color_G")]
        public List<uint> m_VSpace_Color_G = null;
        [System.Xml.Serialization.XmlElementAttribute("Space_Color_B")]
        public List<uint> m_VSpace_Color_B = null;
        [System.Xml.Serialization.XmlElementAttribute("PaperName")]
        public List<string> m_VPaperName = null;
        [System.Xml.Serialization.XmlElementAttribute("Virtual_Paper_Size_W")]
        public List<uint> m_VVirtual_Paper_Size_W = null;

        [System.Xml.Serialization.XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// Creates all thirteen lists, including m_VIsEditQRCodePrint, which is declared earlier in
        /// the class than its place in this sequence.
        /// </summary>
        public Print_Info()
        {
            m_VBack_Print_Info = new List<Back_Print_Info>();
            m_VCreated_Image = new List<Created_Image>();
            m_VPaper_Width = new List<uint>();
            m_VTilingPrintNo = new List<uint>();
            m_VTilingPrintNum = new List<uint>();
            m_VWbHaba = new List<uint>();
            m_VSizeRate = new List<double>();
            m_VSpace_Color_R = new List<uint>();
            m_VSpace_Color_G = new List<uint>();
            m_VSpace_Color_B = new List<uint>();
            m_VPaperName = new List<string>();
            m_VVirtual_Paper_Size_W = new List<uint>();
            m_VIsEditQRCodePrint = new List<uint>();
        }
    }
    
    /// <summary>
    /// Settings for saving created images. It has its own Created_Image list, a kind, a quality
    /// value and a target size, and two nested enums whose values match what the uint fields hold.
    /// </summary>
    public class SaveImage_Info
    {
        /// <summary>SaveImage_Kind: 0 print output, 1 CD output.</summary>
        public enum eSaveImage_Kind : uint
        {
            /// <summary>
            /// The kind field is a plain uint, so a caller casts: (uint)eSaveImage_Kind.CDMEDIA_OUT
            /// gives 1 for m_FSaveImage_Kind. The XML then holds the number 1, not the member name.
            /// </summary>
            NORMAL_PRINT = 0,
            CDMEDIA_OUT = 1,
        }

        /// <summary>IsSavePassFrame flag.</summary>
        public enum eIsSavePassFrame : uint
        {
            /// <summary>
            /// Values go into m_VIsSavePassFrame as uint, for example
            /// (uint)eIsSavePassFrame.SAVE_PASS_FRAME, which is 1.
            /// </summary>
            NOT_USE = 0,
            SAVE_PASS_FRAME = 1,
        }

        [System.Xml.Serialization.XmlElementAttribute("Created_Image")]
        public List<Created_Image> m_VCreated_Image = null;
        /// <summary>
        /// Holds the numeric value of an eSaveImage_Kind member. An unknown number such as 5 still
        /// round-trips, because the field is not typed as the enum.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("SaveImage_Kind")]
        public uint m_FSaveImage_Kind = 0;
        [System.Xml.Serialization.XmlElementAttribute("Quality")]
        public uint m_FQuality = 0;
        [System.Xml.Serialization.XmlElementAttribute("OutTargetSize_H")]
        public uint m_FOutTargetSize_H = 0;
        [System.Xml.Serialization.XmlElementAttribute("OutTargetSize_W")]
        public uint m_FOutTargetSize_W = 0;
        /// <summary>
        /// A list, unlike the scalar kind, so the element may be absent. An empty list means no
        /// IsSavePassFrame element is written.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("IsSavePassFrame")]
        public List<uint> m_VIsSavePassFrame = null;

        [System.Xml.Serialization.XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// Creates both lists.
        /// </summary>
        public SaveImage_Info()
        {
            m_VCreated_Image = new List<Created_Image>();
            m_VIsSavePassFrame = new List<uint>();
        }
    }

    /// <summary>
    /// In and out flags for EZLab, plus an image format string, an image quality value and a list
    /// of XML file paths.
    /// </summary>
    public class EZLab_InOut_Info
    {
        /// <summary>
        /// Held as uint, not bool, so the XML carries a number such as 0 or 1 rather than true or
        /// false.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("IsEZLabIn")]
        public uint m_FIsEZLabIn = 0;
        [System.Xml.Serialization.XmlElementAttribute("IsEZLabOut")]
        public uint m_FIsEZLabOut = 0;
        /// <summary>
        /// Left null by default, so the ImageFormat element is not written until a caller sets it.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("ImageFormat")]
        public string m_FImageFormat = null;
        [System.Xml.Serialization.XmlElementAttribute("ImageQuality")]
        public uint m_FImageQuality = 0;
        [System.Xml.Serialization.XmlElementAttribute("EZLabInXMLFilePath")]
        public List<string> m_VEZLabInXMLFilePath = null;

        [System.Xml.Serialization.XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public EZLab_InOut_Info()
        {
            m_VEZLabInXMLFilePath = new List<string>();
        }
    }
    
    /// <summary>
    /// A date and time as six separate uint parts plus APS_Mag_Date_Info entries. No calendar check
    /// is made: a Month of 13 or a Day of 0 is stored and written as given.
    /// </summary>
    public class Frame_Date_Info
    {
        [System.Xml.Serialization.XmlElementAttribute("Year")]
        public uint m_FYear = 0;
        [System.Xml.Serialization.XmlElementAttribute("Month")]
        public uint m_FMonth = 0;
        [System.Xml.Serialization.XmlElementAttribute("Day")]
        public uint m_FDay = 0;
        [System.Xml.Serialization.XmlElementAttribute("Hour")]
        public uint m_FHour = 0;
        [System.Xml.Serialization.XmlElementAttribute("Minute")]
        public uint m_FMinute = 0;
        [System.Xml.Serialization.XmlElementAttribute("Second")]
        public uint m_FSecond = 0;
        /// <summary>
        /// Each APS_Mag_Date_Info item carries two format codes.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("APS_Mag_Date_Info")]
        public List<APS_Mag_Date_Info> m_VAPS_Mag_Date_Info = null;

        [System.Xml.Serialization.XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public Frame_Date_Info()
        {
            m_VAPS_Mag_Date_Info = new List<APS_Mag_Date_Info>();
        }
    }

    /// <summary>
    /// An index frame switch and a list of file names. Its shape matches Label_Frame_Info, with
    /// different element names.
    /// </summary>
    public class Index_Frame_Info
    {
        [System.Xml.Serialization.XmlElementAttribute("IndexFrameSw")]
        public uint m_FIndexFrameSw = 0;
        [System.Xml.Serialization.XmlElementAttribute("IndexFileName")]
        public List<string> m_VIndexFileName = null;

        [System.Xml.Serialization.XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public Index_Frame_Info()
        {
            m_VIndexFileName = new List<string>();
        }
    }

    /// <summary>
    /// A label frame switch and a list of file names, the label counterpart of Index_Frame_Info.
    /// </summary>
    public class Label_Frame_Info
    {
        [System.Xml.Serialization.XmlElementAttribute("LabelFrameSw")]
        public uint m_FLabelFrameSw = 0;
        [System.Xml.Serialization.XmlElementAttribute("LabelFileName")]
        public List<string> m_VLabelFileName = null;

        [System.Xml.Serialization.XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public Label_Frame_Info()
        {
            m_VLabelFileName = new List<string>();
        }
    }

    /// <summary>
    /// Refers back to an order, a piece and a frame by ID and number. The order ID is a string that
    /// starts null, and the two numbers are uint values that start at 0.
    /// </summary>
    public class EZLabIn_Frame_Info
    {
        /// <summary>
        /// When null, the Original_Order_ID element is left out entirely, while the two uint fields
        /// below are always written.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Original_Order_ID")]
        public string m_FOriginal_Order_ID = null;
        [System.Xml.Serialization.XmlElementAttribute("Original_Piece_ID")]
        public uint m_FOriginal_Piece_ID = 0;
        [System.Xml.Serialization.XmlElementAttribute("Original_Frame_No")]
        public uint m_FOriginal_Frame_No = 0;

        [System.Xml.Serialization.XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public EZLabIn_Frame_Info() { }
    }

    /// <summary>
    /// Year, Month and Date as three separate lists rather than one date value. Matching items are
    /// expected to share an index, but nothing here keeps the three lists the same length.
    /// </summary>
    public class Index_Date
    {
        [System.Xml.Serialization.XmlElementAttribute("Year")]
        public List<uint> m_VYear = null;
        [System.Xml.Serialization.XmlElementAttribute("Month")]
        public List<uint> m_VMonth = null;
        [System.Xml.Serialization.XmlElementAttribute("Date")]
        public List<uint> m_VDate = null;

        [System.Xml.Serialization.XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// Creates the three lists.
        /// </summary>
        public Index_Date()
        {
            m_VYear = new List<uint>();
            m_VMonth = new List<uint>();
            m_VDate = new List<uint>();
        }
    }

    /// <summary>
    /// APS film data as one uint field plus lists of paths, titles and index values.
    /// </summary>
    public class APSFilm_Mag_Info
    {
        [System.Xml.Serialization.XmlElementAttribute("APS_Mag_Information")]
        public uint m_FAPS_Mag_Information = 0;
        [System.Xml.Serialization.XmlElementAttribute("Mag_File_Path")]
        public List<string> m_VMag_File_Path = null;
        [System.Xml.Serialization.XmlElementAttribute("InputFilmTitle")]
        public List<string> m_VInputFilmTitle = null;
        [System.Xml.Serialization.XmlElementAttribute("InputFilmTitleSiSo")]
        public List<string> m_VInputFilmTitleSiSo = null;
        [System.Xml.Serialization.XmlElementAttribute("SelectFilmTitle")]
        public List<string> m_VSelectFilmTitle = null;
        [System.Xml.Serialization.XmlElementAttribute("SelectFilmTitleSiSo")]
        public List<string> m_VSelectFilmTitleSiSo = null;
        /// <summary>
        /// The only list of signed ints in this class, so negative values round-trip here, unlike
        /// the uint fields elsewhere.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("FilmScnDatIX")]
        public List<int> m_VFilmScnDatIX = null;

        [System.Xml.Serialization.XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// Creates all six lists.
        /// </summary>
        public APSFilm_Mag_Info()
        {
            m_VMag_File_Path = new List<string>();
            m_VInputFilmTitle = new List<string>();
            m_VInputFilmTitleSiSo = new List<string>();
            m_VSelectFilmTitle = new List<string>();
            m_VSelectFilmTitleSiSo = new List<string>();
            m_VFilmScnDatIX = new List<int>();
        }
    }

    /// <summary>
    /// Per-frame values stored as signed ints that all default to 0. There are no lists, so every
    /// field is always written, even when it is still 0.
    /// </summary>
    public class APSFilm_Frame_Mag_Info
    {
        /// <summary>
        /// A signed counterpart of the m_VFilmScnDatIX entries in APSFilm_Mag_Info. Nothing here
        /// links the two values.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("ScnDatIX")]
        public int m_FScnDatIX = 0;
        [System.Xml.Serialization.XmlElementAttribute("FrmErr2")]
        public int m_FFrmErr2 = 0;
        [System.Xml.Serialization.XmlElementAttribute("FrmErr3")]
        public int m_FFrmErr3 = 0;
        [System.Xml.Serialization.XmlElementAttribute("CamFrmDB1")]
        public int m_FCamFrmDB1 = 0;
        [System.Xml.Serialization.XmlElementAttribute("Chol")]
        public int m_FChol = 0;
        [System.Xml.Serialization.XmlElementAttribute("FlsFir")]
        public int m_FFlsFir = 0;
        [System.Xml.Serialization.XmlElementAttribute("SneBri")]
        public int m_FSneBri = 0;
        [System.Xml.Serialization.XmlElementAttribute("ArtIll")]
        public int m_FArtIll = 0;
        [System.Xml.Serialization.XmlElementAttribute("FlsRet")]
        public int m_FFlsRet = 0;
        [System.Xml.Serialization.XmlElementAttribute("CamOri")]
        public int m_FCamOri = 0;
        [System.Xml.Serialization.XmlElementAttribute("ReaLit")]
        public int m_FReaLit = 0;
        [System.Xml.Serialization.XmlElementAttribute("SriSne")]
        public int m_FSriSne = 0;
        [System.Xml.Serialization.XmlElementAttribute("IllDayL")]
        public int m_FIllDayL = 0;
        [System.Xml.Serialization.XmlElementAttribute("SubDist")]
        public int m_FSubDist = 0;
        [System.Xml.Serialization.XmlElementAttribute("SubLoca")]
        public int m_FSubLoca = 0;

        [System.Xml.Serialization.XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// Empty because every field is a value type with an initializer.
        /// </summary>
        public APSFilm_Frame_Mag_Info() { }
    }

    /// <summary>
    /// Two uint format codes with no enum attached, so their meaning is carried only by the number
    /// stored.
    /// </summary>
    public class APS_Mag_Date_Info
    {
        [System.Xml.Serialization.XmlElementAttribute("Date_Format")]
        public uint m_FDate_Format = 0;
        [System.Xml.Serialization.XmlElementAttribute("AM_PM_Format")]
        public uint m_FAM_PM_Format = 0;

        [System.Xml.Serialization.XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public APS_Mag_Date_Info() { }
    }

    /// <summary>
    /// One back-print entry: a switch, text length and text lists, and char size, line and priority
    /// values.
    /// </summary>
    public class Back_Print_Info
    {
        [System.Xml.Serialization.XmlElementAttribute("Back_Print_SW")]
        public uint m_FBack_Print_SW = 0;
        /// <summary>
        /// Length and String are separate lists. Nothing here checks that a stored length matches
        /// its string.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Length")]
        public List<uint> m_VLength = null;
        /// <summary>
        /// The element name is "String", which is only an element name and does not affect the
        /// field's C# type.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("String")]
        public List<string> m_VString = null;
        [System.Xml.Serialization.XmlElementAttribute("Print_Char_Size")]
        public uint m_FPrint_Char_Size = 0;
        [System.Xml.Serialization.XmlElementAttribute("Next_Line")]
        public uint m_FNext_Line = 0;
        [System.Xml.Serialization.XmlElementAttribute("Priority")]
        public uint m_FPriority = 0;

        [System.Xml.Serialization.XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// Creates the two lists.
        /// </summary>
        public Back_Print_Info()
        {
            m_VLength = new List<uint>();
            m_VString = new List<string>();
        }
    }

    /// <summary>
    /// One created output image: a target size, an image path, thumbnail paths, bit depth,
    /// composite position lists and template and frame info. It also holds a list of child
    /// Created_Image objects, so images can nest to any depth.
    /// </summary>
    public class Created_Image
    {
        [System.Xml.Serialization.XmlElementAttribute("Target_Size_H")]
        public uint m_FTarget_Size_H = 0;
        [System.Xml.Serialization.XmlElementAttribute("Target_Size_W")]
        public uint m_FTarget_Size_W = 0;
        /// <summary>
        /// Null by default, so it is omitted when writing until a caller sets it.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Created_Image_Path")]
        public string m_FCreated_Image_Path = null;
        [System.Xml.Serialization.XmlElementAttribute("Created_Thumbnail_Path")]
        public List<string> m_VCreated_Thumbnail_Path = null;
        [System.Xml.Serialization.XmlElementAttribute("Created_Image_Bpc")]
        public List<uint> m_VCreated_Image_Bpc = null;
        [System.Xml.Serialization.XmlElementAttribute("Use_Composite")]
        public uint m_FUse_Composite = 0;
        /// <summary>
        /// Composite positions are signed ints, so negative offsets can be stored here, unlike the
        /// uint offsets in Print_Info.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Composite_Pos_X")]
        public List<int> m_VComposite_Pos_X = null;
        [System.Xml.Serialization.XmlElementAttribute("Composite_Pos_Y")]
        public List<int> m_VComposite_Pos_Y = null;
        [System.Xml.Serialization.XmlElementAttribute("Templete_Info")]
        public List<Templete_Info> m_VTemplete_Info = null;
        [System.Xml.Serialization.XmlElementAttribute("Frame_Info")]
        public List<Frame_Info> m_VFrame_Info = null;
        /// <summary>
        /// A list of the same type as this class. XmlSerializer supports this self-reference
        /// because the list starts empty; each child adds only its own empty lists.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Created_Image")]
        public List<Created_Image> m_VCreated_Image = null;

        [System.Xml.Serialization.XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// Creates all seven lists, including the child image list. Because each new child's list
        /// starts empty, building one object does not recurse without end.
        /// </summary>
        public Created_Image()
        {
            m_VCreated_Thumbnail_Path = new List<string>();
            m_VCreated_Image_Bpc = new List<uint>();
            m_VComposite_Pos_X = new List<int>();
            m_VComposite_Pos_Y = new List<int>();
            m_VTemplete_Info = new List<Templete_Info>();
            m_VFrame_Info = new List<Frame_Info>();
            m_VCreated_Image = new List<Created_Image>();
        }
    }

    /// <summary>
    /// Holds one optional file path and the shared xml:space attribute.
    /// </summary>
    public class DPOF_Info
    {
        [System.Xml.Serialization.XmlElementAttribute("File_Path")]
        public string m_FFile_Path = null;

        [System.Xml.Serialization.XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public DPOF_Info() { }
    }

    /// <summary>
    /// DPOF-related values for one frame. Every field is a string or uint list, and trim details
    /// sit in nested DPOF_Trim_Info items.
    /// </summary>
    public class Frame_DPOF_Info
    {
        /// <summary>
        /// A list, so "valid" can appear zero, one or several times. Readers must decide what an
        /// empty list means; nothing here sets a default.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("DPOF_Valid")]
        public List<uint> m_VDPOF_Valid = null;
        [System.Xml.Serialization.XmlElementAttribute("DscDate")]
        public List<string> m_VDscDate = null;
        [System.Xml.Serialization.XmlElementAttribute("DscFID")]
        public List<string> m_VDscFID = null;
        [System.Xml.Serialization.XmlElementAttribute("DscComment")]
        public List<string> m_VDscComment = null;
        [System.Xml.Serialization.XmlElementAttribute("CVP1")]
        public List<string> m_VCVP1 = null;
        [System.Xml.Serialization.XmlElementAttribute("CVP2")]
        public List<string> m_VCVP2 = null;
        /// <summary>
        /// The blank line below only spaces the declarations; the XML element order is unaffected
        /// by it.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("DPOF_Trim_Info")]
        public List<DPOF_Trim_Info> m_VDPOF_Trim_Info = null;
       
        [System.Xml.Serialization.XmlElementAttribute("Template_Name")]
        public List<string> m_VTemplate_Name = null;
        [System.Xml.Serialization.XmlElementAttribute("ImgDtm")]
        public List<string> m_VImgDtm = null;
        [System.Xml.Serialization.XmlElementAttribute("ImgCph")]
        public List<string> m_VImgCph = null;
        [System.Xml.Serialization.XmlElementAttribute("GenGuid")]
        public List<string> m_VGenGuid = null;

        [System.Xml.Serialization.XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// Creates all eleven lists, so a new instance writes no child elements until values are
        /// added.
        /// </summary>
        public Frame_DPOF_Info()
        {
            m_VDPOF_Valid = new List<uint>();
            m_VDscDate = new List<string>();
            m_VDscFID = new List<string>();
            m_VDscComment = new List<string>();
            m_VCVP1 = new List<string>();
            m_VCVP2 = new List<string>();
            m_VDPOF_Trim_Info = new List<DPOF_Trim_Info>();
            m_VTemplate_Name = new List<string>();
            m_VImgDtm = new List<string>();
            m_VImgCph = new List<string>();
            m_VGenGuid = new List<string>();
        }
    }
}
