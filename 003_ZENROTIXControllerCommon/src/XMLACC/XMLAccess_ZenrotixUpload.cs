/*
 * Defines two XML records that share ClientName, ClientID, Path, Result and ResultLog elements.
 * ZenrotixStartUpload adds content type, file extension, description, data group, date, host and
 * authorization, and ZenrotixEndUpload adds content length. ZenrotixUploadClientID renders as one
 * element whose text is the client ID and whose Version is an attribute.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

namespace ZENROTIX.Controller.Common.XMLACC
{
	public class ZenrotixStartUpload {
		[XmlElement( "ClientName" )]
		public string m_strClientName;
		/// <summary>
		/// ClientID and Path objects are not created by the constructor, so they are null unless
		/// set or present in the input, and a null one is left out when serializing.
		/// </summary>
		[XmlElement( "ClientID" )]
		public ZenrotixUploadClientID m_ClientID;
		[XmlElement( "ContentType" )]
		public string m_strContentType;
		[XmlElement( "FileExtension" )]
		public string m_strFileExtension;
		[XmlElement( "Description" )]
		public string m_strDescription;
		[XmlElement( "DataGroup" )]
		public string m_strDataGroup;

		[XmlElement( "Result" )]
		public List<int> m_iResult;
		[XmlElement( "ResultLog" )]
		public string m_strResultLog;
		[XmlElement( "Date" )]
		public string m_strDate;
		[XmlElement( "Host" )]
		public string m_strHost;
		[XmlElement( "Path" )]
		public ZenrotixUploadPath m_Path;
		[XmlElement( "Authorization" )]
		public string m_strAuthorization;

		[XmlAttribute( "space", Namespace = "http://www.w3.org/XML/1998/namespace" )]
		public string Space = "preserve";

		public ZenrotixStartUpload() {
			m_iResult = new List<int>();
		}
	}

	public class ZenrotixEndUpload {
		[XmlElement( "ClientName" )]
		public string m_strClientName;
		[XmlElement( "ClientID" )]
		public ZenrotixUploadClientID m_ClientID;
		[XmlElement( "Path" )]
		public ZenrotixUploadPath m_Path;

		[XmlElement( "ContentLength" )]
		public List<long> m_lContentLength;
		[XmlElement( "Result" )]
		public List<int> m_iResult;
		[XmlElement( "ResultLog" )]
		public string m_strResultLog;

		[XmlAttribute( "space", Namespace = "http://www.w3.org/XML/1998/namespace" )]
		public string Space = "preserve";

		public ZenrotixEndUpload() {
			m_lContentLength = new List<long>();
			m_iResult = new List<int>();
		}
	}

	public class ZenrotixUploadClientID {
		/// <summary>
		/// Produces a ClientID element with a Version attribute and the ID as its text. With no
		/// constructor both values start null, and a null Version omits the attribute.
		/// </summary>
		[XmlAttribute( "Version" )]
		public string m_strVersion;
		[XmlText( typeof( string ) )]
		public string m_strClientID;
	}
}
