/*
 * Holds six uint lists for XmlSerializer in three pairs named C, P and H, with each list written
 * as repeated elements under its own name.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
	public class Print_Profile_Setting
	{
		[XmlElement("Profile_Setting_C")]
		public List<uint> m_VProfile_Setting_C;
		[XmlElement("Profile_Setting_C_Num")]
		public List<uint> m_VProfile_Setting_C_Num;

		[XmlElement("Profile_Setting_P")]
		public List<uint> m_VProfile_Setting_P;
		[XmlElement("Profile_Setting_P_Num")]
		public List<uint> m_VProfile_Setting_P_Num;

		[XmlElement("Profile_Setting_H")]
		public List<uint> m_VProfile_Setting_H;
		[XmlElement("Profile_Setting_H_Num")]
		public List<uint> m_VProfile_Setting_H_Num;

		[XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";

		/// <summary>
		/// Each list is written and read on its own, so nothing keeps a list and its _Num partner
		/// the same length. All six lists start empty.
		/// </summary>
		public Print_Profile_Setting()
		{
			m_VProfile_Setting_C = new List<uint>();
			m_VProfile_Setting_C_Num = new List<uint>();
			m_VProfile_Setting_P = new List<uint>();
			m_VProfile_Setting_P_Num = new List<uint>();
			m_VProfile_Setting_H = new List<uint>();
			m_VProfile_Setting_H_Num = new List<uint>();
		}
	}
}
