/*
 * Maps message IPC_2322 to XML: a root with an IPC_Header and an IPC_Body_2322 element, both
 * created by the constructor, each marked xml:space="preserve".
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
	public class IPC_2322
	{
		[System.Xml.Serialization.XmlElement("IPC_Header")]
		public IPC_Header m_FIPC_Header;

		[System.Xml.Serialization.XmlElement("IPC_Body_2322")]
		public IPC_Body_2322 m_FIPC_Body_2322;

        [System.Xml.Serialization.XmlAttribute(AttributeName = "space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";

        public IPC_2322()
		{
			m_FIPC_Header = new IPC_Header();
			m_FIPC_Body_2322 = new IPC_Body_2322();
		}
	}

	/// <summary>
	/// Has only value fields, so it needs no constructor. The version, Result and Reason are always
	/// written, as 0 when unset, and a negative number in incoming XML fails deserialization.
	/// </summary>
	public class IPC_Body_2322
	{
		[System.Xml.Serialization.XmlElement("TalmevexXMLVersion")]
		public UInt32 m_FTalmevexXMLVersion;

		[System.Xml.Serialization.XmlElement("Result")]
		public UInt32 m_FResult;

		[System.Xml.Serialization.XmlElement("Reason")]
		public UInt32 m_FReason;

        [System.Xml.Serialization.XmlAttribute(AttributeName = "space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";
    }
}
