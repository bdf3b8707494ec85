/*
 * Maps scan setting file paths and typical paper information to XML elements for XmlSerializer.
 * Every list field is created empty by its class constructor.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
	public class Scaning_Setting
	{
		/// <summary>
		/// Both path lists are written as repeated elements, one element per path.
		/// </summary>
		[XmlElement("Scan_ConditionXml_Path")]
		public List<string> m_VScan_ConditionXml_Path;
		[XmlElement("Scan_EnvXml_Path")]
		public List<string> m_VScan_EnvXml_Path;

		[XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";

		public Scaning_Setting()
		{
			m_VScan_ConditionXml_Path = new List<string>();
			m_VScan_EnvXml_Path = new List<string>();
		}
	}

	/// <summary>
	/// Typical_Info fields are int, so negative values round-trip. Nothing checks that LengthMin is
	/// not above LengthMax or that the allocation values fall in any range.
	/// </summary>
	public class Typical_Info
	{
		[XmlElement("PaperName")]
		public List<string> m_VPaperName;

		[XmlElement("WB_Adjust_Left")]
		public int m_FWB_Adjust_Left;
		[XmlElement("WB_Adjust_Right")]
		public int m_FWB_Adjust_Right;

		[XmlElement("Resolusion")]
		public int m_FResolusion;

		[XmlElement("LengthMin")]
		public int m_FLengthMin;
		[XmlElement("LengthMax")]
		public int m_FLengthMax;

		[XmlElement("Allocation_Top")]
		public int m_FAllocation_Top;
		[XmlElement("Allocation_Bottom")]
		public int m_FAllocation_Bottom;
		[XmlElement("Allocation_Left")]
		public int m_FAllocation_Left;
		[XmlElement("Allocation_Right")]
		public int m_FAllocation_Right;

		[XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";

		public Typical_Info()
		{
			m_VPaperName = new List<string>();
		}
	}
}
