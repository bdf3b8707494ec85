/*
 * Defines a nested XmlSerializer tree. NTFXML holds one Piece_Info_SM, which holds one
 * Scanning_Info and a list of APSFilm_Mag_Info_SM entries. Without an XmlRoot attribute, the root
 * element takes the class name NTFXML. Each constructor builds its own child objects and lists, so
 * where the XML omits elements, a new or deserialized tree has no null child objects or lists.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    public class NTFXML
    {
		public NTFXML()
		{
			m_FPiece_Info_SM = new Piece_Info_SM();
		}

		[XmlElement("Piece_Info_SM")]
		public Piece_Info_SM m_FPiece_Info_SM;

		[XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
		 public string Space = "preserve";

    }

	public class Piece_Info_SM
	{
		public Piece_Info_SM()
		{
			m_FScanning_Info = new Scanning_Info();
			m_VAPSFilm_Mag_Info_SM = new List<APSFilm_Mag_Info_SM>();
		}

		[XmlElement("Scanning_Info")]
		public Scanning_Info m_FScanning_Info;

		/// <summary>
		/// Each APSFilm_Mag_Info_SM element directly under Piece_Info_SM becomes one list entry, in
		/// document order.
		/// </summary>
		[XmlElement("APSFilm_Mag_Info_SM")]
		public List<APSFilm_Mag_Info_SM> m_VAPSFilm_Mag_Info_SM;

		[XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
		 public string Space = "preserve";


	}

	public class Scanning_Info
	{
		public Scanning_Info()
		{
			m_VSunuke_Info = new List<double>();
			m_VScan_Res_Disp = new List<string>();
		}

		[XmlElement("Film_Color_Kind")]
		public UInt32 m_FFilm_Color_Kind;

		[XmlElement("Detected_Frames")]
		public UInt32 m_FDetected_Frames;

		[XmlElement("DX_Code")]
		public UInt32 m_FDX_Code;

		/// <summary>
		/// XmlSerializer writes and reads these doubles in invariant form, such as 0.25, whatever
		/// the machine's culture.
		/// </summary>
		[XmlElement("Sunuke_Info")]
		public List<double> m_VSunuke_Info;

		/// <summary>
		/// The constructor does not set this field, so it stays null unless read from XML, and a
		/// null value is left out when writing.
		/// </summary>
		[XmlElement("FID_Code")]
		public string m_FFID_Code;

		[XmlElement("SSU")]
		public UInt32 m_FSSU;

		[XmlElement("Film_Length")]
		public UInt32 m_FFilm_Length;

		[XmlElement("Film_Code")]
		public UInt32 m_FFilm_Code;

		[XmlElement("Digital_Ice_Func")]
		public UInt32 m_FDigital_Ice_Func;

		[XmlElement("Digital_Masking_Func")]
		public UInt32 m_FDigital_Masking_Func;

		[XmlElement("FullScan_Resolution")]
		public UInt32 m_FFullScan_Resolution;

		[XmlElement("Scan_Res_Disp")]
		public List<string> m_VScan_Res_Disp;

		[XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
		 public string Space = "preserve";


	}


    public class APSFilm_Mag_Info_SM
    {
		public APSFilm_Mag_Info_SM()
		{
			m_VMag_File_Path = new List<string>();
		}

		[XmlElement("APS_Mag_Information")]
        public UInt32 m_FAPS_Mag_Information;

	    [XmlElement("Mag_File_Path")]
        public List<string> m_VMag_File_Path;

		[XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
		 public string Space = "preserve";
    }
}
