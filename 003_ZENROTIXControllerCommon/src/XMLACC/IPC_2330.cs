/*
 * Maps message IPC_2330 to XML as a root holding an IPC_Header and an IPC_Body_2330 element, both
 * pre-created, plus xml:space="preserve".
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
	public class IPC_2330
	{
		[System.Xml.Serialization.XmlElement("IPC_Header")]
		public IPC_Header m_FIPC_Header;

		[System.Xml.Serialization.XmlElement("IPC_Body_2330")]
		public IPC_Body_2330 m_FIPC_Body_2330;

        [System.Xml.Serialization.XmlAttribute(AttributeName = "space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";

        public IPC_2330()
		{
			m_FIPC_Header = new IPC_Header();
			m_FIPC_Body_2330 = new IPC_Body_2330();
		}
	}
}
