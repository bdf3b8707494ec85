/*
 * Holds one record for XmlSerializer: an unsigned flag, a process name and three lists of unsigned
 * values. The constructor creates the lists, so callers can add items without null checks.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
	public class BuzzerSendList
	{
		[System.Xml.Serialization.XmlElement("AddFlag")]
		public UInt32 m_FAddFlag;

		[System.Xml.Serialization.XmlElement("ProcessName")]
		public String m_FProcessName;

		/// <summary>
		/// Each list item becomes its own ErrorType element with no wrapper, so an empty list
		/// writes nothing, while AddFlag is always written, even as 0.
		/// </summary>
		[System.Xml.Serialization.XmlElement("ErrorType")]
		public List<UInt32> m_VErrorType;

		[System.Xml.Serialization.XmlElement("Device_Info")]
		public List<UInt32> m_VDevice_Info;

		[System.Xml.Serialization.XmlElement("Result")]
		public List<UInt32> m_VResult;

        [System.Xml.Serialization.XmlAttribute(AttributeName = "space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";

		public BuzzerSendList()
		{
			m_VErrorType = new List<UInt32>();
			m_VDevice_Info = new List<UInt32>();
			m_VResult = new List<UInt32>();
		}
	}
}
