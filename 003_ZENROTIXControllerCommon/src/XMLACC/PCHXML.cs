/*
 * Defines the print-channel settings file for XmlSerializer. The PCHXML root carries a version
 * number and one PrintCH_Settings element per channel. Each PrintCH_Settings gathers the paper,
 * input media, print, image quality and other setting objects of this namespace. Lists are
 * flattened into repeated sibling elements, so a file with three PrintCH_Settings elements reads
 * back as a three-entry list.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    public class PCHXML
    {
		public PCHXML()
		{
			m_VPrintCH_Settings = new List<PrintCH_Settings>();
		}

        /// <summary>
        /// A value field, so it is always written and reads as 0 when the element is missing.
        /// </summary>
        [XmlElement("TalmevexXMLVersion")]
        public uint m_FTalmevexXMLVersion;

        [XmlElement("PrintCH_Settings")]
        public List<PrintCH_Settings> m_VPrintCH_Settings;

		[XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
		 public string Space = "preserve";

	}


	public class PrintCH_Settings
	{
		/// <summary>
		/// OutMediaSw of Output_Media_Setting.
		/// </summary>
		public enum E_OUTMEDIA_SW : uint
		{
			/// <summary>
			/// No field in this class has this enum type, so comparing it with a uint field needs a
			/// cast, as in (uint)E_OUTMEDIA_SW.OUTMEDIA_ON, which is 1.
			/// </summary>
			OUTMEDIA_ON = 1,
		}

		/// <summary>
		/// Builds every nested setting object and list, so a new or deserialized channel has these
		/// members non-null unless code later sets them to null. Paper_Setting, Input_Media_Type,
		/// Print_Setting and Image_Quality_Setting in turn build their own lists.
		/// </summary>
		public PrintCH_Settings()
		{
			m_VCHColor = new List<uint>();
			m_VMeishou = new List<string>();
			m_VIsPrintDisable = new List<uint>();
			m_VIsReadPDF = new List<uint>();
			m_FPaper_Setting = new Paper_Setting();
			m_FInput_Media_Type = new Input_Media_Type();
			m_FPrint_Setting = new Print_Setting();
			m_FImage_Quality_Setting = new Image_Quality_Setting();
			m_FIndex_Print_Setting = new Index_Print_Setting();
			m_FOutput_Media_Setting=new Output_Media_Setting();
			m_VScaning_Setting =new List<Scaning_Setting>();
			m_FTypical_Info = new Typical_Info();
			m_VPrint_Menu_Setting = new List<Print_Menu_Setting>();
			m_VPricingSheetPrintSetting = new List<PricingSheetPrintSetting>();
			m_VOption_Setting = new List<Option_Setting>();
			m_VPrinterEx_Setting = new List<PrinterEx_Setting>();
		}

        [XmlElement("PrintChNo")]
        public uint m_FPrintChNo;

        [XmlElement("CHColor")]
        public List<uint> m_VCHColor;

        [XmlElement("Meishou")]
        public List<string> m_VMeishou;

        [XmlElement("Printtype")]
        public uint m_FPrinttype;

        [XmlElement("IsPrintDisable")]
        public List<uint> m_VIsPrintDisable;

	    [XmlElement("IsReadPDF")]
		public List<uint> m_VIsReadPDF;

		[XmlElement("Paper_Setting")]
        public Paper_Setting m_FPaper_Setting;

        [XmlElement("Input_Media_Type")]
        public Input_Media_Type m_FInput_Media_Type;

        [XmlElement("Print_Setting")]
        public Print_Setting m_FPrint_Setting;

        [XmlElement("Image_Quality_Setting")]
        public Image_Quality_Setting m_FImage_Quality_Setting;

        [XmlElement("Index_Print_Setting")]
        public Index_Print_Setting m_FIndex_Print_Setting;

        [XmlElement("Output_Media_Setting")]
        public Output_Media_Setting m_FOutput_Media_Setting;

        [XmlElement("Scaning_Setting")]
        public List<Scaning_Setting> m_VScaning_Setting;

        [XmlElement("Typical_Info")]
        public Typical_Info m_FTypical_Info;

        [XmlElement("Print_Menu_Setting")]
        public List<Print_Menu_Setting> m_VPrint_Menu_Setting;

        [XmlElement("PricingSheetPrintSetting")]
        public List<PricingSheetPrintSetting> m_VPricingSheetPrintSetting;

        [XmlElement("Option_Setting")]
        public List<Option_Setting> m_VOption_Setting;

        [XmlElement("EditModeNo")]
        public uint m_FEditModeNo;

        [XmlElement("ImageProcessType")]
        public uint m_FImageProcessType;

        [XmlElement("PrinterEx_Setting")]
        public List<PrinterEx_Setting> m_VPrinterEx_Setting;

		/// <summary>
		/// Written as xml:space on each PrintCH_Settings element; a different value in the input
		/// XML replaces this default.
		/// </summary>
		[XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
		 public string Space = "preserve";

	}


}
