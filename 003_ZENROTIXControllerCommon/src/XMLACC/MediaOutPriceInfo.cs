/*
 * Maps a price table to XML as one Name element followed by five repeated groups, each list
 * holding zero or more entries of its own price type.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

//*************************
// 値段情報
//*************************
namespace ZENROTIX.Controller.Common.XMLACC
{
	public class MediaOutPriceInfo {
		/// <summary>
		/// Left null by the constructor, so it is omitted when serializing and stays null after
		/// reading a document without it.
		/// </summary>
		[XmlElement( "Name" )]
		public string m_FName;
		[XmlElement( "BasePrice" )]
		public List<BasePrice> m_VBasePrice;
		[XmlElement( "MediaPrice" )]
		public List<MediaPrice> m_VMediaPrice;
		[XmlElement( "ImagePrice" )]
		public List<ImagePrice> m_VImagePrice;
		[XmlElement( "PcPrice" )]
		public List<PcPrice> m_VPcPrice;
		[XmlElement( "VideoPrice" )]
		public List<VideoPrice> m_VVideoPrice;

		[XmlAttribute( "space", Namespace = "http://www.w3.org/XML/1998/namespace" )]
		public string Space = "preserve";

		public MediaOutPriceInfo() {
			m_VBasePrice = new List<BasePrice>();
			m_VMediaPrice = new List<MediaPrice>();
			m_VImagePrice = new List<ImagePrice>();
			m_VPcPrice = new List<PcPrice>();
			m_VVideoPrice = new List<VideoPrice>();
		}
	}

}
