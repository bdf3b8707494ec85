/*
 * Defines the XML shape of a document made of repeated customer, order, error and bulk-upload
 * blocks, together with status, user, customer, service and order values kept as lists.
 * IDS_Bulkupload describes one bulk-upload block and sits as a list inside
 * MediaOutImageDataSalesInfo. Both constructors create every list, so readers get empty lists for
 * missing tags. IDS_Bulkupload also seeds its plain fields with defaults that survive when the
 * input omits them.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

//*************************
// 画像付き売上データ情報
//*************************
namespace ZENROTIX.Controller.Common.XMLACC
{
	public class MediaOutImageDataSalesInfo {
		[XmlElement( "IDS_customerInfo" )]
		public List<IDS_customerInfo> m_VIDS_customerInfo;
		[XmlElement( "IDS_orderInfo" )]
		public List<IDS_orderInfo> m_VIDS_orderInfo;
		[XmlElement( "IDS_error" )]
		public List<IDS_error> m_VIDS_error;
		// 記録先一括アップロード対応
		[XmlElement( "IDS_Bulkupload" )]
		public List<IDS_Bulkupload> m_VIDS_Bulkupload;

		/// <summary>
		/// Even single values such as status are lists, so a document may carry none or several,
		/// and code taking [0] must check Count first.
		/// </summary>
		[XmlElement( "IDS_status" )]
		public List<uint> m_VIDS_status;
		[XmlElement( "IDS_userid" )]
		public List<string> m_VIDS_userid;
		[XmlElement( "IDS_password" )]
		public List<string> m_VIDS_password;
		[XmlElement( "IDS_customerId" )]
		public List<string> m_VIDS_customerId;
		[XmlElement( "IDS_serviceType" )]
		public List<uint> m_VIDS_serviceType;
		[XmlElement( "IDS_EZCOrderNum" )]
		public List<string> m_VIDS_EZCOrderNum;
		[XmlElement( "IDS_MachineName" )]
		public List<string> m_VIDS_MachineName;
		[XmlElement( "IDS_ReorderCount" )]
		public List<uint> m_VIDS_ReorderCount;

		[XmlAttribute( "space", Namespace = "http://www.w3.org/XML/1998/namespace" )]
		public string Space = "preserve";

		/// <summary>
		/// XmlSerializer needs this public parameterless constructor. Creating the lists here, the
		/// bulk-upload list included, makes an absent tag read back as an empty list.
		/// </summary>
		public MediaOutImageDataSalesInfo() {
			m_VIDS_customerInfo = new List<IDS_customerInfo>();
			m_VIDS_orderInfo = new List<IDS_orderInfo>();
			m_VIDS_error = new List<IDS_error>();
			m_VIDS_status = new List<uint>();
			m_VIDS_userid = new List<string>();
			m_VIDS_password = new List<string>();
			m_VIDS_customerId = new List<string>();
			m_VIDS_serviceType = new List<uint>();
			m_VIDS_EZCOrderNum = new List<string>();
			m_VIDS_MachineName = new List<string>();
			m_VIDS_ReorderCount = new List<uint>();
			// 記録先一括アップロード対応
			m_VIDS_Bulkupload = new List<IDS_Bulkupload>();
		}
	}

	/// <summary>
	/// Mixes single-valued fields with repeated lists. The string and uint fields map to exactly
	/// one element each, while the lists allow any number.
	/// </summary>
	public class IDS_Bulkupload {
		[XmlElement( "IDS_uploadCollectionId" )]
		public string m_FIDS_uploadCollectionId;
		[XmlElement( "IDS_clientCustomerIds" )]
		public List<string> m_VIDS_clientCustomerIds;
		[XmlElement( "IDS_groupCustomerId" )]
		public string m_FIDS_groupCustomerId;
		/// <summary>
		/// Signed, unlike the uint lists elsewhere, so negative values parse here instead of
		/// failing.
		/// </summary>
		[XmlElement( "IDS_uploadDateType" )]
		public List<int> m_VIDS_uploadDateType;
		[XmlElement( "IDS_uploadNumberOfDays" )]
		public List<uint> m_VIDS_uploadNumberOfDays;
		[XmlElement( "IDS_uploadDataSpecification" )]
		public List<string> m_VIDS_uploadDataSpecification;
		[XmlElement( "IDS_numberOfDownloads" )]
		public List<int> m_VIDS_numberOfDownloads;
		[XmlElement( "IDS_passwordForDownload" )]
		public List<int> m_VIDS_passwordForDownload;
		[XmlElement( "IDS_uploadCollectionNameBinary" )]
		public List<string> m_VIDS_uploadCollectionNameBinary;
		[XmlElement( "IDS_uploadIdNameBinary" )]
		public List<string> m_VIDS_uploadIdNameBinary;
		// 2016/12/12 エラー通知有効無効指定と一括アップロード実施有無指定フィールド追加
		[XmlElement( "IDS_isErrorAttentionDlogDisp" )]
		public uint m_FIDS_isErrorAttentionDlogDisp;
		[XmlElement( "IDS_isCallUploadCollectionAPI" )]
		public uint m_FIDS_isCallUploadCollectionAPI;

		[XmlAttribute( "space", Namespace = "http://www.w3.org/XML/1998/namespace" )]
		public string Space = "preserve";

		public IDS_Bulkupload() {
			// Non-null empty strings, so these two tags are written as empty elements by default,
			// and a document lacking them still reads back non-null.
			m_FIDS_uploadCollectionId = "";
			m_FIDS_groupCustomerId = "";
			m_VIDS_clientCustomerIds = new List<string>();
			m_VIDS_uploadDateType = new List<int>();
			m_VIDS_uploadNumberOfDays = new List<uint>();
			m_VIDS_uploadDataSpecification = new List<string>();
			m_VIDS_numberOfDownloads = new List<int>();
			m_VIDS_passwordForDownload = new List<int>();
			m_VIDS_uploadCollectionNameBinary = new List<string>();
			m_VIDS_uploadIdNameBinary = new List<string>();
			// Both flags default to 1 and, being uint, are always written. Input without these
			// tags keeps 1, because the serializer only sets a field when its element is present.
			m_FIDS_isErrorAttentionDlogDisp = 1;
			m_FIDS_isCallUploadCollectionAPI = 1;
		}
	}

}
