/*
 * Defines the XML-mapped classes that XmlSerializer reads and writes for printer capabilities,
 * paper and resolution layouts, bulk-upload settings, raw-extension lists and the file-based
 * messages exchanged with the Dispenser, plus a small result holder for composite images. Each
 * mapped class pairs public fields with explicit XML element names, so the element name string,
 * not the field name, is what appears in a file. The names must match existing files exactly,
 * including spellings such as SupportResolusion or Initailize, because matching is case-sensitive.
 * CXmlCtrlBase<T> ties one of these classes to a file path and a reader-writer lock shared by
 * every instance with the same T.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Threading;
using System.IO;

namespace ZENROTIX.Controller.Common.XMLACC
{
    /// <summary>
    /// Printer information tree; most members are lists of repeated elements, and nested lists of
    /// Image_Info, PrinterExSetting_Info, PaperType_Info and Paper_Info carry the deeper structure.
    /// </summary>
    public class Printers_Info
    {
        /// <summary>
        /// XmlElement on a List writes each item as its own sibling element with no wrapper, so a
        /// list holding two addresses writes two IPAddress elements directly inside the parent, and
        /// reading appends one item per matching element.
        /// </summary>
        [XmlElement("IPAddress")]
        public List<String> m_VIPAddress;
        [XmlElement("MachineTypeName")]
        public List<String> m_VMachineTypeName;
        [XmlElement("Soft_Info")]
        public List<String> m_VSoft_Info;
        [XmlElement("SerialNumber")]
        public List<String> m_VSerialNumber;
        [XmlElement("SupportResolusion")]
        public List<Int32> m_VSupportResolusion;
        /// <summary>
        /// Unlike most members, this is a single int, so only one IF_Kind element is expected; if
        /// the element is missing on read, the field keeps 0.
        /// </summary>
        [XmlElement("IF_Kind")]
        public int m_FIF_Kind;
        [XmlElement("IF_Version")]
        public List<String> m_VIF_Version;
        [XmlElement("NPS_Kind")]
        public List<Int32> m_VNPS_Kind;
        [XmlElement("PrinterIF_Kind")]
        public List<Int32> m_VPrinterIF_Kind;
        [XmlElement("PluginID")]
        public List<Int32> m_VPluginID;
        /// <summary>
        /// This flag list is UInt32 while the other flag lists are Int32, so a negative value in
        /// this element makes deserialization fail instead of loading.
        /// </summary>
        [XmlElement("IsProPrinter")]
        public List<UInt32> m_VIsProPrinter;
        [XmlElement("MacAddress")]
        public List<String> m_VMacAddress;
        /// <summary>
        /// A single int like m_FIF_Kind, not a list; it defaults to 0 when the element is absent.
        /// </summary>
        [XmlElement("IsExist")]
        public int m_FIsExist;
        [XmlElement("CvpLineNum")]
        public List<Int32> m_VCvpLineNum;
        [XmlElement("IsAbleRot90")]
        public List<Int32> m_VIsAbleRot90;
        [XmlElement("Custom_MachineTypeName")]
        public List<String> m_VCustom_MachineTypeName;
        [XmlElement("UnitNo")]
        public List<Int32> m_VUnitNo;
        [XmlElement("GroupName")]
        public List<String> m_VGroupName;
        [XmlElement("IsMasterPrinter")]
        public List<Int32> m_VIsMasterPrinter;
        [XmlElement("MachineTypeID")]
        public List<Int32> m_VMachineTypeID;
        [XmlElement("MachinTypeForProfile")]
        public List<Int32> m_VMachinTypeForProfile;
        [XmlElement("Individual")]
        public List<String> m_VIndividual;
        [XmlElement("PaperSetupInfo")]
        public List<Int32> m_VPaperSetupInfo;
        [XmlElement("SetupAlgorithm")]
        public List<Int32> m_VSetupAlgorithm;
        [XmlElement("IsDuplexPrinter")]
        public List<Int32> m_VIsDuplexPrinter;
        [XmlElement("OriginalMachineTypeName")]
        public List<String> m_VOriginalMachineTypeName;
        [XmlElement("IsDispenserConnect")]
        public List<Int32> m_VIsDispenserConnect;
        [XmlElement("DispenserMachineNo")]
        public List<Int32> m_VDispenserMachineNo;
        [XmlElement("OdrSortMethod")]
        public List<Int32> m_VOdrSortMethod;

        /// <summary>
        /// Nested objects are serialized with their own fields and their own xml:space attribute,
        /// so one printer element can hold several Paper_Info elements, and each of those can hold
        /// Resol_Info and Allocation_Info elements below it.
        /// </summary>
        [XmlElement("Image_Info")]
        public List<Image_Info> m_VImage_Info;
        [XmlElement("PrinterExSetting_Info")]
        public List<PrinterExSetting_Info> m_VPrinterExSetting_Info;
        [XmlElement("PaperType_Info")]
        public List<PaperType_Info> m_VPaperType_Info;
        [XmlElement("Paper_Info")]
        public List<Paper_Info> m_VPaper_Info;
        /// <summary>
        /// Written as the standard xml:space attribute with value "preserve", which tells XML
        /// readers to keep whitespace in element content; every mapped class in this file declares
        /// the same attribute field.
        /// </summary>
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";

        /// <summary>
        /// Every list is created here, so callers can Add to or count any list right after
        /// construction or deserialization without null checks; a list left empty simply writes no
        /// elements.
        /// </summary>
        public Printers_Info()
        {
            m_VIPAddress = new List<String>();
            m_VMachineTypeName = new List<String>();
            m_VSoft_Info = new List<String>();
            m_VSerialNumber = new List<String>();
            m_VSupportResolusion = new List<Int32>();
            m_VIF_Version = new List<String>();
            m_VNPS_Kind = new List<Int32>();
            m_VPrinterIF_Kind = new List<Int32>();
            m_VPluginID = new List<Int32>();
            m_VIsProPrinter = new List<UInt32>();
            m_VMacAddress = new List<String>();
            m_VCvpLineNum = new List<Int32>();            
            m_VIsAbleRot90 = new List<Int32>();
            m_VCustom_MachineTypeName = new List<String>();
            m_VUnitNo = new List<Int32>();
            m_VGroupName = new List<String>();
            m_VIsMasterPrinter = new List<Int32>();
            m_VMachineTypeID = new List<Int32>();
            m_VMachinTypeForProfile = new List<Int32>();
            m_VIndividual = new List<String>();
            m_VPaperSetupInfo = new List<Int32>();
            m_VSetupAlgorithm = new List<Int32>();
            m_VIsDuplexPrinter = new List<Int32>();
            m_VOriginalMachineTypeName = new List<String>();
            m_VIsDispenserConnect = new List<Int32>();
            m_VDispenserMachineNo = new List<Int32>();
            m_VOdrSortMethod = new List<Int32>();
            m_VImage_Info = new List<Image_Info>();
            m_VPrinterExSetting_Info = new List<PrinterExSetting_Info>();
            m_VPaperType_Info = new List<PaperType_Info>();
            m_VPaper_Info = new List<Paper_Info>();
        }
    }

    /// <summary>
    /// Supported image formats; each format has a value list and a matching _Tone list, both
    /// repeated elements of the same kind as in Printers_Info.
    /// </summary>
    public class Image_Info
    {
        [XmlElement("Jpeg")]
        public List<Int32> m_VJpeg;
        [XmlElement("Jpeg_Tone")]
        public List<Int32> m_VJpeg_Tone;
        [XmlElement("Bitmap")]
        public List<Int32> m_VBitmap;
        [XmlElement("Bitmap_Tone")]
        public List<Int32> m_VBitmap_Tone;
        [XmlElement("RAW24")]
        public List<Int32> m_VRAW24;
        [XmlElement("RAW24_Tone")]
        public List<Int32> m_VRAW24_Tone;
        [XmlElement("RAW48_BGR_UPPER12LSB")]
        public List<Int32> m_VRAW48_BGR_UPPER12LSB;
        [XmlElement("RAW48_BGR_UPPER12LSB_Tone")]
        public List<Int32> m_VRAW48_BGR_UPPER12LSB_Tone;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";

        public Image_Info()
        {
            m_VJpeg = new List<Int32>();
            m_VJpeg_Tone = new List<Int32>();
            m_VBitmap = new List<Int32>();
            m_VBitmap_Tone = new List<Int32>();
            m_VRAW24 = new List<Int32>();
            m_VRAW24_Tone = new List<Int32>();
            m_VRAW48_BGR_UPPER12LSB = new List<Int32>();
            m_VRAW48_BGR_UPPER12LSB_Tone = new List<Int32>();
        }
    }

    /// <summary>
    /// Two scalar settings with no lists, so the implicit parameterless constructor is enough;
    /// missing elements read as 0.
    /// </summary>
    public class PrinterExSetting_Info
    {
        [XmlElement("PrinterEx_Order")]
        public int m_FPrinterEx_Order;
        [XmlElement("PrinterEx_Frame")]
        public int m_FPrinterEx_Frame;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";
    }

    /// <summary>
    /// Paper type entry; the two strings stay null if their elements are missing, so readers of
    /// m_FPaperTypeName or m_FProfilePath should expect null.
    /// </summary>
    public class PaperType_Info
    {
        [XmlElement("PaperType")]
        public int m_FPaperType;
        [XmlElement("PaperTypeCode")]
        public int m_FPaperTypeCode;
        [XmlElement("PaperTypeName")]
        public String m_FPaperTypeName;
        [XmlElement("ProfilePath")]
        public String m_FProfilePath;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";
    }

    /// <summary>
    /// Paper description with its resolution list; each Resol_Info in turn holds Allocation_Info
    /// margins by length range.
    /// </summary>
    public class Paper_Info
    {
        /// <summary>
        /// Feed values; feed 0 gives the real paper width.
        /// </summary>
        public enum FEED
        {
            RIGHT_SEND = 0,
        }

        [XmlElement("PaperName")]
        public String m_FPaperName;
        [XmlElement("Wide")]
        public Int32 m_FWide;
        [XmlElement("Surface")]
        public List<Int32> m_VSurface;
        [XmlElement("Remain")]
        public Int32 m_FRemain;
        /// <summary>
        /// Stored as Int32 rather than as FEED, so comparing with the enum needs a cast, for
        /// example m_FFeed == (int)FEED.RIGHT_SEND, which is true when the file holds 0.
        /// </summary>
        [XmlElement("Feed")]
        public Int32 m_FFeed;
        [XmlElement("WBAdjustLeft")]
        public Int32 m_FWBAdjustLeft;
        [XmlElement("WBAdjustRight")]
        public Int32 m_FWBAdjustRight;
        [XmlElement("SetResolusion")]
        public List<Int32> m_VSetResolusion;
        [XmlElement("Kind")]
        public List<String> m_VKind;
        /// <summary>
        /// Uses the same element names as PaperType_Info; the names do not collide because they
        /// belong to different classes, and element names only have to be unique within one class.
        /// </summary>
        [XmlElement("PaperType")]
        public Int32 m_FPaperType;
        [XmlElement("PaperTypeCode")]
        public Int32 m_FPaperTypeCode;
        [XmlElement("OriginalSheetWidth")]
        public List<Int32> m_VOriginalSheetWidth;
        [XmlElement("OriginalSheetLength")]
        public List<Int32> m_VOriginalSheetLength;

        [XmlElement("Resol_Info")]
        public List<Resol_Info> m_VResol_Info;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";

        /// <summary>
        /// Only the list fields are created; the scalar fields and m_FPaperName keep their defaults
        /// (0 and null) until set or read from a file.
        /// </summary>
        public Paper_Info()
        {
            m_VSurface = new List<Int32>();
            m_VSetResolusion = new List<Int32>();
            m_VKind = new List<String>();
            m_VOriginalSheetWidth = new List<Int32>();
            m_VOriginalSheetLength = new List<Int32>();
            m_VResol_Info = new List<Resol_Info>();
        }
    }

    /// <summary>
    /// One resolution entry with a length range and its allocation entries; the element names
    /// LengthMin and LengthMax also appear in Allocation_Info, each inside its own parent.
    /// </summary>
    public class Resol_Info
    {
        [XmlElement("Resolusion")]
        public Int32 m_FResolusion;
        [XmlElement("LengthMin")]
        public Int32 m_FLengthMin;
        [XmlElement("LengthMax")]
        public Int32 m_FLengthMax;
        [XmlElement("Allocation_Info")]
        public List<Allocation_Info> m_VAllocation_Info;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";

        public Resol_Info()
        {
            // Created here so an entry read without any Allocation_Info elements still has an
            // empty list rather than null.
            m_VAllocation_Info = new List<Allocation_Info>();
        }
    }

    /// <summary>
    /// Four edge values tied to a LengthMin to LengthMax range; all fields are signed Int32, so
    /// negative values are accepted.
    /// </summary>
    public class Allocation_Info
    {
        [XmlElement("LengthMin")]
        public Int32 m_FLengthMin;
        [XmlElement("LengthMax")]
        public Int32 m_FLengthMax;
        [XmlElement("Top")]
        public Int32 m_FTop;
        [XmlElement("Bottom")]
        public Int32 m_FBottom;
        [XmlElement("Left")]
        public Int32 m_FLeft;
        [XmlElement("Right")]
        public Int32 m_FRight;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";
    }

    /// <summary>
    /// Bulk-upload settings; element names here start with lower case for most members, and
    /// matching is case-sensitive, so uploadCollectionId and UploadCollectionId are different
    /// elements.
    /// </summary>
    public class BulkuploadXml
    {
        [XmlElement("uploadCollectionId")]
        public string m_FuploadCollectionId;
        [XmlElement("clientCustomerIds")]
        public List<string> m_VclientCustomerIds;
        [XmlElement("groupCustomerId")]
        public string m_FgroupCustomerId;
        [XmlElement("uploadDateType")]
        public List<int> m_VuploadDateType;
        /// <summary>
        /// UInt32 items, so a negative number in any uploadNumberOfDays element makes
        /// deserialization fail.
        /// </summary>
        [XmlElement("uploadNumberOfDays")]
        public List<UInt32> m_VuploadNumberOfDays;
        [XmlElement("uploadDataSpecification")]
        public List<string> m_VuploadDataSpecification;
        [XmlElement("numberOfDownloads")]
        public List<int> m_VnumberOfDownloads;
        [XmlElement("passwordForDownload")]
        public List<int> m_VpasswordForDownload;
        [XmlElement("uploadCollectionName")]
        public List<string> m_VuploadCollectionName;
        [XmlElement("uploadIdName")]
        public List<string> m_VuploadIdName;
        [XmlElement("uploadCollectionNameBinary")]
        public List<string> m_VuploadCollectionNameBinary;
        [XmlElement("uploadIdNameBinary")]
        public List<string> m_VuploadIdNameBinary;
        [XmlElement("isErrorAttentionDlogDisp")]
        public UInt32 m_FisErrorAttentionDlogDisp;
        [XmlElement("isCallUploadCollectionAPI")]
        public UInt32 m_FisCallUploadCollectionAPI;
        [XmlElement("ImageRotateType")]
        public int m_FImageRotateType;
        [XmlElement("InputFolderName")]
        public string m_FInputFolderName;
        [XmlElement("InputFolderGUID")]
        public string m_FInputFolderGUID;
        [XmlElement("serviceType")]
        public UInt32 m_FserviceType;
        [XmlElement("originalFileName")]
        public List<string> m_VoriginalFileName;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";

        /// <summary>
        /// These defaults survive for any element that a read file leaves out, since XmlSerializer
        /// only overwrites fields whose elements it finds; for example a file without serviceType
        /// loads with m_FserviceType equal to 5.
        /// </summary>
        public BulkuploadXml()
        {
            // Initialize "string" variables
            m_FuploadCollectionId = "";
            m_FgroupCustomerId = "";
            m_FInputFolderName = "";
            m_FInputFolderGUID = "";

            // Initialize "UInt32" variables
            m_FisErrorAttentionDlogDisp = 1;
            m_FisCallUploadCollectionAPI = 1;
            m_FserviceType = 5;

            // Initialize "int" variables
            m_FImageRotateType = 0;

            // Initialize "List" variable
            m_VclientCustomerIds = new List<string>();
            m_VuploadDateType = new List<int>();
            m_VuploadNumberOfDays = new List<UInt32>();
            m_VuploadDataSpecification = new List<string>();
            m_VnumberOfDownloads = new List<int>();
            m_VpasswordForDownload = new List<int>();
            m_VuploadCollectionName = new List<string>();
            m_VuploadIdName = new List<string>();
            m_VuploadCollectionNameBinary = new List<string>();
            m_VuploadIdNameBinary = new List<string>();
            m_VoriginalFileName = new List<string>();
        }
    }

    /// <summary>
    /// 合成印刷の印刷結果&画像ファイルパス格納用
    /// </summary>
    public class CCompositeImageListItem
    {
        /// <summary>
        /// Plain holder with no XML attributes; its fields are set either by the parameterless
        /// constructor or by the path constructor below.
        /// </summary>
        public string srcImageFileName;
        public string compositeImageFilePath;
        public int Input_Src_ID;
        public int Frame_No;
        public int Frame_No_InOrder;
        public string Frame_No_Str;
        public int Frame_Code;

        /// <summary>
        /// Ints start at -1 and strings at empty, so -1 can be checked to tell an unset ID or frame
        /// number from a real one.
        /// </summary>
        public CCompositeImageListItem()
        {
            srcImageFileName = "";
            compositeImageFilePath = "";
            Input_Src_ID = -1;
            Frame_No = -1;
            Frame_No_InOrder = -1;
            Frame_No_Str = "";
            Frame_Code = -1;
        }

        /// <summary>
        /// This constructor does not call the parameterless one, so Input_Src_ID, Frame_No,
        /// Frame_No_InOrder and Frame_Code start at 0 and Frame_No_Str at null, not at -1 and
        /// empty.
        /// </summary>
        public CCompositeImageListItem(string pSrcImageFileName, string pCompositeImageFilePath)
        {
            this.srcImageFileName = pSrcImageFileName;
            this.compositeImageFilePath = pCompositeImageFilePath;
        }
    }

    /// <summary>
    /// Base for classes that load and save one T to an XML file through XmlAccess. m_strPath and
    /// m_rwLock are static in a generic class, so each closed type such as
    /// CXmlCtrlBase&lt;RAWExt&gt; has its own path and lock, shared by every instance and subclass
    /// with that T. Nothing shown here assigns m_strPath, so a subclass has to set it before Read
    /// or Write is useful. m_xml is per instance, so two instances with the same T share the file
    /// and lock but hold separate copies of the data.
    /// </summary>
    public abstract class CXmlCtrlBase<T> where T : new()
    {
        /// <summary>
        /// XMLファイル
        /// </summary>
        protected static string m_strPath;
        /// <summary>
        /// XMLファイルの構造体
        /// </summary>
        protected T m_xml;
        /// <summary>
        /// 排他制御用
        /// </summary>
        protected static ReaderWriterLock m_rwLock = new ReaderWriterLock();
        /// <summary>
        /// XMLファイルの構造体
        /// </summary>
        public T Xml
        {
            // For a class T this returns the held object itself, so callers can change its fields
            // and then call Write to save them.
            get { return m_xml; }
        }
        /// <summary>
        /// ファイルの読み出し
        /// </summary>
        /// <returns>ok-読み込み成功/ng-失敗</returns>
        public virtual bool Read()
        {
            // With a missing file, or a null path, which File.Exists reports as false, Read
            // returns false without taking the lock and leaves m_xml unchanged.
            if ( ! File.Exists( m_strPath ) )
                return false;
            try
            {
                // A reader lock lets several Read calls for the same T run at once while keeping
                // out a Write; -1 means wait without timeout.
                m_rwLock.AcquireReaderLock( -1 );
                // m_xml is passed as out, so on a normal return the call has assigned it whatever
                // the result; Xml may refer to a different object after Read than before.
                return XmlAccess.XMLFile2Struct<T>( m_strPath, out m_xml );
            }
            finally
            {
                // Runs on every exit from the try, including a return or an exception from
                // XMLFile2Struct, so the lock is not left held.
                m_rwLock.ReleaseReaderLock();
            }
        }

        /// <summary>
        /// ファイルの出力
        /// </summary>
        /// <returns>ok-書き込み成功/ng-失敗</returns>
        public virtual bool Write()
        {
            try
            {
                // The writer lock is exclusive: it waits for all readers and other writers of the
                // same T to finish, with no timeout.
                m_rwLock.AcquireWriterLock( -1 );
                return XmlAccess.XMLStruct2File<T>( m_xml, m_strPath );
            }
            finally
            {
                // Releasing in finally means a failed write does not leave later Read or Write
                // calls blocked forever.
                m_rwLock.ReleaseWriterLock();
            }
        }

        
        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        protected CXmlCtrlBase()
        {
            // For a class T, default(T) is null, so a new T is created; for example with T as
            // Printers_Info this gives an object whose lists are all empty. For a struct T,
            // default(T) is the zeroed value and is used directly.
            m_xml = (default(T) != null ? default(T) : new T());
        }
    }

#region RAW拡張子定義XML構造体

    /// <summary>
    /// Root of the raw-extension list: a version number plus one extension element per entry.
    /// </summary>
    public class RAWExt
    {
        [XmlElement("TalmevexXMLVersion")]
        public UInt32 m_FTalmevexXMLVersion;
        [XmlElement("extension")]
        public List<extension> m_Vextension;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";
        public RAWExt()
        {
            // Created here so a file without extension elements still yields an empty list.
            m_Vextension = new List<extension>();
        }
    }

    /// <summary>
    /// One extension entry; m_Fext stays null and m_Fuse stays 0 when their elements are absent.
    /// </summary>
    public class extension
    {
        [XmlElement("ext")]
        public string m_Fext;
        [XmlElement("use")]
        public int m_Fuse;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";
    }
#endregion

#region DispenserとのI/F
    
    //---------------[カスタマイザ→NPS]-----------------
    
    /// <summary>
    /// 識別コード：通知
    /// 通信方式：1(ステータス遷移)
    /// Dispenserの処理状態
    /// </summary>
    public class DispenserRIPState
    {
        /// <summary>
        /// The time stamp is kept as plain text; nothing here checks or parses its format.
        /// </summary>
        [XmlElement("TimeStamp")]
        public string m_FTimeStamp;
        [XmlElement("State")]
        public UInt32 m_FState;
        /// <summary>
        /// Zero or more error entries ride inside the state message, each with its own time stamp.
        /// </summary>
        [XmlElement("DispenserRIPError")]
        public List<DispenserRIPError> m_VDispenserRIPError;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";
        public DispenserRIPState()
        {
            m_VDispenserRIPError = new List<DispenserRIPError>();
        }
    }

    /// <summary>
    /// 識別コード：通知
    /// 通信方式：1(ステータス遷移)
    /// Dispenserエラー
    /// </summary>
    public class DispenserRIPError
    {
        [XmlElement("TimeStamp")]
        public string m_FTimeStamp;
        /// <summary>
        /// Number, sub-number and kind are unsigned, so a negative value in these elements makes
        /// deserialization fail.
        /// </summary>
        [XmlElement("ErrorNo")]
        public UInt32 m_FErrorNo;
        [XmlElement("ErrorSubNo")]
        public UInt32 m_FErrorSubNo;
        [XmlElement("ErrorKind")]
        public UInt32 m_FErrorKind;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";
    }

    /// <summary>
    /// 識別コード：要求・応答
    /// 操作用UI業務フローコード：init
    /// 通信方式：3 (ファイル経由非同期通信)
    /// PCA初期表示_Dispenserステータス要求（003.4）
    /// Keyは【子フォルダ名】(NPS固定。毎回返却)
    /// </summary>
    public class DispenserDspInfo
    {
        [XmlElement("ModelName")]
        public string m_FModelName;
        /// <summary>
        /// The element name must stay exactly Initailize to match the files that carry this
        /// message.
        /// </summary>
        [XmlElement("Initailize")]
        public UInt32 m_FInitailize;
        [XmlElement("MachineNo")]
        public UInt32 m_FMachineNo;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";
    }

    /// <summary>
    /// 識別コード：通知
    /// 操作用UI業務フローコード：end
    /// 通信方式：3 (ファイル経由非同期通信)
    /// PCA終了_Dispenserステータス要求（003.7）
    /// Keyは【子フォルダ名】(NPS固定。毎回返却)
    /// </summary>
    public class DispenserDspState
    {
        [XmlElement("TimeStamp")]
        public string m_FTimeStamp;
        [XmlElement("State")]
        public UInt32 m_FState;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";
    }

    /// <summary>
    /// 操作用UI業務フローコード：privatefeeding
    /// 識別コード：要求
    /// Order開始通信（003.1）
    /// Key・・・フォルダ名【orderID】
    /// </summary>
    public class DispenserReqOrderStart
    {
        /// <summary>
        /// Request side of the order start exchange; its reply is DispenserRspOrderStart, which
        /// carries an OrderID element of the same name.
        /// </summary>
        [XmlElement("TimeStamp")]
        public string m_FTimeStamp;
        [XmlElement("IPAddress")]
        public string m_FIPAddress;
        [XmlElement("OrderID")]
        public string m_FOrderID;
        [XmlElement("FasOut")]
        public UInt32 m_FFasOut;
        /// <summary>
        /// One DispenserOrderDataFilePath element per path, in list order; the list is created in
        /// the constructor so requests with no paths still have an empty list.
        /// </summary>
        [XmlElement("DispenserOrderDataFilePath")]
        public List<string> m_VDispenserOrderDataFilePath;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";
        public DispenserReqOrderStart()
        {
            m_VDispenserOrderDataFilePath = new List<string>();
        }
    }

    /// <summary>
    /// 操作用UI業務フローコード：privatefeeding
    /// 識別コード：応答
    /// Order開始通信（003.2）
    /// Key・・・フォルダ名【orderID】
    /// </summary>
    public class DispenserRspOrderStart
    {
        /// <summary>
        /// Reply for an order start; it repeats the OrderID and adds an unsigned Result.
        /// </summary>
        [XmlElement("TimeStamp")]
        public string m_FTimeStamp;
        [XmlElement("OrderID")]
        public string m_FOrderID;
        [XmlElement("Result")]
        public UInt32 m_FResult;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";
    }

    /// <summary>
    /// 操作用UI業務フローコード：privatefeeding
    /// 識別コード：要求
    /// Order終了通信（003.3）
    /// Key・・・フォルダ名【orderID】
    /// </summary>
    public class DispenserReqOrderEnd
    {
        /// <summary>
        /// Order end request; it carries only the time stamp and OrderID.
        /// </summary>
        [XmlElement("TimeStamp")]
        public string m_FTimeStamp;
        [XmlElement("OrderID")]
        public string m_FOrderID;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";
    }

    /// <summary>
    /// 操作用UI業務フローコード：privatefeeding
    /// 識別コード：応答
    /// Order終了通信（003.4）
    /// Key・・・フォルダ名【orderID】
    /// </summary>
    public class DispenserRspOrderEnd
    {
        /// <summary>
        /// Order end reply with the same layout as DispenserRspOrderStart, so the class decides
        /// which message a file is read as.
        /// </summary>
        [XmlElement("TimeStamp")]
        public string m_FTimeStamp;
        [XmlElement("OrderID")]
        public string m_FOrderID;
        [XmlElement("Result")]
        public UInt32 m_FResult;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";
    }

    /// <summary>
    /// 操作用UI業務フローコード：printend
    /// 識別コード：通知
    /// Order情報通知（003.6）
    /// Key・・・フォルダ名【orderID】
    /// </summary>
    public class DispenserNtcOrder
    {
        /// <summary>
        /// Uses the element name Repeat, while the print request and reply use RepeatNo, so the two
        /// names are not interchangeable when reading.
        /// </summary>
        [XmlElement("TimeStamp")]
        public string m_FTimeStamp;
        [XmlElement("RequestNo")]
        public UInt32 m_FRequestNo;
        [XmlElement("Repeat")]
        public UInt32 m_FRepeat;
        [XmlElement("PaperWidth")]
        public UInt32 m_FPaperWidth;
        [XmlElement("PaperLength")]
        public UInt32 m_FPaperLength;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";
    }

    /// <summary>
    /// 操作用UI業務フローコード：measurement
    /// 識別コード：要求
    /// Dispenser確認印刷開始通信（003.7）
    /// Key・・・フォルダ名【フォルダ名】(NPS固定。毎回返却)
    /// </summary>
    public class DispenserReqPrint
    {
        /// <summary>
        /// Print start request carrying request and repeat numbers; DispenserRspPrint uses the same
        /// two element names.
        /// </summary>
        [XmlElement("TimeStamp")]
        public string m_FTimeStamp;
        [XmlElement("RequestNo")]
        public UInt32 m_FRequestNo;
        [XmlElement("RepeatNo")]
        public UInt32 m_FRepeatNo;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";
    }

    /// <summary>
    /// 操作用UI業務フローコード：measurement
    /// 識別コード：応答
    /// Dispenser確認印刷開始通信（003.8）
    /// Key・・・フォルダ名【フォルダ名】(NPS固定。毎回返却)
    /// </summary>
    public class DispenserRspPrint
    {
        /// <summary>
        /// Reply to DispenserReqPrint; besides the echoed numbers it holds Result, SorterUp and a
        /// list of image entries.
        /// </summary>
        [XmlElement("TimeStamp")]
        public string m_FTimeStamp;
        [XmlElement("RequestNo")]
        public UInt32 m_FRequestNo;
        [XmlElement("RepeatNo")]
        public UInt32 m_FRepeatNo;
        [XmlElement("Result")]
        public UInt32 m_FResult;
        [XmlElement("SorterUp")]
        public UInt32 m_FSorterUp;
        /// <summary>
        /// Created in the constructor, so a reply read without DispenserInfoPrint elements has an
        /// empty list rather than null.
        /// </summary>
        [XmlElement("DispenserInfoPrint")]
        public List<DispenserInfoPrint> m_VDispenserInfoPrint;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";
        public DispenserRspPrint()
        {
            m_VDispenserInfoPrint = new List<DispenserInfoPrint>();
        }
    }

    /// <summary>
    /// Dispenser確認印刷開始通信（003.8_応答）
    /// で使用するノード
    /// </summary>
    public class DispenserInfoPrint
    {
        /// <summary>
        /// Image entry used inside DispenserRspPrint; the Cvp values come in two sets, suffixed 1
        /// and 2.
        /// </summary>
        [XmlElement("ImagePath")]
        public string m_FImagePath;
        [XmlElement("ImageCapacity")]
        public UInt32 m_FImageCapacity;
        [XmlElement("ImageFormat")]
        public UInt32 m_FImageFormat;
        [XmlElement("ImageWidth")]
        public UInt32 m_FImageWidth;
        [XmlElement("ImageHeight")]
        public UInt32 m_FImageHeight;
        [XmlElement("CvpInitialValue1")]
        public UInt32 m_FCvpInitialValue1;
        [XmlElement("CvpPoint1")]
        public UInt32 m_FCvpPoint1;
        [XmlElement("CvpInitialWidth1")]
        public UInt32 m_FCvpInitialWidth1;
        [XmlElement("CvpInitialValue2")]
        public UInt32 m_FCvpInitialValue2;
        [XmlElement("CvpPoint2")]
        public UInt32 m_FCvpPoint2;
        [XmlElement("CvpInitialWidth2")]
        public UInt32 m_FCvpInitialWidth2;
        [XmlElement("CvpLine1")]
        public string m_FCvpLine1;
        [XmlElement("CvpLine2")]
        public string m_FCvpLine2;
        /// <summary>
        /// These two fields are signed int while the numeric fields around them are unsigned, so
        /// only they can hold negative values.
        /// </summary>
        [XmlElement("Espc")]
        public int m_FEspc;
        [XmlElement("PrintCenterOffset")]
        public int m_FPrintCenterOffset;
        [XmlElement("CvpPrintSize")]
        public UInt32 m_FCvpPrintSize;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";
    }

    /// <summary>
    /// 識別コード：通知
    /// 操作用UI業務フローコード：printend
    /// Dispenser確認結果1通知（003.9）
    /// Key・・・フォルダ名【フォルダ名】(NPS固定。毎回返却)
    /// </summary>
    public class DispenserNtcPrint
    {
        /// <summary>
        /// Print result notice with the same number fields as the print request plus an unsigned
        /// State.
        /// </summary>
        [XmlElement("TimeStamp")]
        public string m_FTimeStamp;
        [XmlElement("RequestNo")]
        public UInt32 m_FRequestNo;
        [XmlElement("RepeatNo")]
        public UInt32 m_FRepeatNo;
        [XmlElement("State")]
        public UInt32 m_FState;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";
    }

    /// <summary>
    /// Dispenser確認印刷開始通信					
    /// で使用するノード
    /// </summary>
    public class DispenserNtcInfoPrint
    {
        /// <summary>
        /// Same fields as DispenserNtcOrder plus OrderID, so a file written from one class will not
        /// fully load into the other.
        /// </summary>
        [XmlElement("TimeStamp")]
        public string m_FTimeStamp;
        [XmlElement("OrderID")]
        public string m_FOrderID;
        [XmlElement("RequestNo")]
        public UInt32 m_FRequestNo;
        [XmlElement("Repeat")]
        public UInt32 m_FRepeat;
        [XmlElement("PaperWidth")]
        public UInt32 m_FPaperWidth;
        [XmlElement("PaperLength")]
        public UInt32 m_FPaperLength;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";
    }

    /// <summary>
    /// 識別コード：通知
    /// 操作用UI業務フローコード：end
    /// Dispenser確認結果2通知（003.11）
    /// Key・・・フォルダ名【フォルダ名】(NPS固定。毎回返却)
    /// </summary>
    public class DispenserNtcCollected
    {
        /// <summary>
        /// The only element is the time stamp; the message type itself is the content.
        /// </summary>
        [XmlElement("TimeStamp")]
        public string m_FTimeStamp;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";
    }

    /// <summary>
    /// 識別コード：通知
    /// 操作用UI業務フローコード：end
    /// 通信方式：3 (ファイル経由非同期通信)
    /// PCA終了_Dispenser確認通知（003.13）
    /// Key・・・フォルダ名【フォルダ名】(NPS固定。毎回返却)
    /// </summary>
    public class DispenserNtcEnd
    {
        /// <summary>
        /// Like DispenserNtcCollected, this message holds only a time stamp, so the two classes
        /// differ in type but not in serialized fields.
        /// </summary>
        [XmlElement("TimeStamp")]
        public string m_FTimeStamp;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";
    }

#endregion
}
