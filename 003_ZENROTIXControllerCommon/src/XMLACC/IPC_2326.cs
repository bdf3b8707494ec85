/*
 * Maps message IPC_2326 to XML: a root with an IPC_Header and an IPC_Body_2326 element, both
 * created by the constructor and each marked xml:space="preserve".
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
	public class IPC_2326
	{
		[System.Xml.Serialization.XmlElement("IPC_Header")]
		public IPC_Header m_FIPC_Header;

		[System.Xml.Serialization.XmlElement("IPC_Body_2326")]
		public IPC_Body_2326 m_FIPC_Body_2326;

        [System.Xml.Serialization.XmlAttribute(AttributeName = "space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";

        public IPC_2326()
		{
			m_FIPC_Header = new IPC_Header();
			m_FIPC_Body_2326 = new IPC_Body_2326();
		}
	}

	/// <summary>
	/// Order_No_Dsp and Order_ID are omitted while null and written as empty elements when set to
	/// an empty string. Result is always written.
	/// </summary>
	public class IPC_Body_2326
	{
		[System.Xml.Serialization.XmlElement("TalmevexXMLVersion")]
		public UInt32 m_FTalmevexXMLVersion;

		[System.Xml.Serialization.XmlElement("Order_No_Dsp")]
		public String m_FOrder_No_Dsp;

		[System.Xml.Serialization.XmlElement("Order_ID")]
		public String m_FOrder_ID;

		[System.Xml.Serialization.XmlElement("Result")]
		public UInt32 m_FResult;

        [System.Xml.Serialization.XmlAttribute(AttributeName = "space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";
    }
}
