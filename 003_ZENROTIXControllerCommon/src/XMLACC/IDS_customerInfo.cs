/*
 * Maps a customer record to XML with XmlSerializer, where each list field becomes zero or more
 * sibling elements of the named tag with no wrapper element.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

//*************************
// MDO_情報
//*************************
namespace ZENROTIX.Controller.Common.XMLACC
{
	public class IDS_customerInfo {
		[XmlElement( "IDS_customerId" )]
		public List<string> m_VIDS_customerId;
		[XmlElement( "IDS_countryCode" )]
		public List<string> m_VIDS_countryCode;
		[XmlElement( "IDS_customerName" )]
		public List<string> m_VIDS_customerName;
		[XmlElement( "IDS_address" )]
		public List<string> m_VIDS_address;
		[XmlElement( "IDS_phoneNumber" )]
		public List<string> m_VIDS_phoneNumber;
		[XmlElement( "IDS_mailAddress" )]
		public List<string> m_VIDS_mailAddress;

		[XmlAttribute( "space", Namespace = "http://www.w3.org/XML/1998/namespace" )]
		public string Space = "preserve";

		/// <summary>
		/// Creating every list here means a missing tag reads back as an empty list rather than
		/// null, so callers must check Count before indexing.
		/// </summary>
		public IDS_customerInfo() {
			m_VIDS_customerId = new List<string>();
			m_VIDS_countryCode = new List<string>();
			m_VIDS_customerName = new List<string>();
			m_VIDS_address = new List<string>();
			m_VIDS_phoneNumber = new List<string>();
			m_VIDS_mailAddress = new List<string>();
		}
	}
}
