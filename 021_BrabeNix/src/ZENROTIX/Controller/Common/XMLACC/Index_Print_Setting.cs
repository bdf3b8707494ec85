/*
 * Describes the index print settings for XmlSerializer: two uint counters and one sub-object for
 * each of three index kinds. Lists marked XmlElement are written as repeated sibling elements with
 * no wrapper. The string in each attribute, not the field name, is what must match the element
 * names in existing XML.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
	public class Index_Print_Setting
	{
		[XmlElement("OutIndexSw")]
		public uint m_FOutIndexSw;
		[XmlElement("OutIndexCount")]
		public uint m_FOutIndexCount;

		[XmlElement("Index_135")]
		public Index_135 m_FIndex_135;
		[XmlElement("Index_240")]
		public Index_240 m_FIndex_240;
		[XmlElement("Index_Media")]
		public Index_Media m_FIndex_Media;

		/// <summary>
		/// Each of these classes writes xml:space="preserve" on its element, so XML readers treat
		/// whitespace inside the element text as significant.
		/// </summary>
		[XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";

		/// <summary>
		/// The constructor creates all three sub-objects, so code can reach them without null
		/// checks even when the XML lacks their elements.
		/// </summary>
		public Index_Print_Setting()
		{
			m_FIndex_135 = new Index_135();
			m_FIndex_240 = new Index_240();
			m_FIndex_Media = new Index_Media();
		}
	}

	/// <summary>
	/// Index_135 differs from Index_240 and Index_Media only by its extra Index_Kind value.
	/// </summary>
	public class Index_135
	{
		[XmlElement("Index_Kind")]
		public uint m_FIndex_Kind;
		[XmlElement("Index_Name")]
		public List<string> m_VIndex_Name;
		[XmlElement("Index_ID")]
		public uint m_FIndex_ID;
		[XmlElement("Paper_Type_No")]
		public uint m_FPaper_Type_No;

		[XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";

		public Index_135()
		{
			m_VIndex_Name = new List<string>();
		}
	}

	public class Index_240
	{
		[XmlElement("Index_Name")]
		public List<string> m_VIndex_Name;
		[XmlElement("Index_ID")]
		public uint m_FIndex_ID;
		[XmlElement("Paper_Type_No")]
		public uint m_FPaper_Type_No;

		[XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";

		public Index_240()
		{
			m_VIndex_Name = new List<string>();
		}
	}

	public class Index_Media
	{
		[XmlElement("Index_Name")]
		public List<string> m_VIndex_Name;
		[XmlElement("Index_ID")]
		public uint m_FIndex_ID;
		[XmlElement("Paper_Type_No")]
		public uint m_FPaper_Type_No;

		[XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";

		public Index_Media()
		{
			m_VIndex_Name = new List<string>();
		}
	}
}
