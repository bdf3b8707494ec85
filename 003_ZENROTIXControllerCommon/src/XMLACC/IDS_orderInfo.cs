/*
 * Maps upload-order data to XML, where every field is a list so each tag may be absent or
 * repeated. The numeric tags are List<uint>, so XmlSerializer parses their text as unsigned
 * integers, and a negative or non-numeric value makes the whole Deserialize call throw. The
 * IDS_Result tags follow the same pattern.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

//*************************
// MDO_情報
//*************************
namespace ZENROTIX.Controller.Common.XMLACC
{
	public class IDS_orderInfo {
		[XmlElement( "IDS_uploadOrderId" )]
		public List<string> m_VIDS_uploadOrderId;
		[XmlElement( "IDS_serviceType" )]
		public List<uint> m_VIDS_serviceType;
		[XmlElement( "IDS_uploadDate" )]
		public List<string> m_VIDS_uploadDate;
		[XmlElement( "IDS_retentionPeriod" )]
		public List<uint> m_VIDS_retentionPeriod;
		[XmlElement( "IDS_isPassword" )]
		public List<uint> m_VIDS_isPassword;
		[XmlElement( "IDS_password" )]
		public List<string> m_VIDS_password;
		[XmlElement( "IDS_downloadUrl" )]
		public List<string> m_VIDS_downloadUrl;
		[XmlElement( "IDS_accessKey" )]
		public List<string> m_VIDS_accessKey;
		[XmlElement( "IDS_accessUrl" )]
		public List<string> m_VIDS_accessUrl;
		[XmlElement( "IDS_downloadPeriod" )]
		public List<string> m_VIDS_downloadPeriod;
		[XmlElement( "IDS_downloadLimit" )]
		public List<uint> m_VIDS_downloadLimit;
		/// <summary>
		/// Width and height are separate lists and nothing ties their counts together, so code
		/// pairing them by index must check both counts.
		/// </summary>
		[XmlElement( "IDS_downloadQRWidth" )]
		public List<uint> m_VIDS_downloadQRWidth;
		[XmlElement( "IDS_downloadQRHeight" )]
		public List<uint> m_VIDS_downloadQRHeight;
		[XmlElement( "IDS_qrCode" )]
		public List<string> m_VIDS_qrCode;
		// 2016/12/23 記録先一括アップロード対応
		[XmlElement( "IDS_ResultUploadCollectionId" )]
		public List<string> m_VIDS_ResultUploadCollectionId;
		[XmlElement( "IDS_ResultGroupCustomerId" )]
		public List<string> m_VIDS_ResultGroupCustomerId;
		[XmlElement( "IDS_ResultClientCustomerIds" )]
		public List<string> m_VIDS_ResultClientCustomerIds;
		[XmlElement( "IDS_ResultUploadCollectionNameBinary" )]
		public List<string> m_VIDS_ResultUploadCollectionNameBinary;
		[XmlElement( "IDS_ResultGroupCustomerIdNameBinary" )]
		public List<string> m_VIDS_ResultGroupCustomerIdNameBinary;
		[XmlElement( "IDS_ResultClientCustomerIdsNameBinary" )]
		public List<string> m_VIDS_ResultClientCustomerIdsNameBinary;
		[XmlElement( "IDS_ResultPublicStatusCode" )]
		public List<uint> m_VIDS_ResultPublicStatusCode;

		/// <summary>
		/// Written as xml:space="preserve" on this object's element, which under the XML standard
		/// marks whitespace in its content as significant. On reading, the field takes the
		/// document's value and keeps "preserve" if the attribute is absent.
		/// </summary>
		[XmlAttribute( "space", Namespace = "http://www.w3.org/XML/1998/namespace" )]
		public string Space = "preserve";

		/// <summary>
		/// An absent tag leaves its empty list in place after deserialization. Empty lists write no
		/// elements, so a default object serializes to an element with only the xml:space
		/// attribute.
		/// </summary>
		public IDS_orderInfo() {
			m_VIDS_uploadOrderId = new List<string>();
			m_VIDS_serviceType = new List<uint>();
			m_VIDS_uploadDate = new List<string>();
			m_VIDS_retentionPeriod = new List<uint>();
			m_VIDS_isPassword = new List<uint>();
			m_VIDS_password = new List<string>();
			m_VIDS_downloadUrl = new List<string>();
			m_VIDS_accessKey = new List<string>();
			m_VIDS_accessUrl = new List<string>();
			m_VIDS_downloadPeriod = new List<string>();
			m_VIDS_downloadLimit = new List<uint>();
			m_VIDS_downloadQRWidth = new List<uint>();
			m_VIDS_downloadQRHeight = new List<uint>();
			m_VIDS_qrCode = new List<string>();
			// 2016/12/23 記録先一括アップロード対応
			m_VIDS_ResultUploadCollectionId = new List<string>();
			m_VIDS_ResultGroupCustomerId = new List<string>();
			m_VIDS_ResultClientCustomerIds = new List<string>();
			m_VIDS_ResultUploadCollectionNameBinary = new List<string>();
			m_VIDS_ResultGroupCustomerIdNameBinary = new List<string>();
			m_VIDS_ResultClientCustomerIdsNameBinary = new List<string>();
			m_VIDS_ResultPublicStatusCode = new List<uint>();
		}
	}

}
