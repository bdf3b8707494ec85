/*
 * Describes an input media entry for XmlSerializer: one scalar Input_Media_CHSID element and ten
 * List fields, each written as zero or more repeated sibling elements. Nothing here ties the lists
 * together, so their counts are whatever the XML holds. Code that indexes one list by a position
 * found in another must check both counts.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    public class Input_Media_Type
    {
		/// <summary>
		/// Creates every list up front, so after deserialization an element missing from the XML
		/// yields an empty list instead of null.
		/// </summary>
		public Input_Media_Type()
		{
			m_VInput_Media_CHSID_Name = new List<uint>();
			m_VInput_Media_Small_Ico_Path = new List<string>();
			m_VInput_Media_Large_Ico_Path = new List<string>();
			m_VInput_Media_Name_CVP = new List<string>();
			m_VInput_Media_Name_PU = new List<string>();
			m_VInput_Media_FilmAttribute = new List<uint>();
			m_VInput_Media_MediaAttribute = new List<uint>();
			m_VInput_Media_DriveAttribute = new List<uint>();
			m_VInput_Media_NetAttribute = new List<uint>();
			m_VInput_Media_Drive = new List<string>();
		}

        /// <summary>
        /// The only field that is not a list. It is always written and is 0 when the element is
        /// absent; a negative or non-numeric value makes deserialization fail.
        /// </summary>
        [XmlElement("Input_Media_CHSID")]
        public uint m_FInput_Media_CHSID;

        [XmlElement("Input_Media_CHSID_Name")]
        public List<uint> m_VInput_Media_CHSID_Name;

		[XmlElement("Input_Media_Small_Ico_Path")]
		public List<string> m_VInput_Media_Small_Ico_Path;

		[XmlElement("Input_Media_Large_Ico_Path")]
		public List<string> m_VInput_Media_Large_Ico_Path;

		[XmlElement("Input_Media_Name_CVP")]
        public List<string> m_VInput_Media_Name_CVP;

		[XmlElement("Input_Media_Name_PU")]
        public List<string> m_VInput_Media_Name_PU;

		[XmlElement("Input_Media_FilmAttribute")]
		public List<uint> m_VInput_Media_FilmAttribute;

		[XmlElement("Input_Media_MediaAttribute")]
		public List<uint> m_VInput_Media_MediaAttribute;

		[XmlElement("Input_Media_DriveAttribute")]
		public List<uint> m_VInput_Media_DriveAttribute;

		[XmlElement("Input_Media_NetAttribute")]
		public List<uint> m_VInput_Media_NetAttribute;

        [XmlElement("Input_Media_Drive")]
        public List<string> m_VInput_Media_Drive;

		[XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
		 public string Space = "preserve";

	}
}
