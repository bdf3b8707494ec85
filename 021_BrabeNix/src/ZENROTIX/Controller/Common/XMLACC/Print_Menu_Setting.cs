/*
 * Declares four settings types mapped for XmlSerializer: print menu words and film options,
 * pricing-sheet output, sorting and binding options, and groups of printer file paths. Each type
 * is plain data with public fields. List fields become repeated elements with the same name, and
 * scalar fields become single elements. Numeric fields are uint, so reading XML text that is
 * negative or not a number makes deserialization fail.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
	public class Print_Menu_Setting
	{
		[XmlElement("FreeWord1")]
		public List<string> m_VFreeWord1;
		[XmlElement("FreeWord2")]
		public List<string> m_VFreeWord2;
		[XmlElement("FreeWord3")]
		public List<string> m_VFreeWord3;

		[XmlElement("PrintIconId")]
		public uint m_FPrintIconId;
		[XmlElement("PrintIconSize")]
		public uint m_FPrintIconSize;

		[XmlElement("FilmType")]
		public uint m_FFilmType;
		[XmlElement("FilmCarrier")]
		public uint m_FFilmCarrier;
		[XmlElement("Attachment")]
		public uint m_FAttachment;
		[XmlElement("FilmSize")]
		public uint m_FFilmSize;
		[XmlElement("PrintMethod")]
		public uint m_FPrintMethod;

		[XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";

		/// <summary>
		/// The three free-word lists are created here, so an object read from XML with no FreeWord
		/// elements still has empty lists rather than null.
		/// </summary>
		public Print_Menu_Setting()
		{
			m_VFreeWord1 = new List<string>();
			m_VFreeWord2 = new List<string>();
			m_VFreeWord3 = new List<string>();
		}
	}

	/// <summary>
	/// PricingSheetPrintSetting has no constructor and no lists; any element missing from the XML
	/// leaves its field at zero.
	/// </summary>
	public class PricingSheetPrintSetting
	{
		[XmlElement("OutPricingSheetSw")]
		public uint m_FOutPricingSheetSw;

		[XmlElement("Paper_Type_No")]
		public uint m_FPaper_Type_No;

		[XmlElement("PricingSheet")]
		public uint m_FPricingSheet;

		[XmlElement("PriceSystem")]
		public uint m_FPriceSystem;

		[XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";
	}

	public class Option_Setting
	{
		[XmlElement("Sorting")]
		public uint m_FSorting;

		[XmlElement("Duplex_Printing")]
		public uint m_FDuplex_Printing;

		/// <summary>
		/// Binding_Standard holds several uint values, each in its own Binding_Standard element,
		/// while direction and width are single values.
		/// </summary>
		[XmlElement("Binding_Standard")]
		public List<uint> m_VBinding_Standard;
		[XmlElement("Binding_Direction")]
		public uint m_FBinding_Direction;
		[XmlElement("Binding_Width")]
		public uint m_FBinding_Width;

		[XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";

		public Option_Setting()
		{
			m_VBinding_Standard = new List<uint>();
		}
	}

	/// <summary>
	/// The ten path lists are independent, and nothing ties their lengths together, so one list may
	/// hold more entries than another.
	/// </summary>
	public class PrinterEx_Setting
	{
		[XmlElement("PrinterEx_Path")]
		public List<string> m_VPrinterEx_Path;
		[XmlElement("PrinterEx_Order_Path")]
		public List<string> m_VPrinterEx_Order_Path;
		[XmlElement("PrinterEx_Frame_SizeC_Path")]
		public List<string> m_VPrinterEx_Frame_SizeC_Path;
		[XmlElement("PrinterEx_Frame_SizeP_Path")]
		public List<string> m_VPrinterEx_Frame_SizeP_Path;
		[XmlElement("PrinterEx_Frame_SizeH_Path")]
		public List<string> m_VPrinterEx_Frame_SizeH_Path;
		[XmlElement("PrinterEx_Frame_Idx135_Path")]
		public List<string> m_VPrinterEx_Frame_Idx135_Path;
		[XmlElement("PrinterEx_Frame_Idx240_Path")]
		public List<string> m_VPrinterEx_Frame_Idx240_Path;
		[XmlElement("PrinterEx_Frame_IdxMedia_Path")]
		public List<string> m_VPrinterEx_Frame_IdxMedia_Path;
		[XmlElement("PrinterEx_Frame_Label_Path")]
		public List<string> m_VPrinterEx_Frame_Label_Path;
		[XmlElement("PrinterEx_Frame_Price_Path")]
		public List<string> m_VPrinterEx_Frame_Price_Path;

		[XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";

		/// <summary>
		/// All ten lists are created here, so each starts empty instead of null.
		/// </summary>
		public PrinterEx_Setting()
		{
			m_VPrinterEx_Path = new List<string>();
			m_VPrinterEx_Order_Path = new List<string>();
			m_VPrinterEx_Frame_SizeC_Path = new List<string>();
			m_VPrinterEx_Frame_SizeP_Path = new List<string>();
			m_VPrinterEx_Frame_SizeH_Path = new List<string>();
			m_VPrinterEx_Frame_Idx135_Path = new List<string>();
			m_VPrinterEx_Frame_Idx240_Path = new List<string>();
			m_VPrinterEx_Frame_IdxMedia_Path = new List<string>();
			m_VPrinterEx_Frame_Label_Path = new List<string>();
			m_VPrinterEx_Frame_Price_Path = new List<string>();
		}
	}
}
