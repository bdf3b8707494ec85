using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
 {
     public class ZenrotixUploadPath
     {
         [XmlAttribute("ID")]
         public string m_strID;          // ID
         [XmlText(typeof(String))]
         public string m_strPath;        // 相対パス
     }
     #region ZenrotixStartOrder : 受付開始  サービスコール:POST /order/start
     /// <summary>
	/// 受付開始  サービスコール:POST /order/start
	/// </summary>
	public class ZenrotixStartOrder
	{
		[XmlAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";
		[XmlElement("Generator")]
		public string m_strGenerator = string.Empty;
		[XmlElement("DateTime")]
		public string m_DateTime = string.Empty;
		[XmlElement("Version")]
		public string m_strVersion = string.Empty;
		[XmlElement("Result")]
		public int m_iResult = -1;
		[XmlElement("ResultLog")]
		public string m_strResultLog = string.Empty;
		/// <summary>
		/// 注文ID
		/// </summary>
		[XmlElement("OrderID")]
		public string m_strOrderID = string.Empty;	

		/// <summary>
		/// 利用部隊区分文字列
		/// </summary>
		[XmlElement("ClientName")]
		public string m_FClientName;			
		/// <summary>
		/// 出力元に指示する注文情報に対しての取引先様識別区分文字列：はがき印刷で指定
		/// </summary>
		[XmlElement("UserName")]
		public string m_UserName;			
		/// <summary>
		/// 外部オーダ番号
		/// </summary>
		[XmlElement("ExternalOrderID")]
		public string m_FExternalOrderID;	
		/// <summary>
		/// 出力機指定
		/// </summary>
		[XmlElement("PrinterGroup")]
		public string m_FPrinterGroup;		
		/// <summary>
		/// Priority
		/// </summary>
		[XmlElement("Priority")]
		public int    m_FPriority;
		/// <summary>
		/// 両面あり
		/// </summary>
		[XmlElement("BothSidePrint")]
		public int	  m_FBothSidePrint;
		/// <summary>
		/// コレート指示
		/// </summary>
		[XmlElement("Collate")]
		public int	  m_FCollate;			
		/// <summary>
		/// Copies
		/// </summary>
		[XmlElement("Copies")]
		public int	  m_FCopies;			
		/// <summary>
		/// 配布状態
		/// </summary>
		[XmlElement("DistributionType")]
		public int	  m_FDistributionType;	
		/// <summary>
		/// フレーム並び替え指示
		/// </summary>
		[XmlElement("FrameSortType")]
		public int	  m_FFrameSortType;		
		/// <summary>
		/// オーダー用紙情報フレーム部
		/// </summary>
		[XmlElement("OrderPaperInfo")]
		public List<OrderPaperInfo> m_VOrderPaperInfo;	
        
        
		/// <summary>
		/// sub
		/// </summary>
		[XmlElement("Sub")]
		public int	  m_iSub;
		public ZenrotixStartOrder()
		{
			m_VOrderPaperInfo = new List<OrderPaperInfo>();	
		}
}
#endregion

#region OrderPaperInfo

    /// <summary>
/// OrderPaperInfo
/// </summary>
public class OrderPaperInfo
{
	[XmlAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
	public string Space = "preserve";

		/// <summary>
		/// PaperNo
		/// </summary>
		[XmlElement("PaperNo")]
		public uint  m_FPaperNo;		
		/// <summary>
		/// PaperName
		/// </summary>
		[XmlElement("PaperName")]
		public string m_FPaperName;		
		/// <summary>
		/// PaperWidth
		/// </summary>
		[XmlElement("PaperWidth")]
		public uint  m_FPaperWidth;		
		/// <summary>
		/// PaperSurface
		/// </summary>
		[XmlElement("PaperSurface")]
		public uint  m_FPaperSurface;	
		/// <summary>
		/// PaperFeed
		/// </summary>
		[XmlElement("PaperFeed")]
		public int  m_FPaperFeed;		
		/// <summary>
		/// PaperLength
		/// </summary>
		[XmlElement("PaperLengthMin")]
		public int  m_FPaperLengthMin;
		/// <summary>
		/// PaperLength
		/// </summary>
		[XmlElement("PaperLengthMax")]
		public int  m_FPaperLengthMax;	
		/// <summary>
		/// Resolution
		/// </summary>
		[XmlElement("Resolution")]
		public int  m_FResolution;		
        /// <summary>
        /// ImageTone        
        /// </summary>
        [XmlElement("ImageTone")]
        public int m_FImageTone;
    }
	#endregion

    #region ZenrotixEndOrder : 受付完了  サービスコール:POST /order/end
    /// <summary>
	/// 受付完了  サービスコール:POST /order/end
	/// </summary>
	public class ZenrotixEndOrder
	{
		#region declaration
		/// <summary>
		/// Space
		/// </summary>
		[XmlAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";
		/// <summary>
		/// m_Generator
		/// </summary>
		[XmlElement("Generator")]
		public string m_strGenerator = string.Empty;
		/// <summary>
		/// m_DateTime
		/// </summary>
		[XmlElement("DateTime")]
		public string m_DateTime = string.Empty;
		/// <summary>
		/// m_Version
		/// </summary>
		[XmlElement("Version")]
		public string m_strVersion = string.Empty;
		/// <summary>
		/// m_Result
		/// </summary>
		[XmlElement("Result")]
		public int m_iResult = -1;
		/// <summary>
		/// m_ResultLog
		/// </summary>
		[XmlElement("ResultLog")]
		public string m_strResultLog = string.Empty;
		/// <summary>
		/// OrderID
		/// </summary>
		[XmlElement("OrderID")]
        public string m_VOrderID;	
		/// <summary>
		/// sub
		/// </summary>
		[XmlElement("Sub")]
		public int	  m_iSub;
		#endregion
	}
	#endregion

    #region OrderStateAdvice : 受付状態変更通知  サービスコール:POST /order/state
	/// <summary>
	/// 受付状態変更通知  サービスコール:POST /order/state
	/// </summary>
	public class OrderStateAdvice
	{
		public OrderStateAdvice()
	{
		m_VBarCodeData = new List<string>();
		m_VFinishedTime = new List<string>();
		m_VAcceptTime = new List<string>();
		m_VCustomerName = new List<string>();
		m_VCustomerTel = new List<string>();
		m_VCustomerAddress = new List<string>();
		m_VOrderInfo = new List<OrderInfo>();
	}
    /// <summary>
    /// BarCodeData
    /// </summary>
    [XmlElement("BarCodeData")]
    public List<string> m_VBarCodeData;	
    /// <summary>
    /// FinishedTime
    /// </summary>
    [XmlElement("FinishedTime")]
    public List<string> m_VFinishedTime;	
    /// <summary>
    /// DevAll
    /// </summary>
    [XmlElement("DevAll")]
    public int	  m_FDevAll;			
    /// <summary>
    /// AcceptTime
    /// </summary>
    [XmlElement("AcceptTime")]
    public List<string> m_VAcceptTime;		
    /// <summary>
    /// CustomerName
    /// </summary>
    [XmlElement("CustomerName")]
    public List<string> m_VCustomerName;	
    /// <summary>
    /// PayStatus
    /// </summary>
    [XmlElement("PayStatus")]
    public uint  m_FPayStatus;			
    /// <summary>
    /// CustomerTel
    /// </summary>
    [XmlElement("CustomerTel")]
    public List<string> m_VCustomerTel;		
    /// <summary>
    /// CustomerAddress
    /// </summary>
    [XmlElement("CustomerAddress")]
    public List<string> m_VCustomerAddress;	
    /// <summary>
    /// PrintNum
    /// </summary>
    [XmlElement("PrintNum")]
    public uint  m_FPrintNum;			
    /// <summary>
    /// FASOutput
    /// </summary>
    [XmlElement("FASOutput")]
    public uint  m_FFASOutput;			
    /// <summary>
    /// UsrCidFlg
    /// </summary>
    [XmlElement("UsrCidFlg")]
    public uint  m_FUsrCidFlg;			
    /// <summary>
    /// Space
    /// </summary>
    [XmlAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
    public string Space = "preserve";
    
    /// <summary>
    /// OrderInfo
    /// </summary>
    [XmlElement("OrderInfo")]
    public List<OrderInfo> m_VOrderInfo;		
}
	#endregion

    #region OrderInfo
	/// <summary>
	/// OrderInfo
	/// </summary>
	public class OrderInfo
	{
		public OrderInfo()
		{
			m_VOrderID = new List<string>();
		}
		/// <summary>
		/// OrderID
		/// </summary>
		[XmlElement("OrderID")]
		public List<string> m_VOrderID;	
		/// <summary>
		/// OrderPriority
		/// </summary>
		[XmlElement("OrderPriority")]
		public uint  m_FOrderPriority;		
		/// <summary>
		/// OrderStatus
		/// </summary>
		[XmlElement("OrderStatus")]
		public uint  m_FOrderStatus;		
		/// <summary>
		/// Space
		/// </summary>
		[XmlAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";
		    
	}
	#endregion

    #region ZenrotixAddFrame : 注文受付  サービスコール:POST /order/frame
    /// <summary>
	/// 注文受付  サービスコール:POST /order/frame
	/// </summary>
	public class ZenrotixAddFrame
	{
		#region Declaration
		
		/// <summary>
		/// Space
		/// </summary>
		[XmlAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";
		/// <summary>
		/// m_Generator
		/// </summary>
		[XmlElement("Generator")]
		public string m_strGenerator = string.Empty;
		/// <summary>
		/// m_DateTime
		/// </summary>
		[XmlElement("DateTime")]
		public string m_DateTime = string.Empty;
		/// <summary>
		/// m_Version
		/// </summary>
		[XmlElement("Version")]
		public string m_strVersion = string.Empty;
		/// <summary>
		/// m_Result
		/// </summary>
		[XmlElement("Result")]
		public int m_iResult = -1;
		/// <summary>
		/// m_ResultLog
		/// </summary>
		[XmlElement("ResultLog")]
		public string m_strResultLog = string.Empty;
		/// <summary>
		/// OrderID
		/// </summary>
		[XmlElement("OrderID")]
		public string m_FOrderID;		
		/// <summary>
		/// FrameNo
		/// </summary>
		[XmlElement("FrameNo")]
		public int	  m_FFrameNo;
		/// <summary>
		/// ImageFileName
		/// </summary>
		[XmlElement("ImageFileName")]
        public string m_FImageFileName;
        /// <summary>
        /// ImageFilePath
        /// </summary>
        [XmlElement("ImageFilePath")]
        public string m_FImageFilePath;
        /// <summary>
        /// Copies
        /// </summary>
        [XmlElement("Copies")]
        public int	  m_FCopies;			
		/// <summary>
		/// PaperNo
		/// </summary>
		[XmlElement("PaperNo")]
		public int	  m_FPaperNo;			
        /// <summary>
		/// PaperLength
		/// </summary>
		[XmlElement("PaperLength")]
		public int	  m_FPaperLength;
		/// <summary>
		/// BorderWidth
		/// </summary>
		[XmlElement("BorderWidth")]
		public int	  m_FBorderWidth;		
		/// <summary>
		/// PaperFitting
		/// </summary>
		[XmlElement("PaperFitting")]
		public string m_FPaperFitting;
        /// <summary>
        /// CmsFlag
        /// </summary>
        [XmlElement("CmsFlag")]
        public string m_FCmsFlag;
        /// <summary>
        /// Backprint1
        /// </summary>
        [XmlElement("Backprint1")]
        public string m_FBackprint1;
        /// <summary>
        /// Backprint2
        /// </summary>
        [XmlElement("Backprint2")]
        public string m_FBackprint2;
        /// <summary>
        /// BlankImage
        /// </summary>
        [XmlElement("BlankImage")]
        public int	  m_FBlankImage;		
        /// <summary>
        /// BothSidePrint
        /// </summary>
        [XmlElement("BothSidePrint")]
        public int	  m_FBothSidePrint;	
        /// <summary>
        /// CollateFrame
        /// </summary>
        [XmlElement("CollateFrame")]
        public int	  m_FCollateFrame;	
        /// <summary>
        /// PrinterUnitNo
        /// </summary>
        [XmlElement("PrinterUnitNo")]
        public int    m_FPrinterUnitNo;    // 出力ユニット番号指示
        /// <summary>
        /// NoImageProcessing
        /// </summary>
        [XmlElement("NoImageProcessing")]
        public int    m_FNoImageProcessing;
        /// <summary>
		/// VirtualPaperWidth
		/// </summary>
		[XmlElement("VirtualPaperWidth")]
		public int	  m_FVirtualPaperWidth;
		/// <summary>
		/// ExposureCorrection
		/// </summary>
		[XmlElement("ExposureCorrection")]
		public int    m_FExposureCorrection;
		/// <summary>
		/// PrintQuality
		/// </summary>
		[XmlElement("PrintQuality")]
		public int    m_FPrintQuality;
		
        /// <summary>
		/// ImageInfo
		/// </summary>
		[XmlElement("ImageInfo")]
        public List<ImageInfo> m_VImageInfo;
        #endregion
        /// <summary>
        /// sub
        /// </summary>
        [XmlElement("Sub")]
        public int    m_iSub;
        public ZenrotixAddFrame()
		{
			m_VImageInfo = new List<ImageInfo>();
		}
	}
	#endregion

    #region ImageInfo
	/// <summary>
	/// ImageInfo
	/// </summary>
	public class ImageInfo
	{
		[XmlAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";
		/// <summary>
		/// SizeX
		/// </summary>
		[XmlElement("SizeX")]
		public int	  m_FSizeX;	
		/// <summary>
		/// SizeY
		/// </summary>
		[XmlElement("SizeY")]
		public int	  m_FSizeY;		
		/// <summary>
		/// WorkColorSpace
		/// </summary>
        [XmlElement("WorkColorSpace")]
        public List<int> m_VWorkColorSpace;	
	}
	#endregion

    #region ZenrotixPrinterInfo : 出力機情報取得  サービスコール:GET /PrinterInfo
	/// <summary>
	/// 出力機情報取得  サービスコール:GET /PrinterInfo
	/// </summary>
	public class ZenrotixPrinterInfo
	{
		[XmlElement("Generator")]
		public string m_Generator;
		[XmlElement("DateTime")]
		public string m_DateTime;
		[XmlElement("Version")]
		public string m_Version;
		[XmlElement("Result")]
		public int m_iResult;
		[XmlElement("ResultLog")]
		public string m_ResultLog;
		[XmlElement("PrinterInfo")]
		public List<PrinterInfo> m_VPrinterInfo;	
		[XmlAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";
		public ZenrotixPrinterInfo()
		{
			m_VPrinterInfo = new List<PrinterInfo>();
		}
	}
	#endregion

    #region class PrinterInfo
    /// <summary>
	/// class PrinterInfo
	/// </summary>
	public class PrinterInfo
	{
		/// <summary>
		/// PrinterGroup
		/// </summary>
		[XmlElement("PrinterGroup")]
		public string m_PrinterGroup;		
		/// <summary>
		/// PrinterName
		/// </summary>
		[XmlElement("PrinterName")]
		public string m_PrinterName;		
		/// <summary>
		/// PrinterState
		/// </summary>
		[XmlElement("PrinterState")]
		public int	  m_PrinterState;		
		/// <summary>
		/// ReceptionState
		/// </summary>
		[XmlElement("ReceptionState")]
		public int	  m_ReceptionState;	
		/// <summary>
		/// IsDuplexPrinter
		/// </summary>
		[XmlElement("IsDuplexPrinter")]
		public int	  m_IsDuplexPrinter;	
		/// <summary>
		/// PaperInfo
		/// </summary>
		[XmlElement("PaperInfo")]
		public List<PaperInfo> m_VPaperInfo;	
		[XmlAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";
		public PrinterInfo()
		{
			m_VPaperInfo = new List<PaperInfo>();	
		}
	}
	#endregion

    #region class PaperInfo
    /// <summary>
	/// class PaperInfo
	/// </summary>
	public class PaperInfo
	{
		/// <summary>
		/// PaperName
		/// </summary>
		[XmlElement("PaperName")]
		public List<string> m_VPaperName;		
		/// <summary>
		/// PaperWidth
		/// </summary>
		[XmlElement("PaperWidth")]
		public uint  m_PaperWidth;			
		/// <summary>
		/// PaperSurface
		/// </summary>
		[XmlElement("PaperSurface")]
		public uint  m_PaperSurface;		
		/// <summary>
		/// PaperFeed
		/// </summary>
		[XmlElement("PaperFeed")]
		public uint  m_PaperFeed;			
		/// <summary>
		/// PaperRemain
		/// </summary>
		[XmlElement("PaperRemain")]
		public uint  m_PaperRemain;			
		/// <summary>
		/// Magzine
		/// </summary>
		[XmlElement("Magazine")]
		public int	  m_Magzine;			
		/// <summary>
		/// Borderless
		/// </summary>
		[XmlElement("Borderless")]
		public int	  m_Borderless;			
		/// <summary>
		/// Resolution
		/// </summary>
		[XmlElement("Resolution")]
		public List<Resolution> m_VResolution;	
		[XmlAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";
		public PaperInfo()
		{
			m_VResolution = new List<Resolution>();	
		}
	}
	#endregion

    #region class Resolution
    /// <summary>
	/// class Resolution
	/// </summary>
	public class Resolution
	{
		/// <summary>
		/// PaperResolution
		/// </summary>
		[XmlElement("PaperResolution")]
		public string m_PaperResolution;	
		/// <summary>
		/// PaperLengthMin
		/// </summary>
		[XmlElement("PaperLengthMin")]
		public string m_PaperLengthMin;		
		/// <summary>
		/// PaperLengthMax
		/// </summary>
		[XmlElement("PaperLengthMax")]
		public string m_PaperLengthMax;		
		/// <summary>
		/// Allocation
		/// </summary>
		[XmlElement("Allocation")]
		public List<Allocation> m_VAllocation;		
		[XmlAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";
		public Resolution()
		{
			m_VAllocation = new List<Allocation>();	
		}
	}
	#endregion

    #region class Allocation
    /// <summary>
	/// class Allocation
	/// </summary>
	public class Allocation
	{	
		/// <summary>
		/// PaperLengthMin
		/// </summary>
		[XmlElement("PaperLengthMin")]
		public string m_PaperLengthMin;		
		/// <summary>
		/// PaperLengthMax
		/// </summary>
		[XmlElement("PaperLengthMax")]
		public string m_PaperLengthMax;		
		/// <summary>
		/// AllocationTop
		/// </summary>
		[XmlElement("AllocationTop")]
		public int	  m_AllocationTop;		
		/// <summary>
		/// AllocationBottom
		/// </summary>
		[XmlElement("AllocationBottom")]
		public int	  m_AllocationBottom;	
		/// <summary>
		/// AllocationLeft
		/// </summary>
		[XmlElement("AllocationLeft")]
		public int	  m_AllocationLeft;		
		/// <summary>
		/// AllocationRight
		/// </summary>
		[XmlElement("AllocationRight")]
		public int	  m_AllocationRight;	
		[XmlAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";
	}
	#endregion

	#region PRICEXML
	/// <summary>
	/// PRICEXML
	/// </summary>
	public class PRICEXML
	{
		[XmlAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";
		public PRICEXML()
		{
			m_VPrintPriceSetting = new List<PrintPriceSetting>();	
			m_VInputMediaExtraChargeSetting = new List<InputMediaExtraChargeSetting>();	
			m_VIndexPrintPriceSetting = new List<IndexPrintPriceSetting>();	
			m_FStandardPriceSetting = new StandardPriceSetting();	
		}
		/// <summary>
		/// TalmevexXMLVersion
		/// </summary>
		[XmlElement("TalmevexXMLVersion")]
		public uint m_FTalmevexXMLVersion;	
		/// <summary>
		/// PrintPriceSetting
		/// </summary>
		[XmlElement("PrintPriceSetting")]
		public List<PrintPriceSetting> m_VPrintPriceSetting;	
		/// <summary>
		/// InputMediaExtraChargeSetting
		/// </summary>
		[XmlElement("InputMediaExtraChargeSetting")]
		public List<InputMediaExtraChargeSetting> m_VInputMediaExtraChargeSetting;	
		/// <summary>
		/// IndexPrintPriceSetting
		/// </summary>
		[XmlElement("IndexPrintPriceSetting")]
		public List<IndexPrintPriceSetting> m_VIndexPrintPriceSetting;		
		/// <summary>
		/// StandardPriceSetting
		/// </summary>
		[XmlElement("StandardPriceSetting")]
		public StandardPriceSetting m_FStandardPriceSetting;		
	}
	#endregion

    #region PrintPriceSetting
	/// <summary>
	/// PrintPriceSetting
	/// </summary>	
	public class PrintPriceSetting
	{
		[XmlAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";
		public PrintPriceSetting()
		{
			m_VPrintKind = new List<PrintKind>();	
		}
		/// <summary>
		/// PrintChNo
		/// </summary>
		[XmlElement("PrintChNo")]
		public uint m_FPrintChNo;	
		/// <summary>
		/// PrintKind
		/// </summary>
        [XmlElement("PrintKind")]
        public List<PrintKind> m_VPrintKind;	
	}
	#endregion

    #region PrintKind
	/// <summary>
	/// PrintKind
	/// </summary>
	public class PrintKind
	{
		/// <summary>
		/// Print_Info.Print_Kind (0 normal print, 3 edit print) and Templete_Kind (4 index template,
		/// eTEMPLETE_KIND) values the order manager compares with; APS follows them.
		/// </summary>
		public const uint SINGLE = 0;
		public const uint TEMPLATE = 3;
		public const uint INDEX = 4;
		public const uint APS = 5;

		public PrintKind()
		{
			m_VPrintPriceType = new List<PrintPriceType>();
		}
		/// <summary>
		/// PrintKindNo
		/// </summary>
        [XmlElement("PrintKindNo")]
        public uint m_FPrintKindNo;	
		/// <summary>
		/// PrintPriceType
		/// </summary>
        [XmlElement("PrintPriceType")]
        public List<PrintPriceType> m_VPrintPriceType;	
		/// <summary>
		/// Space
		/// </summary>
		[XmlAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";
	}
	#endregion

    #region PrintPriceType
	/// <summary>
	/// PrintPriceType
	/// </summary>
	public class PrintPriceType
	{
		/// <summary>
		/// PriceKindNo
		/// </summary>
		[XmlElement("PriceKindNo")]
		public uint m_FPriceKindNo;		
		/// <summary>
		/// Dev_Print
		/// </summary>
		[XmlElement("Dev_Print")]
		public uint m_FDev_Print;			
		/// <summary>
		/// Re_order
		/// </summary>
		[XmlElement("Re_order")]
		public uint m_FRe_order;			
		/// <summary>
		/// Space
		/// </summary>
		[XmlAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";
	}
	#endregion

    #region InputMediaExtraChargeSetting
	/// <summary>
	/// InputMediaExtraChargeSetting
	/// </summary>	
	public class InputMediaExtraChargeSetting
	{
		[XmlAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";
		public InputMediaExtraChargeSetting()
		{
			m_VInputMediaName = new List<string>();	
			m_VInputMediaKind = new List<InputMediaKind>();	
		}		
		/// <summary>
		/// InputMediaName
		/// </summary>
		[XmlElement("InputMediaName")]
		public List<string> m_VInputMediaName;	
		/// <summary>
		/// InputMediaListNo
		/// </summary>
		[XmlElement("InputMediaListNo")]
		public uint m_FInputMediaListNo;		
		/// <summary>
		/// InputMediaKind
		/// </summary>
        [XmlElement("InputMediaKind")]
        public List<InputMediaKind> m_VInputMediaKind;		
	}
	#endregion

    #region InputMediaKind
	/// <summary>
	/// InputMediaKind
	/// </summary>
	public class InputMediaKind
	{
		public InputMediaKind()
		{
			m_VInputMediaPriceType = new List<InputMediaPriceType>();	
		}
		/// <summary>
		/// InputMediaKindNo
		/// </summary>
        [XmlElement("InputMediaKindNo")]
        public uint m_FInputMediaKindNo;	
		/// <summary>
		/// InputMediaPriceType
		/// </summary>
        [XmlElement("InputMediaPriceType")]
        public List<InputMediaPriceType> m_VInputMediaPriceType;		
		/// <summary>
		/// Space
		/// </summary>
		[XmlAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";
	}
	#endregion

    #region InputMediaPriceType
	/// <summary>
	/// InputMediaPriceType
	/// </summary>
	public class InputMediaPriceType
	{
		/// <summary>
		/// PriceKindNo
		/// </summary>
		[XmlElement("PriceKindNo")]
		public uint m_FPriceKindNo;		
		/// <summary>
		/// A_Price
		/// </summary>
		[XmlElement("A_Price")]
		public uint m_FA_Price;			
		/// <summary>
		/// B_Price
		/// </summary>
		[XmlElement("B_Price")]
		public uint m_FB_Price;			
		/// <summary>
		/// C_Price
		/// </summary>
		[XmlElement("C_Price")]
		public uint m_FC_Price;	
		/// <summary>
		/// Space
		/// </summary>
		[XmlAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";
	}
	#endregion

    #region IndexPrintPriceSetting
	/// <summary>
	/// IndexPrintPriceSetting
	/// </summary>
	public class IndexPrintPriceSetting
	{
		[XmlAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";
		public IndexPrintPriceSetting()
		{
			m_VIndexKind = new List<string>();	
			m_VIndexPrintKind = new List<IndexPrintKind>();	
		}				
		/// <summary>
		/// IndexKind
		/// </summary>
		[XmlElement("IndexKind")]
		public List<string> m_VIndexKind;			
		/// <summary>
		/// IndexPrintKind
		/// </summary>
        [XmlElement("IndexPrintKind")]
        public List<IndexPrintKind> m_VIndexPrintKind;			
	}
	#endregion

    #region IndexPrintKind
	/// <summary>
	/// IndexPrintKind
	/// </summary>
	public class IndexPrintKind
	{
		public IndexPrintKind()
		{
			m_VIndexPrintPriceType = new List<IndexPrintPriceType>();	
		}
		/// <summary>
		/// IndexPrintKindNo
		/// </summary>
        [XmlElement("IndexPrintKindNo")]
        public uint m_FIndexPrintKindNo;	
		/// <summary>
		/// IndexPrintPriceType
		/// </summary>
        [XmlElement("IndexPrintPriceType")]
        public List<IndexPrintPriceType> m_VIndexPrintPriceType;		
		/// <summary>
		/// Space
		/// </summary>
		[XmlAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";
	}
	#endregion

    #region IndexPrintPriceType
	/// <summary>
	/// IndexPrintPriceType
	/// </summary>
	public class IndexPrintPriceType
	{
		public IndexPrintPriceType()
		{
			m_VDev_Print = new List<uint>();	
			m_VRe_order = new List<uint>();
			m_VPrice = new List<uint>();
		}
		/// <summary>
		/// PriceKindNo
		/// </summary>
		[XmlElement("PriceKindNo")]
		public uint m_FPriceKindNo;		
		/// <summary>
		/// Dev_Print
		/// </summary>
        [XmlElement("Dev_Print")]
        public List<uint> m_VDev_Print;	
		/// <summary>
		/// Re_order
		/// </summary>
        [XmlElement("Re_order")]
        public List<uint> m_VRe_order;		
		/// <summary>
		/// Price
		/// </summary>
        [XmlElement("Price")]
        public List<uint> m_VPrice;		
		/// <summary>
		/// Space
		/// </summary>
		[XmlAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";
	}
	#endregion

    #region StandardPriceSetting
	/// <summary>
	/// StandardPriceSetting
	/// </summary>
	public class StandardPriceSetting
	{	
		public StandardPriceSetting()
		{
			m_VAutoInputMedeiaExtraCharge = new List<uint>();	
		}	
		/// <summary>
		/// TaxRate
		/// </summary>
		[XmlElement("TaxRate")]
		public uint m_FTaxRate;		
		/// <summary>
		/// Fractions
		/// </summary>
		[XmlElement("Fractions")]
		public uint m_FFractions;		
		/// <summary>
		/// DecimalPointPosition
		/// </summary>
		[XmlElement("DecimalPointPosition")]
		public uint m_FDecimalPointPosition;		
		/// <summary>
		/// GroupingSymbol
		/// </summary>
		[XmlElement("GroupingSymbol")]
		public uint m_FGroupingSymbol;		
		/// <summary>
		/// PricingSheets
		/// </summary>
		[XmlElement("PricingSheets")]
		public uint m_FPricingSheets;		
		/// <summary>
		/// TaxProcessing
		/// </summary>
		[XmlElement("TaxProcessing")]
		public uint m_FTaxProcessing;		
		/// <summary>
		/// AutoInputMedeiaExtraCharge
		/// </summary>
		[XmlElement("AutoInputMedeiaExtraCharge")]
		public List<uint> m_VAutoInputMedeiaExtraCharge;
		[XmlAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";
	}
	#endregion

    #region SwitcherInfo
	/// <summary>
	/// SwitcherInfo
	/// </summary>
	public class SwitcherInfo
	{
		[XmlAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";
		public SwitcherInfo()
		{
			m_VBlinkInfo = new List<BlinkInfo>();	
		}		
		/// <summary>
		/// TalmevexXMLVersion
		/// </summary>		
		[XmlElement("TalmevexXMLVersion")]
		public uint m_FTalmevexXMLVersion;
		/// <summary>
		/// BlinkInfo
		/// </summary>
		[XmlElement("BlinkInfo")]
		public List<BlinkInfo> m_VBlinkInfo;		
	}
	#endregion

    #region class BlinkInfo
	/// <summary>
	/// class BlinkInfo
	/// </summary>
	public class BlinkInfo
	{
		[XmlAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";
		public BlinkInfo()
		{
			m_VModuleName = new List<string>();								
		}
		/// <summary>
		/// ModuleName
		/// </summary>
		[XmlElement("ModuleName")]
		public List<string> m_VModuleName;					
	}
	#endregion

    #region TOTALXML
	/// <summary>
	/// TOTALXML
	/// </summary>
	public class TOTALXML
	{
		[XmlAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";
		public TOTALXML()
		{
			m_FPrint = new Print();			
			m_FInputMediaExtra = new InputMediaExtra();			
			m_FIndexPrint = new IndexPrint();			
			m_FSpecial = new Special();		
		}
		/// <summary>
		/// TalmevexXMLVersion
		/// </summary>
		[XmlElement("TalmevexXMLVersion")]
		public uint m_FTalmevexXMLVersion;	
		/// <summary>
		/// Type
		/// </summary>
		[XmlElement("Type")]
		public uint m_FType;		
		/// <summary>
		/// TimeStart
		/// </summary>
		[XmlElement("TimeStart")]
		public string m_FTimeStart;		
		/// <summary>
		/// TimeGet
		/// </summary>
		[XmlElement("TimeGet")]
		public string m_FTimeGet;
		/// <summary>
		/// ReOrder
		/// </summary>
		[XmlElement("ReOrder")]
		public uint m_FReOrder;			
		/// <summary>
		/// Tax
		/// </summary>
		[XmlElement("Tax")]
		public uint m_FTax;			
		/// <summary>
		/// Print
		/// </summary>
		[XmlElement("Print")]
		public Print m_FPrint;			
		/// <summary>
		/// InputMediaExtra
		/// </summary>
		[XmlElement("InputMediaExtra")]
		public InputMediaExtra m_FInputMediaExtra;		
		/// <summary>
		/// IndexPrint
		/// </summary>
		[XmlElement("IndexPrint")]
		public IndexPrint m_FIndexPrint;			
		/// <summary>
		/// Special
		/// </summary>
		[XmlElement("Special")]
		public Special m_FSpecial;			
	}
	#endregion

	#region class Print
	/// <summary>
	/// class Print
	/// </summary>
	public class Print
	{
		[XmlAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";
		public Print()
		{
			m_VPrintCH = new List<PrintCH>();			
		}
		/// <summary>
		/// PrintCH
		/// </summary>
		[XmlElement("PrintCH")]
		public List<PrintCH> m_VPrintCH;
	}
	#endregion

    #region PrintCH
	/// <summary>
	/// PrintCH
	/// </summary>
	public class PrintCH
	{
		[XmlAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";
		public PrintCH()
		{
			m_VTotalPrintInputMediaKind = new List<TotalPrintInputMediaKind>();			
		}
		/// <summary>
		/// PrintCHNo
		/// </summary>
		[XmlElement("PrintCHNo")]
		public uint m_FPrintCHNo;		
		/// <summary>
		/// TotalPrintInputMediaKind
		/// </summary>
		[XmlElement("TotalPrintInputMediaKind")]
		public List<TotalPrintInputMediaKind> m_VTotalPrintInputMediaKind;
	}
	#endregion

    #region TotalPrintInputMediaKind
	/// <summary>
	/// TotalPrintInputMediaKind
	/// </summary>
	public class TotalPrintInputMediaKind
	{
		[XmlAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";
		public TotalPrintInputMediaKind()
		{
			m_VTotalPrintKind = new List<TotalPrintKind>();			
		}
		/// <summary>
		/// TotalPrintInputMediaKindNo
		/// </summary>
		[XmlElement("TotalPrintInputMediaKindNo")]
		public uint m_FTotalPrintInputMediaKindNo;		
		/// <summary>
		/// TotalPrintKind
		/// </summary>
		[XmlElement("TotalPrintKind")]
		public List<TotalPrintKind> m_VTotalPrintKind;
	}
	#endregion

    #region TotalPrintKind
	/// <summary>
	/// TotalPrintKind
	/// </summary>
	public class TotalPrintKind
	{
		[XmlAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";
		public TotalPrintKind()
		{
			m_VTotalPrintPriceType = new List<TotalPrintPriceType>();			
		}
		/// <summary>
		/// TotalPrintKindNo
		/// </summary>
		[XmlElement("TotalPrintKindNo")]
		public uint m_FTotalPrintKindNo;		
		/// <summary>
		/// TotalPrintPriceType
		/// </summary>
		[XmlElement("TotalPrintPriceType")]
		public List<TotalPrintPriceType> m_VTotalPrintPriceType;
	}
	#endregion

    #region TotalPrintPriceType
	/// <summary>
	/// TotalPrintPriceType
	/// </summary>
	public class TotalPrintPriceType
	{
		[XmlAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";
		/// <summary>
		/// TotalPrintPriceTypeNo
		/// </summary>
		[XmlElement("TotalPrintPriceTypeNo")]
		public uint m_FTotalPrintPriceTypeNo;		
		/// <summary>
		/// Sold
		/// </summary>
		[XmlElement("Sold")]
		public uint m_FSold;		
		/// <summary>
		/// Printed
		/// </summary>
		[XmlElement("Printed")]
		public uint m_FPrinted;		
		/// <summary>
		/// Sales
		/// </summary>
		[XmlElement("Sales")]
		public uint m_FSales;			
	}
	#endregion

    #region InputMediaExtra
	/// <summary>
	/// InputMediaExtra
	/// </summary>
	public class InputMediaExtra
	{
		[XmlAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";
		public InputMediaExtra()
		{
			m_VInputMediaExtraKind = new List<InputMediaExtraKind>();			
		}		
		/// <summary>
		/// InputMediaExtraKind
		/// </summary>
		[XmlElement("InputMediaExtraKind")]
		public List<InputMediaExtraKind> m_VInputMediaExtraKind;	
	}
	#endregion

    #region InputMediaExtraKind
	/// <summary>
	/// InputMediaExtraKind
	/// </summary>
	public class InputMediaExtraKind
	{
		[XmlAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";
		public InputMediaExtraKind()
		{
			m_VInputMediaExtraPriceType = new List<InputMediaExtraPriceType>();			
		}
		/// <summary>
		/// InputMediaExtraKindNo
		/// </summary>
		[XmlElement("InputMediaExtraKindNo")]
		public uint m_FInputMediaExtraKindNo;		
		/// <summary>
		/// InputMediaExtraPriceType
		/// </summary>
		[XmlElement("InputMediaExtraPriceType")]
		public List<InputMediaExtraPriceType> m_VInputMediaExtraPriceType;
	}
	#endregion

    #region InputMediaExtraPriceType
	/// <summary>
	/// InputMediaExtraPriceType
	/// </summary>
	public class InputMediaExtraPriceType
	{
		[XmlAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";
		/// <summary>
		/// InputMediaExtraPriceTypeNo
		/// </summary>
		[XmlElement("InputMediaExtraPriceTypeNo")]
		public uint m_FInputMediaExtraPriceTypeNo;		
		/// <summary>
		/// Sold
		/// </summary>
		[XmlElement("Sold")]
		public uint m_FSold;		
		/// <summary>
		/// Printed
		/// </summary>
		[XmlElement("Printed")]
		public uint m_FPrinted;		
		/// <summary>
		/// Sales
		/// </summary>
		[XmlElement("Sales")]
		public uint m_FSales;			
	}
	#endregion

    #region class IndexPrint
	/// <summary>
	/// class IndexPrint
	/// </summary>
	public class IndexPrint
	{
		[XmlAttribute(AttributeName="space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";
		public IndexPrint()
		{
			m_VTotalIndexPrintKind = new List<TotalIndexPrintKind>();			
		}
		/// <summary>
		/// TotalIndexPrintKind
		/// </summary>
		[XmlElement("TotalIndexPrintKind")]
		public List<TotalIndexPrintKind> m_VTotalIndexPrintKind;			
	}
	#endregion
 }
