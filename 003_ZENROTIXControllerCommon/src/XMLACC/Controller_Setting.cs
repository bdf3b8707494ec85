/*
 * Holds controller-side settings as one XML element for XmlSerializer. Each m_F field becomes a
 * single child element, and each m_V List becomes zero or more repeated child elements with no
 * wrapper around them. CS_Output_Info entries are written through their own type.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    /// <summary>
    /// Controller_Setting サブクラス
    /// </summary>
    public class Controller_Setting
    {
        [XmlElement("DspOrderNo")]
        public UInt32 m_FDspOrderNo;

        [XmlElement("UI_Supression")]
        public UInt32 m_FUI_Supression;

        [XmlElement("Progress_Indicator")]
        public UInt32 m_FProgress_Indicator;

        [XmlElement("Language")]
        public String m_FLanguage;

        [XmlElement("PasswordLevel")]
        public UInt32 m_FPasswordLevel;

        /// <summary>
        /// Because OnePass_FilmScan is a list, it may be absent or repeated in the XML, and an
        /// empty list writes nothing. The UInt32 fields differ: they are always written, and a
        /// missing one reads back as 0.
        /// </summary>
        [XmlElement("OnePass_FilmScan")]
        public List<UInt32> m_VOnePass_FilmScan;

        [XmlElement("AutoInsertFlag")]
        public UInt32 m_FAutoInsertFlag;

        [XmlElement("ConfStopPosition")]
        public UInt32 m_FConfStopPosition;

        [XmlElement("ScanKoma")]
        public List<UInt32> m_VScanKoma;

        [XmlElement("ScanKomaDefault")]
        public UInt32 m_FScanKomaDefault;

        [XmlElement("Permit_Film_Size")]
        public List<UInt32> m_VPermit_Film_Size;

        [XmlElement("OutputFolderPath")]
        public String m_FOutputFolderPath;

        [XmlElement("OrderTopFlag")]
        public List<UInt32> m_VOrderTopFlag;

        [XmlElement("CS_Output_Info")]
        public List<CS_Output_Info> m_VCS_Output_Info;

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";

        /// <summary>
        /// Creating every list here keeps them non-null, so callers can Add entries or read Count
        /// without a null check.
        /// </summary>
        public Controller_Setting()
        {
            m_VOnePass_FilmScan = new List<UInt32>();
            m_VScanKoma = new List<UInt32>();
            m_VPermit_Film_Size = new List<UInt32>();
            m_VOrderTopFlag = new List<UInt32>();
            m_VCS_Output_Info = new List<CS_Output_Info>();
        }
    };
}
