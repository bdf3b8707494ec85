/*
 * Holds a photo's output width, height and resolution for XmlSerializer. Each field becomes a
 * child element, and a missing element leaves its value at 0.
 */
using System;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    public class CS_Output_Info
    {
		//写真幅（単位：mm）
        [XmlElement("Width")]
        public UInt32 m_FWidth;	//写真幅（単位：mm）

		//写真高さ（単位：mm）
		[XmlElement("Height")]
        public UInt32 m_FHeight;	//写真高さ（単位：mm）

		//出力解像度（単位：dpi）
		[XmlElement("Resolution")]
        public UInt32 m_FResolution;	//出力解像度（単位：dpi）

		[XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
		 public string Space = "preserve";
    }
}
