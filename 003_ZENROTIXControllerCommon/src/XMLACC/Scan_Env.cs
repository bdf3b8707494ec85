/*
 * Holds scanner environment switches and resolution labels for XmlSerializer. Only ScanMode and
 * DataBit are single UInt32 values that are always written. The feature switches are UInt32 lists
 * and the resolution names are string lists, so any of them can be missing from the file without
 * error. The 135 and MMC_AMC_135 formats have LOW, MID and HIGH names, while 240, 110, 120,
 * MMC_AMC_240 and MFC_Crop have only LOW and HIGH.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    /// <summary>
    /// Scan_Envサブクラス
    /// </summary>
    public class Scan_Env
    {
        /// <summary>
        /// Each switch is a list rather than a number, so an absent element gives Count 0 instead
        /// of a value of 0. Count must be checked before taking the first entry.
        /// </summary>
        [XmlElement("Digital_Ice_Func")]
        public List<UInt32> m_VDigital_Ice_Func;

        [XmlElement("Digital_Masking_Func")]
        public List<UInt32> m_VDigital_Masking_Func;

        [XmlElement("DustSearchSw")]
        public List<UInt32> m_VDustSearchSw;

        [XmlElement("ScnChargeTimeSW")]
        public List<UInt32> m_VScnChargeTimeSW;

        [XmlElement("AnmKomasuu")]
        public List<UInt32> m_VAnmKomasuu;

        [XmlElement("Kmamod_nega")]
        public List<UInt32> m_VKmamod_nega;

        [XmlElement("Kmamod_poji")]
        public List<UInt32> m_VKmamod_poji;

        [XmlElement("NegaInFind")]
        public List<UInt32> m_VNegaInFind;

        [XmlElement("AutoFocusAMC")]
        public List<UInt32> m_VAutoFocusAMC;

        [XmlElement("DF_120AFC")]
        public List<UInt32> m_VDF_120AFC;

        [XmlElement("UnitSelectSW")]
        public List<UInt32> m_VUnitSelectSW;

        [XmlElement("Opt_Keyboard")]
        public List<UInt32> m_VOpt_Keyboard;

        /// <summary>
        /// A missing ScanMode or DataBit element reads as 0, which cannot be told apart from an
        /// explicit 0.
        /// </summary>
        [XmlElement("ScanMode")]
        public UInt32 m_FScanMode;

        [XmlElement("DataBit")]
        public UInt32 m_FDataBit;

        /// <summary>
        /// Scan_Condition keeps the numeric full-scan resolutions per format. These are separate
        /// string lists, and nothing in either class links an entry here to a value there.
        /// </summary>
        [XmlElement("Resolution_Name_135_LOW")]
        public List<String> m_VResolution_Name_135_LOW;

        [XmlElement("Resolution_Name_135_MID")]
        public List<String> m_VResolution_Name_135_MID;

        [XmlElement("Resolution_Name_135_HIGH")]
        public List<String> m_VResolution_Name_135_HIGH;

        [XmlElement("Resolution_Name_240_LOW")]
        public List<String> m_VResolution_Name_240_LOW;

        [XmlElement("Resolution_Name_240_HIGH")]
        public List<String> m_VResolution_Name_240_HIGH;

        [XmlElement("Resolution_Name_110_LOW")]
        public List<String> m_VResolution_Name_110_LOW;

        [XmlElement("Resolution_Name_110_HIGH")]
        public List<String> m_VResolution_Name_110_HIGH;

        [XmlElement("Resolution_Name_120_LOW")]
        public List<String> m_VResolution_Name_120_LOW;

        [XmlElement("Resolution_Name_120_HIGH")]
        public List<String> m_VResolution_Name_120_HIGH;

        /// <summary>
        /// An element with no matching field, such as Resolution_Name_240_MID, is not an error.
        /// XmlSerializer skips unknown elements, so such a label would be dropped on a read
        /// followed by a rewrite.
        /// </summary>
        [XmlElement("Resolution_Name_MMC_AMC_135_LOW")]
        public List<String> m_VResolution_Name_MMC_AMC_135_LOW;

        [XmlElement("Resolution_Name_MMC_AMC_135_MID")]
        public List<String> m_VResolution_Name_MMC_AMC_135_MID;

        [XmlElement("Resolution_Name_MMC_AMC_135_HIGH")]
        public List<String> m_VResolution_Name_MMC_AMC_135_HIGH;

        [XmlElement("Resolution_Name_MMC_AMC_240_LOW")]
        public List<String> m_VResolution_Name_MMC_AMC_240_LOW;

        [XmlElement("Resolution_Name_MMC_AMC_240_HIGH")]
        public List<String> m_VResolution_Name_MMC_AMC_240_HIGH;

        [XmlElement("Resolution_Name_MFC_Crop_LOW")]
        public List<String> m_VResolution_Name_MFC_Crop_LOW;

        [XmlElement("Resolution_Name_MFC_Crop_HIGH")]
        public List<String> m_VResolution_Name_MFC_Crop_HIGH;

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";

        /// <summary>
        /// All 28 list fields are created here. A new instance therefore writes only ScanMode,
        /// DataBit and the xml:space attribute until entries are added.
        /// </summary>
        public Scan_Env()
        {
            m_VDigital_Ice_Func = new List<UInt32>();
            m_VDigital_Masking_Func = new List<UInt32>();
            m_VDustSearchSw = new List<UInt32>();
            m_VScnChargeTimeSW = new List<UInt32>();
            m_VAnmKomasuu = new List<UInt32>();
            m_VKmamod_nega = new List<UInt32>();
            m_VKmamod_poji = new List<UInt32>();
            m_VNegaInFind = new List<UInt32>();
            m_VAutoFocusAMC = new List<UInt32>();
            m_VDF_120AFC = new List<UInt32>();
            m_VUnitSelectSW = new List<UInt32>();
            m_VOpt_Keyboard = new List<UInt32>();
            m_VResolution_Name_135_LOW = new List<string>();
            m_VResolution_Name_135_MID = new List<string>();
            m_VResolution_Name_135_HIGH = new List<string>();
            m_VResolution_Name_240_LOW = new List<string>();
            m_VResolution_Name_240_HIGH = new List<string>();
            m_VResolution_Name_110_LOW = new List<string>();
            m_VResolution_Name_110_HIGH = new List<string>();
            m_VResolution_Name_120_LOW = new List<string>();
            m_VResolution_Name_120_HIGH = new List<string>();
            m_VResolution_Name_MMC_AMC_135_LOW = new List<string>();
            m_VResolution_Name_MMC_AMC_135_MID = new List<string>();
            m_VResolution_Name_MMC_AMC_135_HIGH = new List<string>();
            m_VResolution_Name_MMC_AMC_240_LOW = new List<string>();
            m_VResolution_Name_MMC_AMC_240_HIGH = new List<string>();
            m_VResolution_Name_MFC_Crop_LOW = new List<string>();
            m_VResolution_Name_MFC_Crop_HIGH = new List<string>();
        }
    }
}
