/*
 * Describes print output settings for XmlSerializer. Print_Setting mixes uint switches, optional
 * values held as lists, and three nested size blocks: Print_C_Size, Print_P_Size and Print_H_Size.
 * The three size classes declare the same fields with the same element names, so their XML differs
 * only by the parent element name. A field added to one has to be added to each if the three are
 * to stay alike.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    public class Print_Setting
    {
		/// <summary>
		/// Creates the three size blocks and all ten lists, so reading XML that omits any of them
		/// leaves a default block or an empty list rather than null.
		/// </summary>
		public Print_Setting()
		{
			m_FPrint_C_Size = new Print_C_Size();
			m_FPrint_P_Size = new Print_P_Size();
			m_FPrint_H_Size = new Print_H_Size();
			m_VFPOrientationSw = new List<uint>();
			m_VFrameSettingFilePath = new List<string>();
			m_VPrintingMethod = new List<uint>();
			m_VWbColorSettingSw = new List<uint>();
			m_VSingleconveySw = new List<uint>();
			m_VEach_Koma_PrintCount = new List<uint>();
			m_VCvpNumberOfLines = new List<uint>();
			m_VCvpUnifiedFontSize = new List<uint>();
			m_VCvpFontSize1stLine = new List<uint>();
			m_VCvpFontSize2ndLine = new List<uint>();
		}

        /// <summary>
        /// Every plain uint field is written even when 0 and reads back as 0 when its element is
        /// missing, so a 0 cannot be told apart from an absent element.
        /// </summary>
        [XmlElement("OutPrintSw")]
        public uint m_FOutPrintSw;

        [XmlElement("OutPrintCount")]
        public uint m_FOutPrintCount;

        [XmlElement("Print_C_Size")]
        public Print_C_Size m_FPrint_C_Size;

        [XmlElement("Print_P_Size")]
        public Print_P_Size m_FPrint_P_Size;

        [XmlElement("Print_H_Size")]
        public Print_H_Size m_FPrint_H_Size;

		[XmlElement("CvpSw")]
		public uint m_FCvpSw;

		/// <summary>
		/// The Cvp list fields hold zero or more values. An empty list writes no element, and XML
		/// with two CvpNumberOfLines elements yields a two-entry list, which a single uint field
		/// could not hold.
		/// </summary>
		[XmlElement("CvpNumberOfLines")]
		public List<uint> m_VCvpNumberOfLines;

		[XmlElement("CvpUnifiedFontSize")]
		public List<uint> m_VCvpUnifiedFontSize;

		[XmlElement("CvpFontSize1stLine")]
		public List<uint> m_VCvpFontSize1stLine;

		[XmlElement("CvpFontSize2ndLine")]
		public List<uint> m_VCvpFontSize2ndLine;

		[XmlElement("CvpNo")]
		public uint m_FCvpNo;

		[XmlElement("Each_Koma_Sort")]
        public uint m_FEach_Koma_Sort;

        [XmlElement("FPOrientationSw")]
        public List<uint> m_VFPOrientationSw;

		[XmlElement("FPSw")]
		public uint m_FFPSw;

		[XmlElement("PaperFitting")]
        public uint m_FPaperFitting;

        [XmlElement("OcPriorityType")]
        public uint m_FOcPriorityType;

		[XmlElement("AddPrint")]
		public uint m_FAddPrint;

		[XmlElement("OutPrintFrame")]
		public uint m_FOutPrintFrame;

		/// <summary>
		/// Each FrameSettingFilePath element adds one string; an empty element adds an empty string
		/// rather than being skipped.
		/// </summary>
		[XmlElement("FrameSettingFilePath")]
		public List<string> m_VFrameSettingFilePath;

		[XmlElement("Package")]
		public uint m_FPackage;

		[XmlElement("PrintingMethod")]
		public List<uint> m_VPrintingMethod;

		[XmlElement("WbColorSettingSw")]
		public List<uint> m_VWbColorSettingSw;

		[XmlElement("SingleconveySw")]
		public List<uint> m_VSingleconveySw;

		[XmlElement("Each_Koma_PrintCount")]
		public List<uint> m_VEach_Koma_PrintCount;

		[XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
		 public string Space = "preserve";

	}

    public class Print_C_Size
    {

		public Print_C_Size()
		{
			m_VPrint_Name = new List<string>();
			m_VWbColor = new List<uint>();
		}
        [XmlElement("Print_Name")]
        public List<string> m_VPrint_Name;

        [XmlElement("Paper_Type_No")]
        public uint m_FPaper_Type_No;

        [XmlElement("VirHaba")]
        public uint m_FVirHaba;

        [XmlElement("Feed")]
        public uint m_FFeed;

        [XmlElement("WbHaba")]
        public uint m_FWbHaba;

        [XmlElement("SizeRate")]
        public uint m_FSizeRate;

        /// <summary>
        /// The only signed field in the size blocks, so it accepts negative values such as -3,
        /// which the uint fields reject when reading.
        /// </summary>
        [XmlElement("RokouichHosei")]
        public int m_FRokouichHosei;

        [XmlElement("WbColor")]
        public List<uint> m_VWbColor;

		[XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
		 public string Space = "preserve";
	}

    /// <summary>
    /// Same shape as Print_C_Size, but XmlSerializer maps each class on its own, so the two are not
    /// interchangeable in code even though their XML matches.
    /// </summary>
    public class Print_P_Size
    {
		public Print_P_Size()
		{
			m_VPrint_Name = new List<string>();
			m_VWbColor = new List<uint>();
		}
        [XmlElement("Print_Name")]
        public List<string> m_VPrint_Name;

        [XmlElement("Paper_Type_No")]
        public uint m_FPaper_Type_No;

        [XmlElement("VirHaba")]
        public uint m_FVirHaba;

        [XmlElement("Feed")]
        public uint m_FFeed;

        [XmlElement("WbHaba")]
        public uint m_FWbHaba;

        [XmlElement("SizeRate")]
        public uint m_FSizeRate;

        [XmlElement("RokouichHosei")]
        public int m_FRokouichHosei;

        [XmlElement("WbColor")]
        public List<uint> m_VWbColor;

		[XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
		 public string Space = "preserve";
	}

    /// <summary>
    /// A third copy of the size block layout, read and written as the Print_H_Size element of
    /// Print_Setting.
    /// </summary>
    public class Print_H_Size
    {
		public Print_H_Size()
		{
			m_VPrint_Name = new List<string>();
			m_VWbColor = new List<uint>();
		}
        [XmlElement("Print_Name")]
        public List<string> m_VPrint_Name;

        [XmlElement("Paper_Type_No")]
        public uint m_FPaper_Type_No;

        [XmlElement("VirHaba")]
        public uint m_FVirHaba;

        [XmlElement("Feed")]
        public uint m_FFeed;

        [XmlElement("WbHaba")]
        public uint m_FWbHaba;

        [XmlElement("SizeRate")]
        public uint m_FSizeRate;

        [XmlElement("RokouichHosei")]
        public int m_FRokouichHosei;

        [XmlElement("WbColor")]
        public List<uint> m_VWbColor;

		[XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
		 public string Space = "preserve";
	}
}
