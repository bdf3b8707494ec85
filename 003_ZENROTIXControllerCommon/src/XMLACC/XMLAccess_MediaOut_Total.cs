/*
 * Defines the XML for aggregated results. MediaOutTotal holds a daily block and two totals blocks,
 * each made of a start date, an end date and repeated rows, plus lists of media names and
 * media-type names. ServiceTotalInfo contains MediaTotalInfo, which contains MediaTypeTotalInfo,
 * which holds one list per price kind plus play time. The five Total*Price classes share one shape
 * of sold, copied and sale lists, and TotalVideoPlayTimeCount is a flat record of three counters.
 * Constructors create the lists so missing tags read back empty, while plain string fields stay
 * null and are left out when serializing.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

//*************************
// 集計結果
//*************************
namespace ZENROTIX.Controller.Common.XMLACC
{
	public class MediaOutTotal {
		/// <summary>
		/// Element names are matched literally, so StartDate_Daly and EndDate_Daily must keep these
		/// exact spellings to round-trip existing documents.
		/// </summary>
		[XmlElement( "StartDate_Daly" )]
		public string m_FStartDate_Daly;
		[XmlElement( "EndDate_Daily" )]
		public string m_FEndDate_Daily;
		/// <summary>
		/// Daily rows sit beside their two date tags as siblings, not inside a wrapper, so the
		/// dates and rows are tied only by belonging to the same MediaOutTotal element.
		/// </summary>
		[XmlElement( "Daily" )]
		public List<Daily> m_VDaily;

		[XmlElement( "StartDate_Total1" )]
		public string m_FStartDate_Total1;
		[XmlElement( "EndDate_Total1" )]
		public string m_FEndDate_Total1;
		[XmlElement( "TotalCount1" )]
		public List<TotalCount1> m_VTotalCount1;

		[XmlElement( "StartDate_Total2" )]
		public string m_FStartDate_Total2;
		[XmlElement( "EndDate_Total2" )]
		public string m_FEndDate_Total2;
		[XmlElement( "TotalCount2" )]
		public List<TotalCount2> m_VTotalCount2;

		[XmlElement( "ListMediaName" )]
		public List<ListMediaName> m_VListMediaName;
		[XmlElement( "ListMediaTypeName" )]
		public List<ListMediaTypeName> m_VListMediaTypeName;

		/// <summary>
		/// Every class in this file carries this field, so each nested element is written with
		/// xml:space="preserve". A document that supplies another value overrides it on reading.
		/// </summary>
		[XmlAttribute( "space", Namespace = "http://www.w3.org/XML/1998/namespace" )]
		public string Space = "preserve";

		/// <summary>
		/// Only the lists are created here. The six date strings stay null until set or read, and a
		/// null one produces no element.
		/// </summary>
		public MediaOutTotal() {
			m_VDaily = new List<Daily>();

			m_VTotalCount1 = new List<TotalCount1>();
			m_VTotalCount2 = new List<TotalCount2>();

			m_VListMediaName = new List<ListMediaName>();
			m_VListMediaTypeName = new List<ListMediaTypeName>();
		}
	}

	public class ServiceTotalInfo {
		[XmlElement( "ServiceName" )]
		public string m_FServiceName;
		/// <summary>
		/// A string here, so any text is accepted on reading without numeric parsing.
		/// </summary>
		[XmlElement( "ServiceType" )]
		public string m_FServiceType;
		[XmlElement( "MediaTotalInfo" )]
		public List<MediaTotalInfo> m_VMediaTotalInfo;

		[XmlAttribute( "space", Namespace = "http://www.w3.org/XML/1998/namespace" )]
		public string Space = "preserve";

		public ServiceTotalInfo() {
			m_VMediaTotalInfo = new List<MediaTotalInfo>();
		}
	}

	public class MediaTotalInfo {
		[XmlElement( "MediaNameNo" )]
		public uint m_FMediaNameNo;
		[XmlElement( "MediaTypeTotalInfo" )]
		public List<MediaTypeTotalInfo> m_VMediaTypeTotalInfo;

		[XmlAttribute( "space", Namespace = "http://www.w3.org/XML/1998/namespace" )]
		public string Space = "preserve";

		public MediaTotalInfo() {
			m_VMediaTypeTotalInfo = new List<MediaTypeTotalInfo>();
		}
	}

	public class MediaTypeTotalInfo {
		[XmlElement( "MediaTypeNameNo" )]
		public uint m_FMediaTypeNameNo;
		[XmlElement( "TotalBasePrice" )]
		public List<TotalBasePrice> m_VTotalBasePrice;
		[XmlElement( "TotalMediaPrice" )]
		public List<TotalMediaPrice> m_VTotalMediaPrice;
		[XmlElement( "TotalImagePrice" )]
		public List<TotalImagePrice> m_VTotalImagePrice;
		[XmlElement( "TotalPcPrice" )]
		public List<TotalPcPrice> m_VTotalPcPrice;
		[XmlElement( "TotalVideoPrice" )]
		public List<TotalVideoPrice> m_VTotalVideoPrice;
		[XmlElement( "TotalVideoPlayTime" )]
		public List<TotalVideoPlayTime> m_VTotalVideoPlayTime;

		[XmlAttribute( "space", Namespace = "http://www.w3.org/XML/1998/namespace" )]
		public string Space = "preserve";

		public MediaTypeTotalInfo() {
			m_VTotalBasePrice = new List<TotalBasePrice>();
			m_VTotalMediaPrice = new List<TotalMediaPrice>();
			m_VTotalImagePrice = new List<TotalImagePrice>();
			m_VTotalPcPrice = new List<TotalPcPrice>();
			m_VTotalVideoPrice = new List<TotalVideoPrice>();
			m_VTotalVideoPlayTime = new List<TotalVideoPlayTime>();
		}
	}

	/// <summary>
	/// Same three lists as the other Total*Price classes, so in XML only the parent tag name shows
	/// which price kind a block belongs to.
	/// </summary>
	public class TotalBasePrice {
		[XmlElement( "TotalSold" )]
		public List<TotalSold> m_VTotalSold;
		[XmlElement( "TotalCopied" )]
		public List<TotalCopied> m_VTotalCopied;
		[XmlElement( "TotalSale" )]
		public List<TotalSale> m_VTotalSale;

		[XmlAttribute( "space", Namespace = "http://www.w3.org/XML/1998/namespace" )]
		public string Space = "preserve";

		public TotalBasePrice() {
			m_VTotalSold = new List<TotalSold>();
			m_VTotalCopied = new List<TotalCopied>();
			m_VTotalSale = new List<TotalSale>();
		}
	}

	public class TotalMediaPrice {
		[XmlElement( "TotalSold" )]
		public List<TotalSold> m_VTotalSold;
		[XmlElement( "TotalCopied" )]
		public List<TotalCopied> m_VTotalCopied;
		[XmlElement( "TotalSale" )]
		public List<TotalSale> m_VTotalSale;

		[XmlAttribute( "space", Namespace = "http://www.w3.org/XML/1998/namespace" )]
		public string Space = "preserve";

		public TotalMediaPrice() {
			m_VTotalSold = new List<TotalSold>();
			m_VTotalCopied = new List<TotalCopied>();
			m_VTotalSale = new List<TotalSale>();
		}
	}

	public class TotalImagePrice {
		[XmlElement( "TotalSold" )]
		public List<TotalSold> m_VTotalSold;
		[XmlElement( "TotalCopied" )]
		public List<TotalCopied> m_VTotalCopied;
		[XmlElement( "TotalSale" )]
		public List<TotalSale> m_VTotalSale;

		[XmlAttribute( "space", Namespace = "http://www.w3.org/XML/1998/namespace" )]
		public string Space = "preserve";

		public TotalImagePrice() {
			m_VTotalSold = new List<TotalSold>();
			m_VTotalCopied = new List<TotalCopied>();
			m_VTotalSale = new List<TotalSale>();
		}
	}

	public class TotalPcPrice {
		[XmlElement( "TotalSold" )]
		public List<TotalSold> m_VTotalSold;
		[XmlElement( "TotalCopied" )]
		public List<TotalCopied> m_VTotalCopied;
		[XmlElement( "TotalSale" )]
		public List<TotalSale> m_VTotalSale;

		[XmlAttribute( "space", Namespace = "http://www.w3.org/XML/1998/namespace" )]
		public string Space = "preserve";

		public TotalPcPrice() {
			m_VTotalSold = new List<TotalSold>();
			m_VTotalCopied = new List<TotalCopied>();
			m_VTotalSale = new List<TotalSale>();
		}
	}

	public class TotalVideoPrice {
		[XmlElement( "TotalSold" )]
		public List<TotalSold> m_VTotalSold;
		[XmlElement( "TotalCopied" )]
		public List<TotalCopied> m_VTotalCopied;
		[XmlElement( "TotalSale" )]
		public List<TotalSale> m_VTotalSale;

		[XmlAttribute( "space", Namespace = "http://www.w3.org/XML/1998/namespace" )]
		public string Space = "preserve";

		public TotalVideoPrice() {
			m_VTotalSold = new List<TotalSold>();
			m_VTotalCopied = new List<TotalCopied>();
			m_VTotalSale = new List<TotalSale>();
		}
	}

	/// <summary>
	/// Its uint fields are always serialized, as 0 by default. The empty constructor supplies the
	/// public parameterless one the serializer requires.
	/// </summary>
	public class TotalVideoPlayTimeCount {
		[XmlElement( "No" )]
		public uint m_FNo;
		[XmlElement( "TotalSoldCount" )]
		public uint m_FTotalSoldCount;
		[XmlElement( "TotalCopiedCount" )]
		public uint m_FTotalCopiedCount;

		[XmlAttribute( "space", Namespace = "http://www.w3.org/XML/1998/namespace" )]
		public string Space = "preserve";

		public TotalVideoPlayTimeCount() {
		}
	}
}
