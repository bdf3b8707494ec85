/*
 * Maps message IPC_1007 to XML as a root holding an IPC_Header and an IPC_Body_1007 element, both
 * created by the constructor.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
	public class IPC_1007
	{
		[System.Xml.Serialization.XmlElement("IPC_Header")]
		public IPC_Header m_FIPC_Header;

		[System.Xml.Serialization.XmlElement("IPC_Body_1007")]
		public IPC_Body_1007 m_FIPC_Body_1007;

		public IPC_1007()
		{
			m_FIPC_Header = new IPC_Header();
			m_FIPC_Body_1007 = new IPC_Body_1007();
		}
	}

	public class IPC_Body_1007
	{
		[System.Xml.Serialization.XmlElement("TalmevexXMLVersion")]
		public UInt32 m_FTalmevexXMLVersion;

		/// <summary>
		/// Each path becomes its own XMLFilePath element with no wrapper; an empty list writes
		/// none.
		/// </summary>
		[System.Xml.Serialization.XmlElement("XMLFilePath")]
		public List<String> m_VXMLFilePath;

		public IPC_Body_1007()
		{
			m_VXMLFilePath = new List<String>();
		}
	}
}
