/*
 * Maps message IPC_1200 to XML: the root holds an IPC_Header and an IPC_Body_1200 element, both
 * created in the constructor. The body carries only two unsigned values, always written, as 0 when
 * unset.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
	public class IPC_1200
	{
		[System.Xml.Serialization.XmlElement("IPC_Header")]
		public IPC_Header m_FIPC_Header;

		[System.Xml.Serialization.XmlElement("IPC_Body_1200")]
		public IPC_Body_1200 m_FIPC_Body_1200;

		public IPC_1200()
		{
			m_FIPC_Header = new IPC_Header();
			m_FIPC_Body_1200 = new IPC_Body_1200();
		}
	}

	public class IPC_Body_1200
	{
		[System.Xml.Serialization.XmlElement("TalmevexXMLVersion")]
		public UInt32 m_FTalmevexXMLVersion;

		[System.Xml.Serialization.XmlElement("status")]
		public UInt32 m_Fstatus;
	}
}
