/*
 * Holds three unsigned values written as WorkingNumber, OnTime and OffTime elements, always
 * present even at 0, plus an xml:space="preserve" attribute.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
	public class Light
	{
		[System.Xml.Serialization.XmlElement("WorkingNumber")]
		public UInt32 m_FWorkingNumber;

		[System.Xml.Serialization.XmlElement("OnTime")]
		public UInt32 m_FOnTime;

		[System.Xml.Serialization.XmlElement("OffTime")]
		public UInt32 m_FOffTime;

        [System.Xml.Serialization.XmlAttribute(AttributeName = "space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";
	}
}
