/*
 * Maps the output media settings to XML for XmlSerializer: uint counters and switches, two string
 * lists written as repeated elements, and a paper type number.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
	public class Output_Media_Setting
	{
		[XmlElement("OutMediaSw")]
		public uint m_FOutMediaSw;
		[XmlElement("OutMediaCount")]
		public uint m_FOutMediaCount;

		[XmlElement("OutMediaServiceName")]
		public List<string> m_VOutMediaServiceName;
		[XmlElement("OutMediaType")]
		public List<string> m_VOutMediaType;
		[XmlElement("Paper_Type_No")]
		public uint m_FPaper_Type_No;

		[XmlElement("LabelIndexSw")]
		public uint m_FLabelIndexSw;
		[XmlElement("LabelIndexCount")]
		public uint m_FLabelIndexCount;

		[XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";

		/// <summary>
		/// Both lists start empty, so callers can add to them at once. An empty list writes no
		/// elements.
		/// </summary>
		public Output_Media_Setting()
		{
			m_VOutMediaServiceName = new List<string>();
			m_VOutMediaType = new List<string>();
		}
	}
}
