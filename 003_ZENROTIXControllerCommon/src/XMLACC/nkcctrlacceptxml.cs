/*
 * Defines the object model that XmlSerializer maps to and from the acceptance XML passed between
 * controllers. NPXML is the root and holds order records, which in turn hold pieces, frames,
 * customer, price-list and per-workflow order data; the total-index classes hold separate print
 * counters. Each class is a plain set of public fields, and each XmlElement name sets the tag for
 * its field. XmlSerializer writes fields in declaration order, so reordering fields changes the
 * output. A List field lets its element be absent or repeated with no wrapper element, and an
 * absent element reads back as an empty list.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    #region ●トータルインデックス情報

    /// <summary>
    /// ●プリント種類情報
    /// </summary>
    public class TotalIndexPrintKind
    {
        /// <summary>
        /// Value-type fields like this uint are always written, even when left at 0, and read back
        /// as 0 when the element is missing. Negative or non-numeric text makes deserialization
        /// fail.
        /// </summary>
        [XmlElement("TotalIndexPrintKindNo")]
        public uint m_FTotalIndexPrintKindNo;
        /// <summary>
        /// Each list entry becomes its own TotalIndexPrintPriceType element directly under this
        /// one, in list order. An empty list writes nothing.
        /// </summary>
        [XmlElement("TotalIndexPrintPriceType")]
        public List<TotalIndexPrintPriceType> m_VTotalIndexPrintPriceType = new List<TotalIndexPrintPriceType>();
        /// <summary>
        /// Serialized as xml:space in the W3C XML namespace, so parsers that honour it treat
        /// whitespace in this element's text as significant. Because it is initialized here, every
        /// new instance writes it; the same attribute repeats in every class below.
        /// </summary>
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    /// <summary>
    /// ●プリント機の価格区分情報
    /// </summary>
    public class TotalIndexPrintPriceType
    {
        [XmlElement("TotalIndexPrintPriceTypeNo")]
        public uint m_FTotalIndexPrintPriceTypeNo;
        /// <summary>
        /// Sold, Printed and Sales are independent uint fields, and nothing in this class relates
        /// one to another.
        /// </summary>
        [XmlElement("Sold")]
        public uint m_FSold;
        [XmlElement("Printed")]
        public uint m_FPrinted;
        [XmlElement("Sales")]
        public uint m_FSales;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    /// <summary>
    /// ●特殊情報
    /// </summary>
    public class Special
    {
        /// <summary>
        /// The three special-print fields are always serialized, so an untouched instance emits
        /// each element with 0.
        /// </summary>
        [XmlElement("LabelIndexPrint")]
        public uint m_FLabelIndexPrint;
        [XmlElement("PricingSheetPrint")]
        public uint m_FPricingSheetPrint;
        [XmlElement("TestPrint")]
        public uint m_FTestPrint;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    #endregion

    #region ●受付XML
    /// <summary>
    /// ●XML版
    /// Controller間受け渡しキーXML (受付XML)
    /// 注文のみ
    /// </summary>
    public class NPXML
    {
        #region ●要素
        /// <summary>
        /// Zero or more Order_Info elements appear directly under the root, one per list entry,
        /// with no wrapping container element.
        /// </summary>
        [XmlElement("Order_Info")]
        public List<Order_Info> m_VOrder_Info = new List<Order_Info>();
        [XmlElement("Media_Output")]
        public List<Media_Output> m_VMedia_Output = new List<Media_Output>();
        /// <summary>
        /// A null string is left out on write, and a missing element reads back as null, so readers
        /// of Version must allow for null.
        /// </summary>
        [XmlElement("Version")]
        public string m_FVersion;
        /// <summary>
        /// Command is a signed int, unlike most numeric fields here, so negative text parses; it is
        /// always written, as 0 when unset.
        /// </summary>
        [XmlElement("Command")]
        public int m_FCommand;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        #endregion
    }

    /// <summary>
    /// ●注文情報
    /// </summary>
    public class Order_Info
    {
        /// <summary>
        /// Pieces nest under each order, and each piece can in turn carry frames, prints and
        /// saved-image data.
        /// </summary>
        [XmlElement("Piece_Info")]
        public List<Piece_Info> m_VPiece_Info = new List<Piece_Info>();
        [XmlElement("PrintCH_Settings")]
        public List<PrintCH_Settings> m_VPrintCH_Settings = new List<PrintCH_Settings>();
        [XmlElement("Customer_Info")]
        public List<Customer_Info> m_VCustomer_Info = new List<Customer_Info>();
        [XmlElement("PriceList_Info")]
        public List<PriceList_Info> m_VPriceList_Info = new List<PriceList_Info>();
        /// <summary>
        /// Order_ID and Order_No_Disp are single strings, omitted when null. The source-host, time
        /// and count fields after them are lists, so each may be absent or repeated instead of
        /// taking a default.
        /// </summary>
        [XmlElement("Order_ID")]
        public string m_FOrder_ID;
        [XmlElement("Order_No_Disp")]
        public string m_FOrder_No_Disp;
        [XmlElement("Src_Host_Name")]
        public List<string> m_VSrc_Host_Name = new List<string>();
        [XmlElement("Src_Host_IP")]
        public List<string> m_VSrc_Host_IP = new List<string>();
        [XmlElement("Src_Host_Type")]
        public List<uint> m_VSrc_Host_Type = new List<uint>();
        [XmlElement("Src_User_Name")]
        public List<string> m_VSrc_User_Name = new List<string>();
        [XmlElement("ReOrder_Count")]
        public List<uint> m_VReOrder_Count = new List<uint>();
        /// <summary>
        /// Accept and complete times are kept as raw strings, so deserialization does no date
        /// parsing or format checking on them.
        /// </summary>
        [XmlElement("Accept_Time")]
        public List<string> m_VAccept_Time = new List<string>();
        [XmlElement("Complete_Time")]
        public List<string> m_VComplete_Time = new List<string>();
        [XmlElement("Order_Operation")]
        public List<uint> m_VOrder_Operation = new List<uint>();
        [XmlElement("Order_Memory")]
        public List<uint> m_VOrder_Memory = new List<uint>();
        [XmlElement("CONFIGXML")]
        public List<CONFIGXML> m_VCONFIGXML = new List<CONFIGXML>();
        [XmlElement("MediaOut_Info")]
        public List<MediaOut_Info> m_VMediaOut_Info = new List<MediaOut_Info>();
        [XmlElement("PRINTERPROFILEINFOXML")]
        public List<PRINTERPROFILEINFOXML> m_VPRINTERPROFILEINFOXML = new List<PRINTERPROFILEINFOXML>();
        [XmlElement("WG_Order_Info")]
        public List<WG_Order_Info> m_VWG_Order_Info = new List<WG_Order_Info>();
        [XmlElement("Order_Paper_Info")]
        public List<Order_Paper_Info> m_VOrder_Paper_Info = new List<Order_Paper_Info>();
        [XmlElement("FAD_Order_Info")]
        public List<FAD_Order_Info> m_VFAD_Order_Info = new List<FAD_Order_Info>();
        [XmlElement("CT_Order_Info")]
        public List<CT_Order_Info> m_VCT_Order_Info = new List<CT_Order_Info>();
        /// <summary>
        /// SorterNum and SortPrintTray are separate lists, and nothing here pairs their entries by
        /// index.
        /// </summary>
        [XmlElement("SorterNum")]
        public List<uint> m_VSorterNum = new List<uint>();

        [XmlElement("SortPrintTray")]
        public List<uint> m_VSortPrintTray = new List<uint>();
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    /// <summary>
    /// ●ピース情報
    /// </summary>
    public class Piece_Info
    {
        /// <summary>
        /// Positive Input_Media_FilmAttribute values (SrcIDAnalyze: 2 colour positive, 4
        /// black-and-white positive).
        /// </summary>
        public enum eInput_Media_FilmAttribute : uint
        {
            /// <summary>
            /// The uint underlying type lets these values be cast directly to and from the uint
            /// fields of this model.
            /// </summary>
            POSITIVE = 2,
            MIX = 4,
        }

        #region ●要素
        [XmlElement("Frame_Info")]
        public List<Frame_Info> m_VFrame_Info = new List<Frame_Info>();
        [XmlElement("Print_Info")]
        public List<Print_Info> m_VPrint_Info = new List<Print_Info>();
        [XmlElement("SaveImage_Info")]
        public List<SaveImage_Info> m_VSaveImage_Info = new List<SaveImage_Info>();
        [XmlElement("APSFilm_Mag_Info")]
        public List<APSFilm_Mag_Info> m_VAPSFilm_Mag_Info = new List<APSFilm_Mag_Info>();
        /// <summary>
        /// Piece_ID, Input_Src_ID, Frame_Amount and JudgeMode are single uint fields: always
        /// written, and read as 0 when absent.
        /// </summary>
        [XmlElement("Piece_ID")]
        public uint m_FPiece_ID;
        [XmlElement("Input_Src_ID")]
        public uint m_FInput_Src_ID;
        [XmlElement("Input_Media_Type")]
        public List<Input_Media_Type> m_VInput_Media_Type = new List<Input_Media_Type>();
        /// <summary>
        /// Frame_Amount is stored as given, and nothing here keeps it equal to the number of
        /// Frame_Info entries.
        /// </summary>
        [XmlElement("Frame_Amount")]
        public uint m_FFrame_Amount;
        [XmlElement("Long_Short_Type")]
        public List<uint> m_VLong_Short_Type = new List<uint>();
        [XmlElement("Scanning_Info")]
        public List<Scanning_Info> m_VScanning_Info = new List<Scanning_Info>();
        [XmlElement("JudgeMode")]
        public uint m_FJudgeMode;
        [XmlElement("IsEditImageLoad")]
        public List<uint> m_VIsEditImageLoad = new List<uint>();
        [XmlElement("Index_Info")]
        public List<Index_Info> m_VIndex_Info = new List<Index_Info>();
        [XmlElement("DPOF_Info")]
        public List<DPOF_Info> m_VDPOF_Info = new List<DPOF_Info>();
        [XmlElement("EZLab_InOut_Info")]
        public List<EZLab_InOut_Info> m_VEZLab_InOut_Info = new List<EZLab_InOut_Info>();
        [XmlElement("FrameSettingFilePath")]
        public List<string> m_VFrameSettingFilePath = new List<string>();
        #endregion

        #region ●拡張用バッファ
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        #endregion
    }

    /// <summary>
    /// ●Customer情報
    /// </summary>
    public class Customer_Info
    {
        /// <summary>
        /// Name is the only single-valued string in this class, and it is left out of the XML when
        /// null.
        /// </summary>
        [XmlElement("Name")]
        public string m_FName;
        [XmlElement("Name2")]
        public List<string> m_VName2 = new List<string>();
        [XmlElement("Company")]
        public List<string> m_VCompany = new List<string>();
        [XmlElement("Phone_Number")]
        public List<string> m_VPhone_Number = new List<string>();
        [XmlElement("Address")]
        public List<string> m_VAddress = new List<string>();
        /// <summary>
        /// Customer_Type is always written, so an unset instance emits 0.
        /// </summary>
        [XmlElement("Customer_Type")]
        public uint m_FCustomer_Type;
        [XmlElement("Optional_Comment")]
        public List<string> m_VOptional_Comment = new List<string>();
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    /// <summary>
    /// ●WG_Order情報
    /// </summary>
    public class WG_Order_Info
    {
        /// <summary>
        /// Order_Type and WG_JudgeMode are plain numbers. Serialization does not use Order_Type to
        /// choose among the per-type lists below, so any mix of them can be present.
        /// </summary>
        [XmlElement("Order_Type")]
        public uint m_FOrder_Type;
        [XmlElement("WG_JudgeMode")]
        public uint m_FWG_JudgeMode;
        [XmlElement("WG_FilmDev_Print_Order_Info")]
        public List<WG_FilmDev_Print_Order_Info> m_VWG_FilmDev_Print_Order_Info = new List<WG_FilmDev_Print_Order_Info>();
        [XmlElement("WG_Reorder_Order_Info")]
        public List<WG_Reorder_Order_Info> m_VWG_Reorder_Order_Info = new List<WG_Reorder_Order_Info>();
        [XmlElement("WG_Kiosk_Internet_Order_Info")]
        public List<WG_Kiosk_Internet_Order_Info> m_VWG_Kiosk_Internet_Order_Info = new List<WG_Kiosk_Internet_Order_Info>();
        [XmlElement("WG_DVD_Order_Info")]
        public List<WG_DVD_Order_Info> m_VWG_DVD_Order_Info = new List<WG_DVD_Order_Info>();

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    /// <summary>
    /// ●WG_FilmDev_Print_Order情報
    /// </summary>
    public class WG_FilmDev_Print_Order_Info
    {
        [XmlElement("Film_Type")]
        public List<uint> m_VFilm_Type = new List<uint>();
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    /// <summary>
    /// ●WG_Reorder_Order情報
    /// </summary>
    public class WG_Reorder_Order_Info
    {
        /// <summary>
        /// With no elements, only the xml:space attribute, an instance serializes to an empty
        /// WG_Reorder_Order_Info element whose presence is its only content.
        /// </summary>
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    /// <summary>
    /// ●WG_Kiosk_Internet_Order情報
    /// </summary>
    public class WG_Kiosk_Internet_Order_Info
    {
        /// <summary>
        /// Sub_Order_Number and Total_Sub_Order_Number are stored independently, and no check keeps
        /// one within the other. Order_RefID is dropped from the XML when null.
        /// </summary>
        [XmlElement("Sub_Order_Number")]
        public uint m_FSub_Order_Number;
        [XmlElement("Total_Sub_Order_Number")]
        public uint m_FTotal_Sub_Order_Number;
        [XmlElement("Order_RefID")]
        public string m_FOrder_RefID;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    /// <summary>
    /// ●WG_DVD_Order情報
    /// </summary>
    public class WG_DVD_Order_Info
    {
        /// <summary>
        /// The path is stored as text only; deserialization does not check that the file exists.
        /// </summary>
        [XmlElement("ISO_File_Path")]
        public string m_FISO_File_Path;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    /// <summary>
    /// ●Order_Paper情報
    /// </summary>
    public class Order_Paper_Info
    {
        [XmlElement("Paper_Type_No")]
        public uint m_FPaper_Type_No;
        /// <summary>
        /// LengthMin and LengthMax are signed ints, unlike the uint Paper_Type_No, so negative
        /// values read without error. No ordering between the two is enforced.
        /// </summary>
        [XmlElement("LengthMin")]
        public int m_FLengthMin;
        [XmlElement("LengthMax")]
        public int m_FLengthMax;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
    }

    /// <summary>
    /// ●PriceListInfo 
    /// </summary>
    public class PriceList_Info
    {
        #region ●要素
        /// <summary>
        /// Uses the same Print_Info type as Piece_Info, so both places read and write the same
        /// child structure.
        /// </summary>
        [XmlElement("Print_Info")]
        public List<Print_Info> m_VPrint_Info = new List<Print_Info>();

        //インデックス
        [XmlElement("IndexFormat")]
        public List<uint> m_VIndexFormat = new List<uint>();    //Integer
        /// <summary>
        /// Type and count lists are separate fields here, and nothing keeps their lengths equal or
        /// matches entries by index.
        /// </summary>
        [XmlElement("IndexCnt")]
        public List<uint> m_VIndexCnt = new List<uint>();
        //内スキャンフィルム
        [XmlElement("InpFilmTyp")]
        public List<uint> m_VInpFilmTyp = new List<uint>();   //CT内部情報
        [XmlElement("InpFilmSize")]
        public List<uint> m_VInpFilmSize = new List<uint>();  //CT内部情報
        [XmlElement("InpFilmCnt")]
        public List<uint> m_VInpFilmCnt = new List<uint>();
        //内メディア
        [XmlElement("InpMediaTyp")]
        public List<uint> m_VInpMediaTyp = new List<uint>();  //Integer
        [XmlElement("InpMediaCnt")]
        public List<uint> m_VInpMediaCnt = new List<uint>();
        //外メディア
        [XmlElement("OutMediaTyp")]
        public List<uint> m_VOutMediaTyp = new List<uint>();
        [XmlElement("OutKihonCnt")]
        public List<uint> m_VOutKihonCnt = new List<uint>();  //Integer
        [XmlElement("OutMediaCnt")]
        public List<uint> m_VOutMediaCnt = new List<uint>();
        //外画像
        [XmlElement("OutGazouTyp")]
        public List<uint> m_VOutGazouTyp = new List<uint>();
        [XmlElement("OutGazouCnt")]
        public List<uint> m_VOutGazouCnt = new List<uint>();
        [XmlElement("OutChargeImage")]
        public List<uint> m_VOutChargeImage = new List<uint>();
        [XmlElement("InChargeImage")]
        public List<uint> m_VInChargeImage = new List<uint>();

        /// <summary>
        /// Each FilmLength entry must be non-negative integer text, or deserialization fails.
        /// </summary>
        [XmlElement("FilmLength")]
        public List<uint> m_VFilmLength = new List<uint>(); //フィルムコマ数
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        #endregion
    }

    /// <summary>
    /// ●Frame情報
    /// </summary>
    public class Frame_Info
    {
        #region ●要素
        /// <summary>
        /// Not a list, and created when the object is constructed, so every Frame_Info writes an
        /// Original_Image_Source element even when it is untouched. If the element is missing on
        /// read, this default instance stays in place.
        /// </summary>
        [XmlElement("Original_Image_Source")]
        public Original_Image_Source m_FOriginal_Image_Source = new Original_Image_Source();
        [XmlElement("Gui_Info")]
        public List<Gui_Info> m_VGui_Info = new List<Gui_Info>();
        [XmlElement("Frame_No")]
        public uint m_FFrame_No;
        [XmlElement("Frame_No_ByInsertDirection")]
        public List<uint> m_VFrame_No_ByInsertDirection = new List<uint>();
        [XmlElement("FullScanImage")]
        public uint m_FFullScanImage;
        [XmlElement("ThumbnailImage")]
        public uint m_FThumbnailImage;
        [XmlElement("WorkColorSpac")]
        public List<uint> m_VWorkColorSpac = new List<uint>();
        /// <summary>
        /// ProcReq is a single string, omitted from the XML when null.
        /// </summary>
        [XmlElement("ProcReq")]
        public string m_FProcReq;
        [XmlElement("MediaCT1")]
        public List<uint> m_VMediaCT1 = new List<uint>();
        /// <summary>
        /// DataAttribFlg values are held as strings, so flag text passes through without being
        /// parsed.
        /// </summary>
        [XmlElement("DataAttribFlg")]
        public List<string> m_VDataAttribFlg = new List<string>();
        [XmlElement("DigitalAutoCorrection")]
        public List<uint> m_VDigitalAutoCorrection = new List<uint>();  //Integer
        [XmlElement("DigiCameMediaFile")]
        public List<uint> m_VDigiCameMediaFile = new List<uint>();  //デジカメ画像ファイル形式
        [XmlElement("Frame_No_InOrder")]
        public List<uint> m_VFrame_No_InOrder = new List<uint>();
        [XmlElement("Frame_No_Str")]
        public List<string> m_VFrame_No_Str = new List<string>();
        [XmlElement("ScannerCharge")]
        public List<uint> m_VScannerCharge = new List<uint>(); //アメリカ用スキャナチャージ
        [XmlElement("ScannerChargeMax")]
        public List<uint> m_VScannerChargeMax = new List<uint>(); //８コマ時のアメリカ用スキャナチャージの価格
        /// <summary>
        /// XmlSerializer writes and parses doubles in culture-invariant XML form, for example 1.5
        /// and never 1,5, whatever the machine's locale.
        /// </summary>
        [XmlElement("OpticalZoomMag")]
        public List<double> m_VOpticalZoomMag = new List<double>();
        [XmlElement("AutoCorCalcArea")]
        public List<uint> m_VAutoCorCalcArea = new List<uint>(); //色味自動調整用ID領域
        [XmlElement("APSFilm_Frame_Mag_Info")]
        public List<APSFilm_Frame_Mag_Info> m_VAPSFilm_Frame_Mag_Info = new List<APSFilm_Frame_Mag_Info>(); //ドラムAPSパノラマ
        [XmlElement("Frame_Date_Info")]
        public List<Frame_Date_Info> m_VFrame_Date_Info = new List<Frame_Date_Info>();
        [XmlElement("Index_Frame_Info")]
        public List<Index_Frame_Info> m_VIndex_Frame_Info = new List<Index_Frame_Info>();
        [XmlElement("Label_Frame_Info")]
        public List<Label_Frame_Info> m_VLabel_Frame_Info = new List<Label_Frame_Info>();
        [XmlElement("EZLabIn_Frame_Info")]
        public List<EZLabIn_Frame_Info> m_VEZLabIn_Frame_Info = new List<EZLabIn_Frame_Info>();
        [XmlElement("DigicameRawFile")]                 //RAWファイル使用  0:無  1:RAW使用
        public List<uint> m_VDigicameRawFile = new List<uint>();
        [XmlElement("IsBlankImage")]
        public List<uint> m_VIsBlankImage = new List<uint>();
        [XmlElement("WG_None_Image_Info")]
        public List<WG_None_Image_Info> m_VWG_None_Image_Info = new List<WG_None_Image_Info>();
        #endregion
        #region ●拡張用バッファ
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        #endregion
    }
    #endregion
}
