/*
 * Defines the XmlSerializer tree for per-frame scan data. NTKXML holds one Frame_Info_SM and a
 * ScanKoma list; Frame_Info_SM holds one Original_Image_Source_SM, whose members are all lists.
 * Every constructor fills its child objects and lists, so reading XML that omits an element leaves
 * an empty list or a default object. Paired values such as the _H and _W sizes are separate lists,
 * and nothing in the code keeps their lengths equal.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    public class NTKXML
    {
		/// <summary>
		/// Without these assignments, a deserialized NTKXML that lacks Frame_Info_SM or ScanKoma
		/// would hold null there.
		/// </summary>
		public NTKXML()
		{
			m_FFrame_Info_SM = new Frame_Info_SM();
			m_VScanKoma = new List<uint>();
		}

		[XmlElement("Frame_Info_SM")]
		public Frame_Info_SM m_FFrame_Info_SM;

		/// <summary>
		/// Each ScanKoma element adds one uint; an empty list writes no ScanKoma element at all.
		/// </summary>
		[XmlElement("ScanKoma")]
		public List<uint> m_VScanKoma;

		[XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
		 public string Space = "preserve";

    }

	public class Frame_Info_SM
	{
		public Frame_Info_SM()
		{
			m_FOriginal_Image_Source_SM = new Original_Image_Source_SM();
			m_VFrame_No_Str = new List<string>();
			m_VAutoCorCalcArea = new List<uint>();
		}

		[XmlElement("Original_Image_Source_SM")]
		public Original_Image_Source_SM m_FOriginal_Image_Source_SM;

		/// <summary>
		/// Frame_No, FullScanImage, ThumbnailImage and the two ScannerCharge fields are value
		/// fields. They are always written and are 0 when absent from the XML.
		/// </summary>
		[XmlElement("Frame_No")]
		public UInt32 m_FFrame_No;

		[XmlElement("FullScanImage")]
		public UInt32 m_FFullScanImage;

		[XmlElement("ThumbnailImage")]
		public UInt32 m_FThumbnailImage;

		[XmlElement("Frame_No_Str")]
		public List<string> m_VFrame_No_Str;

		[XmlElement("ScannerCharge")]
		public UInt32 m_FScannerCharge;

		[XmlElement("ScannerChargeMax")]
		public UInt32 m_FScannerChargeMax;

		/// <summary>
		/// Read and written with invariant formatting, so 1.5 stays 1.5 on any culture; an empty
		/// element fails to parse.
		/// </summary>
		[XmlElement("OpticalZoomMag")]
		public double m_FOpticalZoomMag;

		[XmlElement("AutoCorCalcArea")]
		public List<UInt32> m_VAutoCorCalcArea;

		[XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
		 public string Space = "preserve";

	}

	/// <summary>
	/// Every member is a list of uint or double, so each value may occur zero or more times. For
	/// example, two Thumbnail_Image_Size_H elements give a two-entry list, and none gives an empty
	/// one.
	/// </summary>
	public class Original_Image_Source_SM
	{
		public Original_Image_Source_SM()
		{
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
			// The DigMag lists hold doubles, unlike the uint size lists, so they accept fractional
			// values such as 0.5.
			m_VThumbnail_Image_DigMag_H = new List<double>();
			m_VThumbnail_Image_DigMag_W = new List<double>();
			m_VFullScan_Image_DigMag_H = new List<double>();
			m_VFullScan_Image_DigMag_W = new List<double>();
		}

		[XmlElement("Thumbnail_Image_Size_H")]
		public List<uint> m_VThumbnail_Image_Size_H;

		[XmlElement("Thumbnail_Image_Size_W")]
		public List<uint> m_VThumbnail_Image_Size_W;

		[XmlElement("DataBit")]
		public List<uint> m_VDataBit;

		[XmlElement("FullScan_Image_Size_H")]
		public List<uint> m_VFullScan_Image_Size_H;

		[XmlElement("FullScan_Image_Size_W")]
		public List<uint> m_VFullScan_Image_Size_W;

		[XmlElement("Frame_Code")]
		public List<uint> m_VFrame_Code;

		[XmlElement("Frame_Detected_Result")]
		public List<uint> m_VFrame_Detected_Result;

		[XmlElement("Frame_Detected_Size")]
		public List<uint> m_VFrame_Detected_Size;

		[XmlElement("Top_Bottom")]
		public List<uint> m_VTop_Bottom;

		[XmlElement("PJP_Size_H")]
		public List<uint> m_VPJP_Size_H;

		[XmlElement("PJP_Size_L")]
		public List<uint> m_VPJP_Size_L;

		[XmlElement("Rotation_Angle")]
		public List<uint> m_VRotation_Angle;

		[XmlElement("InputColorSpace")]
		public List<uint> m_VInputColorSpace;

		[XmlElement("FullScan_Image_Valid_Size_H")]
		public List<uint> m_VFullScan_Image_Valid_Size_H;

		[XmlElement("FullScan_Image_Valid_Size_W")]
		public List<uint> m_VFullScan_Image_Valid_Size_W;

		[XmlElement("Thumbnail_Image_DigMag_H")]
		public List<double> m_VThumbnail_Image_DigMag_H;

		[XmlElement("Thumbnail_Image_DigMag_W")]
		public List<double> m_VThumbnail_Image_DigMag_W;


		[XmlElement("FullScan_Image_DigMag_H")]
		public List<double> m_VFullScan_Image_DigMag_H;

		[XmlElement("FullScan_Image_DigMag_W")]
		public List<double> m_VFullScan_Image_DigMag_W;


		[XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
		 public string Space = "preserve";

	}


}
