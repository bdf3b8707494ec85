/*
 * Models one piece of an order for XmlSerializer: frame, print, save-image and scanning records,
 * plus identifiers. Piece_ID, Input_Src_ID, Frame_Amount and JudgeMode are plain UInt32 values
 * that are always written. Order_ID and Order_No_Disp are strings, written only when set. Every
 * other member is a List whose element may repeat or be absent.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    /// <summary>
    /// NHF_Plus_Piece_Info.xml ルートクラス
    /// </summary>
    public class NHF_Plus_Piece_Info
    {
        [XmlElement("Frame_Info")]
        public List<Frame_Info> m_VFrame_Info;

        [XmlElement("Print_Info")]
        public List<Print_Info> m_VPrint_Info;

        [XmlElement("SaveImage_Info")]
        public List<SaveImage_Info> m_VSaveImage_Info;

        [XmlElement("APSFilm_Mag_Info")]
        public List<APSFilm_Mag_Info> m_VAPSFilm_Mag_Info;

        [XmlElement("Piece_ID")]
        public UInt32 m_FPiece_ID;

        [XmlElement("Input_Src_ID")]
        public UInt32 m_FInput_Src_ID;

        [XmlElement("Input_Media_Type")]
        public List<Input_Media_Type> m_VInput_Media_Type;

        /// <summary>
        /// Nothing here checks that Frame_Amount matches the number of Frame_Info entries; the two
        /// are stored independently.
        /// </summary>
        [XmlElement("Frame_Amount")]
        public UInt32 m_FFrame_Amount;

        [XmlElement("Long_Short_Type")]
        public List<UInt32> m_VLong_Short_Type;

        [XmlElement("Scanning_Info")]
        public List<Scanning_Info> m_VScanning_Info;

        [XmlElement("JudgeMode")]
        public UInt32 m_FJudgeMode;

        [XmlElement("IsEditImageLoad")]
        public List<UInt32> m_VIsEditImageLoad;

        /// <summary>
        /// The same element names also appear on NHF_Plus_Order_Info. The two copies are separate
        /// fields, and nothing here keeps them in step.
        /// </summary>
        [XmlElement("Order_ID")]
        public String m_FOrder_ID;

        [XmlElement("Order_No_Disp")]
        public String m_FOrder_No_Disp;

        [XmlElement("Index_Info")]
        public List<Index_Info> m_VIndex_Info;

        [XmlElement("DPOF_Info")]
        public List<DPOF_Info> m_VDPOF_Info;

        [XmlElement("EZLab_InOut_Info")]
        public List<EZLab_InOut_Info> m_VEZLab_InOut_Info;

        [XmlElement("FrameSettingFilePath")]
        public List<String> m_VFrameSettingFilePath;

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";

        /// <summary>
        /// Lists start empty so callers can Add directly, and an untouched instance writes none of
        /// those elements.
        /// </summary>
        public NHF_Plus_Piece_Info()
        {
            m_VFrame_Info = new List<Frame_Info>();
            m_VPrint_Info = new List<Print_Info>();
            m_VSaveImage_Info = new List<SaveImage_Info>();
            m_VAPSFilm_Mag_Info = new List<APSFilm_Mag_Info>();
            m_VInput_Media_Type = new List<Input_Media_Type>();
            m_VLong_Short_Type = new List<UInt32>();
            m_VScanning_Info = new List<Scanning_Info>();
            m_VIsEditImageLoad = new List<UInt32>();
            m_VIndex_Info = new List<Index_Info>();
            m_VDPOF_Info = new List<DPOF_Info>();
            m_VEZLab_InOut_Info = new List<EZLab_InOut_Info>();
            m_VFrameSettingFilePath = new List<String>();
        }
    }
}
