/*
 * Describes the paper configuration for XmlSerializer. Paper_Setting holds per-group lists plus
 * repeated Paper_Type and Enable_Paper elements, and both child types carry PaperName, Haba and
 * Mensitu elements. Each constructor creates its lists, so elements absent from the XML leave
 * empty lists rather than null.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    public class Paper_Setting
    {
		public Paper_Setting()
		{
			m_VGroup_Name = new List<string>();
			m_VIsDuplexPrinterGroup = new List<int>();
			m_VIsUseDispenser = new List<int>();
			m_VPaper_Type = new List<Paper_Type>();
			m_VEnable_Paper = new List<Enable_Paper>();
		}

        [XmlElement("Group_Name")]
        public List<string> m_VGroup_Name;

        /// <summary>
        /// Unlike the uint lists elsewhere in this namespace, these two lists hold int, so negative
        /// values deserialize without error.
        /// </summary>
        [XmlElement("IsDuplexPrinterGroup")]
        public List<int> m_VIsDuplexPrinterGroup;

		[XmlElement("IsUseDispenser")]
		public List<int> m_VIsUseDispenser;

		[XmlElement("Paper_Type")]
        public List<Paper_Type> m_VPaper_Type;

        [XmlElement("Enable_Paper")]
        public List<Enable_Paper> m_VEnable_Paper;

		[XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
		 public string Space = "preserve";
	}

    public class Paper_Type
    {
		public Paper_Type()
		{
			m_VPaperName = new List<string>();
			m_VCustom_MachineTypeName = new List<string>();
		}
        [XmlElement("Paper_Type_No")]
        public uint m_FPaper_Type_No;

        [XmlElement("PaperName")]
        public List<string> m_VPaperName;

        [XmlElement("Haba")]
        public uint m_FHaba;

        [XmlElement("Mensitu")]
        public uint m_FMensitu;

        [XmlElement("Custom_MachineTypeName")]
        public List<string> m_VCustom_MachineTypeName;

		[XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
		 public string Space = "preserve";
	}

	/// <summary>
	/// Uses the same element names as Paper_Type for PaperName, Haba and Mensitu but is a separate
	/// type, so a change to one is not applied to the other.
	/// </summary>
	public class Enable_Paper
	{
		public Enable_Paper()
		{
			m_VPaperName = new List<string>();
		}
		[XmlElement("PaperName")]
		public List<string> m_VPaperName;

		[XmlElement("Haba")]
		public uint m_FHaba;

		[XmlElement("Mensitu")]
		public uint m_FMensitu;

		/// <summary>
		/// Signed int, so a negative length is accepted when reading; nothing here checks that
		/// LengthMin is not above LengthMax.
		/// </summary>
		[XmlElement("LengthMin")]
        public int m_FLengthMin;

        [XmlElement("LengthMax")]
        public int m_FLengthMax;

		[XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
		 public string Space = "preserve";
	}
}
