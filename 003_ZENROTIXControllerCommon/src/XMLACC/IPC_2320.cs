/*
 * Maps message IPC_2320 to XML: a root with an IPC_Header and an IPC_Body_2320 element, whose body
 * holds a version and two lists of device-status entries. Constructors create the header, the body
 * and both lists. The root, the body and each Input_NMC_Device_Status element carry
 * xml:space="preserve".
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
	public class IPC_2320
	{
		[System.Xml.Serialization.XmlElement("IPC_Header")]
		public IPC_Header m_FIPC_Header;

		[System.Xml.Serialization.XmlElement("IPC_Body_2320")]
		public IPC_Body_2320 m_FIPC_Body_2320;

        [System.Xml.Serialization.XmlAttribute(AttributeName = "space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";

        public IPC_2320()
		{
			m_FIPC_Header = new IPC_Header();
			m_FIPC_Body_2320 = new IPC_Body_2320();
		}
	}

	public class IPC_Body_2320
	{
		[System.Xml.Serialization.XmlElement("TalmevexXMLVersion")]
		public UInt32 m_FTalmevexXMLVersion;

		/// <summary>
		/// Each entry is a separate Input_Driven_Device_Status element. On output they all come
		/// before every Input_NMC_Device_Status element, whatever order they had when read.
		/// </summary>
		[System.Xml.Serialization.XmlElement("Input_Driven_Device_Status")]
		public List<Input_Driven_Device_Status> m_VInput_Driven_Device_Status;

		[System.Xml.Serialization.XmlElement("Input_NMC_Device_Status")]
		public List<Input_NMC_Device_Status> m_VInput_NMC_Device_Status;

        [System.Xml.Serialization.XmlAttribute(AttributeName = "space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";

        public IPC_Body_2320()
		{
			m_VInput_Driven_Device_Status = new List<Input_Driven_Device_Status>();
			m_VInput_NMC_Device_Status = new List<Input_NMC_Device_Status>();
		}
	}

	/// <summary>
	/// Network_Kind is always written, while Host_Name and Receive_Data_Path are omitted as long as
	/// they are null.
	/// </summary>
	public class Input_NMC_Device_Status
	{
		[System.Xml.Serialization.XmlElement("Network_Kind")]
		public UInt32 m_FNetwork_Kind;

		[System.Xml.Serialization.XmlElement("Host_Name")]
		public String m_FHost_Name;

		[System.Xml.Serialization.XmlElement("Receive_Data_Path")]
		public String m_FReceive_Data_Path;

        [System.Xml.Serialization.XmlAttribute(AttributeName = "space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";
	}
}
