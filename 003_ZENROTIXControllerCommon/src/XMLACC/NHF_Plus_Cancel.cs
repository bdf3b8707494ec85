/*
 * Describes a cancel request for XmlSerializer. It has a version, a signed cancel kind and a
 * delete-folder flag, plus optional repeated input-cancel kinds and frame numbers.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    /// <summary>
    /// NHF_Plus_Cancel.xml ルートクラス
    /// </summary>
    public class NHF_Plus_Cancel
    {
        [XmlElement("Version")]
        public UInt32 m_FVersion;

        /// <summary>
        /// Int32 lets this value be negative in the file, unlike the UInt32 fields beside it.
        /// </summary>
        [XmlElement("Cancel_Kind")]
        public Int32 m_FCancel_Kind;

        [XmlElement("Delete_Folder")]
        public UInt32 m_FDelete_Folder;

        [XmlElement("InpCancel_Kind")]
        public List<UInt32> m_VInpCancel_Kind;

        [XmlElement("InpCancel_ReqFrameNo")]
        public List<UInt32> m_VInpCancel_ReqFrameNo;

        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";

        /// <summary>
        /// Both lists start empty, so a fresh instance writes neither InpCancel element.
        /// </summary>
        public NHF_Plus_Cancel()
        {
            m_VInpCancel_Kind = new List<UInt32>();
            m_VInpCancel_ReqFrameNo = new List<UInt32>();
        }
    }
}
