/*
 * Defines the print quality data read and written by XmlSerializer: two size-specific correction
 * sets and a per-paper-type list of resolution and tone numbers. Quality_P_Size and Quality_H_Size
 * have the same fields and element names but are separate types, so a change to one must be
 * repeated in the other to keep their XML alike. Their values are int, so negative numbers
 * round-trip, whereas the fields of Print_Quality_Setting and Paper_Type_PQ are uint and fail to
 * read negative text.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
	/// <summary>
	/// Fields are grouped by the prefixes Nega, Posi, Media, Fb, RawMedia and Pchb. Most groups
	/// hold one int per name, and lists are used where a name may repeat.
	/// </summary>
	public class Quality_P_Size
	{
		[XmlElement("Nega_AcAll")]
		public int m_FNega_AcAll;
		[XmlElement("Nega_AcShadow")]
		public int m_FNega_AcShadow;
		[XmlElement("Nega_AcHilight")]
		public int m_FNega_AcHilight;
		[XmlElement("Nega_As")]
		public int m_FNega_As;
		[XmlElement("Nega_Sat")]
		public int m_FNega_Sat;
		[XmlElement("Nega_GraCtrl")]
		public int m_FNega_GraCtrl;
		[XmlElement("Nega_AutoDodge")]
		public int m_FNega_AutoDodge;
		/// <summary>
		/// Only the Nega and Posi groups carry SlopeR and SlopeB lists. Each value becomes its own
		/// element, so three values in this list give three sibling Nega_SlopeR elements.
		/// </summary>
		[XmlElement("Nega_SlopeR")]
		public List<int> m_VNega_SlopeR;
		[XmlElement("Nega_SlopeB")]
		public List<int> m_VNega_SlopeB;

		[XmlElement("Posi_AcAll")]
		public int m_FPosi_AcAll;
		[XmlElement("Posi_AcShadow")]
		public int m_FPosi_AcShadow;
		[XmlElement("Posi_AcHilight")]
		public int m_FPosi_AcHilight;
		[XmlElement("Posi_As")]
		public int m_FPosi_As;
		[XmlElement("Posi_Sat")]
		public int m_FPosi_Sat;
		[XmlElement("Posi_GraCtrl")]
		public int m_FPosi_GraCtrl;
		[XmlElement("Posi_AutoDodge")]
		public int m_FPosi_AutoDodge;
		[XmlElement("Posi_SlopeR")]
		public List<int> m_VPosi_SlopeR;
		[XmlElement("Posi_SlopeB")]
		public List<int> m_VPosi_SlopeB;

		[XmlElement("Media_AcAll")]
		public int m_FMedia_AcAll;
		[XmlElement("Media_AcShadow")]
		public int m_FMedia_AcShadow;
		[XmlElement("Media_AcHilight")]
		public int m_FMedia_AcHilight;
		[XmlElement("Media_As")]
		public int m_FMedia_As;
		[XmlElement("Media_Sat")]
		public int m_FMedia_Sat;
		[XmlElement("Media_GraCtrl")]
		public int m_FMedia_GraCtrl;
		[XmlElement("Media_AutoDodge")]
		public int m_FMedia_AutoDodge;

		[XmlElement("Fb_AcAll")]
		public int m_FFb_AcAll;
		[XmlElement("Fb_AcShadow")]
		public int m_FFb_AcShadow;
		[XmlElement("Fb_AcHilight")]
		public int m_FFb_AcHilight;
		[XmlElement("Fb_As")]
		public int m_FFb_As;
		[XmlElement("Fb_Sat")]
		public int m_FFb_Sat;
		[XmlElement("Fb_GraCtrl")]
		public int m_FFb_GraCtrl;
		[XmlElement("Fb_AutoDodge")]
		public int m_FFb_AutoDodge;

		/// <summary>
		/// Every RawMedia field is a list, unlike the single values of the Media group, so the XML
		/// may repeat each RawMedia element any number of times, including none.
		/// </summary>
		[XmlElement("RawMedia_AcAll")]
		public List<int> m_VRawMedia_AcAll;
		[XmlElement("RawMedia_AcShadow")]
		public List<int> m_VRawMedia_AcShadow;
		[XmlElement("RawMedia_AcHilight")]
		public List<int> m_VRawMedia_AcHilight;
		[XmlElement("RawMedia_As")]
		public List<int> m_VRawMedia_As;
		[XmlElement("RawMedia_Sat")]
		public List<int> m_VRawMedia_Sat;
		[XmlElement("RawMedia_GraCtrl")]
		public List<int> m_VRawMedia_GraCtrl;
		[XmlElement("RawMedia_AutoDodge")]
		public List<int> m_VRawMedia_AutoDodge;

		/// <summary>
		/// The three Pchb values are single ints.
		/// </summary>
		[XmlElement("Pchb_Y")]
		public int m_FPchb_Y;
		[XmlElement("Pchb_M")]
		public int m_FPchb_M;
		[XmlElement("Pchb_C")]
		public int m_FPchb_C;

		[XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";

		/// <summary>
		/// The eleven list fields are created here, while scalar fields stay zero until set or
		/// read. An element missing from the XML therefore reads as 0 or as an empty list.
		/// </summary>
		public Quality_P_Size()
		{
			m_VNega_SlopeR = new List<int>();
			m_VNega_SlopeB = new List<int>();
			m_VPosi_SlopeR = new List<int>();
			m_VPosi_SlopeB = new List<int>();
			m_VRawMedia_AcAll = new List<int>();
			m_VRawMedia_AcShadow = new List<int>();
			m_VRawMedia_AcHilight = new List<int>();
			m_VRawMedia_As = new List<int>();
			m_VRawMedia_Sat = new List<int>();
			m_VRawMedia_GraCtrl = new List<int>();
			m_VRawMedia_AutoDodge = new List<int>();
		}
	}

	/// <summary>
	/// Same layout and element names as Quality_P_Size, kept as a separate type.
	/// </summary>
	public class Quality_H_Size
	{
		[XmlElement("Nega_AcAll")]
		public int m_FNega_AcAll;
		[XmlElement("Nega_AcShadow")]
		public int m_FNega_AcShadow;
		[XmlElement("Nega_AcHilight")]
		public int m_FNega_AcHilight;
		[XmlElement("Nega_As")]
		public int m_FNega_As;
		[XmlElement("Nega_Sat")]
		public int m_FNega_Sat;
		[XmlElement("Nega_GraCtrl")]
		public int m_FNega_GraCtrl;
		[XmlElement("Nega_AutoDodge")]
		public int m_FNega_AutoDodge;
		[XmlElement("Nega_SlopeR")]
		public List<int> m_VNega_SlopeR;
		[XmlElement("Nega_SlopeB")]
		public List<int> m_VNega_SlopeB;

		[XmlElement("Posi_AcAll")]
		public int m_FPosi_AcAll;
		[XmlElement("Posi_AcShadow")]
		public int m_FPosi_AcShadow;
		[XmlElement("Posi_AcHilight")]
		public int m_FPosi_AcHilight;
		[XmlElement("Posi_As")]
		public int m_FPosi_As;
		[XmlElement("Posi_Sat")]
		public int m_FPosi_Sat;
		[XmlElement("Posi_GraCtrl")]
		public int m_FPosi_GraCtrl;
		[XmlElement("Posi_AutoDodge")]
		public int m_FPosi_AutoDodge;
		[XmlElement("Posi_SlopeR")]
		public List<int> m_VPosi_SlopeR;
		[XmlElement("Posi_SlopeB")]
		public List<int> m_VPosi_SlopeB;

		[XmlElement("Media_AcAll")]
		public int m_FMedia_AcAll;
		[XmlElement("Media_AcShadow")]
		public int m_FMedia_AcShadow;
		[XmlElement("Media_AcHilight")]
		public int m_FMedia_AcHilight;
		[XmlElement("Media_As")]
		public int m_FMedia_As;
		[XmlElement("Media_Sat")]
		public int m_FMedia_Sat;
		[XmlElement("Media_GraCtrl")]
		public int m_FMedia_GraCtrl;
		[XmlElement("Media_AutoDodge")]
		public int m_FMedia_AutoDodge;

		[XmlElement("Fb_AcAll")]
		public int m_FFb_AcAll;
		[XmlElement("Fb_AcShadow")]
		public int m_FFb_AcShadow;
		[XmlElement("Fb_AcHilight")]
		public int m_FFb_AcHilight;
		[XmlElement("Fb_As")]
		public int m_FFb_As;
		[XmlElement("Fb_Sat")]
		public int m_FFb_Sat;
		[XmlElement("Fb_GraCtrl")]
		public int m_FFb_GraCtrl;
		[XmlElement("Fb_AutoDodge")]
		public int m_FFb_AutoDodge;

		[XmlElement("RawMedia_AcAll")]
		public List<int> m_VRawMedia_AcAll;
		[XmlElement("RawMedia_AcShadow")]
		public List<int> m_VRawMedia_AcShadow;
		[XmlElement("RawMedia_AcHilight")]
		public List<int> m_VRawMedia_AcHilight;
		[XmlElement("RawMedia_As")]
		public List<int> m_VRawMedia_As;
		[XmlElement("RawMedia_Sat")]
		public List<int> m_VRawMedia_Sat;
		[XmlElement("RawMedia_GraCtrl")]
		public List<int> m_VRawMedia_GraCtrl;
		[XmlElement("RawMedia_AutoDodge")]
		public List<int> m_VRawMedia_AutoDodge;

		[XmlElement("Pchb_Y")]
		public int m_FPchb_Y;
		[XmlElement("Pchb_M")]
		public int m_FPchb_M;
		[XmlElement("Pchb_C")]
		public int m_FPchb_C;

		[XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";

		/// <summary>
		/// Creates the same eleven lists as the Quality_P_Size constructor.
		/// </summary>
		public Quality_H_Size()
		{
			m_VNega_SlopeR = new List<int>();
			m_VNega_SlopeB = new List<int>();
			m_VPosi_SlopeR = new List<int>();
			m_VPosi_SlopeB = new List<int>();
			m_VRawMedia_AcAll = new List<int>();
			m_VRawMedia_AcShadow = new List<int>();
			m_VRawMedia_AcHilight = new List<int>();
			m_VRawMedia_As = new List<int>();
			m_VRawMedia_Sat = new List<int>();
			m_VRawMedia_GraCtrl = new List<int>();
			m_VRawMedia_AutoDodge = new List<int>();
		}
	}

	/// <summary>
	/// The Paper_Type_PQ entries appear as repeated Paper_Type_PQ elements directly under this
	/// element, each with its own child elements. Nothing prevents two entries with the same paper
	/// type number.
	/// </summary>
	public class Print_Quality_Setting
	{
		[XmlElement("Paper_Type_PQ")]
		public List<Paper_Type_PQ> m_VPaper_Type_PQ;

		/// <summary>
		/// These two uint values are single elements, and a missing element reads as 0.
		/// </summary>
		[XmlElement("IsSpecialCorrectionDisable")]
		public uint m_FIsSpecialCorrectionDisable;
		[XmlElement("IsImageCompositionDisable")]
		public uint m_FIsImageCompositionDisable;

		[XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";

		public Print_Quality_Setting()
		{
			m_VPaper_Type_PQ = new List<Paper_Type_PQ>();
		}
	}

	/// <summary>
	/// Has no constructor and no lists, so all three uint fields default to 0.
	/// </summary>
	public class Paper_Type_PQ
	{
		[XmlElement("Paper_Type_No")]
		public uint m_FPaper_Type_No;

		/// <summary>
		/// The XML element is spelled SetResolusion, and reading matches that exact string, not the
		/// field name.
		/// </summary>
		[XmlElement("SetResolusion")]
		public uint m_FSetResolusion;
		[XmlElement("SetTone")]
		public uint m_FSetTone;

		[XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";
	}
}
