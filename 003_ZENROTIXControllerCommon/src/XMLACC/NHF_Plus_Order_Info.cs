/*
 * Models one order for XmlSerializer. The order ID and display number are single strings. Every
 * other member is a List, from per-piece and customer records to host, timing and sorter values,
 * so its element may be absent or repeated. Nested record types such as Piece_Info and
 * Customer_Info serialize through their own classes.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    /// <summary>
    /// NHF_Plus_Order_Info.xml ルートクラス
    /// </summary>
    public class NHF_Plus_Order_Info
    {
        [XmlElement("Piece_Info")]
        public List<Piece_Info> m_VPiece_Info;

        [XmlElement("PrintCH_Settings")]
        public List<PrintCH_Settings> m_VPrintCH_Settings;

        [XmlElement("Customer_Info")]
        public List<Customer_Info> m_VCustomer_Info;

        [XmlElement("PriceList_Info")]
        public List<PriceList_Info> m_VPriceList_Info;

        /// <summary>
        /// A string is written only when it is non-null, so a fresh instance has no Order_ID
        /// element until one is assigned.
        /// </summary>
        [XmlElement("Order_ID")]
        public String m_FOrder_ID;

        [XmlElement("Order_No_Disp")]
        public String m_FOrder_No_Disp;

        /// <summary>
        /// Keeping these seemingly single values as lists lets "not present" (an empty list) be
        /// told apart from an empty string or a zero. Reading the first entry without checking
        /// Count throws when the element was absent.
        /// </summary>
        [XmlElement("Ref_ID_Disp")]
        public List<String> m_VRef_ID_Disp;

        [XmlElement("Src_Host_Name")]
        public List<String> m_VSrc_Host_Name;

        [XmlElement("Src_Host_IP")]
        public List<String> m_VSrc_Host_IP;

        [XmlElement("Src_Host_Type")]
        public List<UInt32> m_VSrc_Host_Type;

        [XmlElement("Src_User_Name")]
        public List<String> m_VSrc_User_Name;

        [XmlElement("ReOrder_Count")]
        public List<UInt32> m_VReOrder_Count;

        /// <summary>
        /// Accept and complete times stay as text, so no date format is checked during
        /// deserialization; parsing is left to the caller.
        /// </summary>
        [XmlElement("Accept_Time")]
        public List<String> m_VAccept_Time;

        [XmlElement("Complete_Time")]
        public List<String> m_VComplete_Time;

        [XmlElement("Order_Operation")]
        public List<UInt32> m_VOrder_Operation;

        [XmlElement("Order_Memory")]
        public List<UInt32> m_VOrder_Memory;

        /// <summary>
        /// PrintMenuNo is the only signed integer list here, so negative menu numbers read without
        /// error. The UInt32 lists would reject them.
        /// </summary>
        [XmlElement("PrintMenuNo")]
        public List<Int32> m_VPrintMenuNo;

        [XmlElement("Order_Register_Kind")]
        public List<UInt32> m_VOrder_Register_Kind;

        /// <summary>
        /// These element names are matched exactly on read, including their uppercase spelling.
        /// </summary>
        [XmlElement("CONFIGXML")]
        public List<CONFIGXML> m_VCONFIGXML;

        [XmlElement("MediaOut_Info")]
        public List<MediaOut_Info> m_VMediaOut_Info;

        [XmlElement("PRINTERPROFILEINFOXML")]
        public List<PRINTERPROFILEINFOXML> m_VPRINTERPROFILEINFOXML;

        [XmlElement("WG_Order_Info")]
        public List<WG_Order_Info> m_VWG_Order_Info;

        [XmlElement("Order_Paper_Info")]
        public List<Order_Paper_Info> m_VOrder_Paper_Info;

        [XmlElement("FAD_Order_Info")]
        public List<FAD_Order_Info> m_VFAD_Order_Info;

        [XmlElement("CT_Order_Info")]
        public List<CT_Order_Info> m_VCT_Order_Info;

        [XmlElement("SorterNum")]
        public List<UInt32> m_VSorterNum;

        [XmlElement("SortPrintTray")]
        public List<UInt32> m_VSortPrintTray;

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";

        /// <summary>
        /// Every list is created here so code can Add entries directly. A new order then serializes
        /// with only its non-null strings and the xml:space attribute.
        /// </summary>
        public NHF_Plus_Order_Info()
        {
            m_VPiece_Info = new List<Piece_Info>();
            m_VPrintCH_Settings = new List<PrintCH_Settings>();
            m_VCustomer_Info = new List<Customer_Info>();
            m_VPriceList_Info = new List<PriceList_Info>();
            m_VRef_ID_Disp = new List<String>();
            m_VSrc_Host_Name = new List<String>();
            m_VSrc_Host_IP = new List<String>();
            m_VSrc_Host_Type = new List<UInt32>();
            m_VSrc_User_Name = new List<String>();
            m_VReOrder_Count = new List<UInt32>();
            m_VAccept_Time = new List<String>();
            m_VComplete_Time = new List<String>();
            m_VOrder_Operation = new List<UInt32>();
            m_VOrder_Memory = new List<UInt32>();
            m_VPrintMenuNo = new List<Int32>();
            m_VOrder_Register_Kind = new List<UInt32>();
            m_VCONFIGXML = new List<CONFIGXML>();
            m_VMediaOut_Info = new List<MediaOut_Info>();
            m_VPRINTERPROFILEINFOXML = new List<PRINTERPROFILEINFOXML>();
            m_VWG_Order_Info = new List<WG_Order_Info>();
            m_VOrder_Paper_Info = new List<Order_Paper_Info>();
            m_VFAD_Order_Info = new List<FAD_Order_Info>();
            m_VCT_Order_Info = new List<CT_Order_Info>();
            m_VSorterNum = new List<UInt32>();
            m_VSortPrintTray = new List<UInt32>();
        }
    }
}
