/*
 * Holds scan conditions for XmlSerializer: film code and color kind, full-scan resolutions per
 * film format, a manual-cut flag and dialog coordinates. The 135 and 240 resolutions are single
 * values that are always written. The other formats and the dialog position are lists, so their
 * elements may be missing.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    /// <summary>
    /// Scan_Conditionサブクラス
    /// </summary>
    public class Scan_Condition
    {
        [XmlElement("Film_Code")]
        public UInt32 m_FFilm_Code;

        [XmlElement("Film_Color_Kind")]
        public UInt32 m_FFilm_Color_Kind;

        [XmlElement("FullScan_Resolution_135")]
        public UInt32 m_FFullScan_Resolution_135;

        [XmlElement("FullScan_Resolution_240")]
        public UInt32 m_FFullScan_Resolution_240;

        [XmlElement("FullScan_Resolution_110")]
        public List<UInt32> m_VFullScan_Resolution_110;

        [XmlElement("FullScan_Resolution_120")]
        public List<UInt32> m_VFullScan_Resolution_120;

        [XmlElement("FullScan_Resolution_MMC_AMC_135")]
        public List<UInt32> m_VFullScan_Resolution_MMC_AMC_135;

        [XmlElement("FullScan_Resolution_MMC_AMC_240")]
        public List<UInt32> m_VFullScan_Resolution_MMC_AMC_240;

        [XmlElement("FullScan_Resolution_MFC_Crop")]
        public List<UInt32> m_VFullScan_Resolution_MFC_Crop;

        /// <summary>
        /// Manual_Cut is a plain UInt32, so a file without it reads as 0.
        /// </summary>
        [XmlElement("Manual_Cut")]
        public UInt32 m_FManual_Cut;

        /// <summary>
        /// Int32 allows negative coordinates. X and Y are separate lists, and nothing here keeps
        /// their counts equal.
        /// </summary>
        [XmlElement("Dialog_Position_X")]
        public List<Int32> m_VDialog_Position_X;

        [XmlElement("Dialog_Position_Y")]
        public List<Int32> m_VDialog_Position_Y;

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";

        /// <summary>
        /// Creating the lists here keeps them non-null, so callers can read Count or Add without a
        /// null check.
        /// </summary>
        public Scan_Condition()
        {
            m_VFullScan_Resolution_110 = new List<UInt32>();
            m_VFullScan_Resolution_120 = new List<UInt32>();
            m_VFullScan_Resolution_MMC_AMC_135 = new List<UInt32>();
            m_VFullScan_Resolution_MMC_AMC_240 = new List<UInt32>();
            m_VFullScan_Resolution_MFC_Crop = new List<UInt32>();
            m_VDialog_Position_X = new List<Int32>();
            m_VDialog_Position_Y = new List<Int32>();
        }
    }
}
