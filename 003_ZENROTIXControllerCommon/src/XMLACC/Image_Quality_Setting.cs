/*
 * Holds one set of image quality settings for XmlSerializer. Each field maps to the child element
 * named in its attribute, the three size objects nest as sub-elements, and each List field is
 * written as repeated sibling elements with no wrapper.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    public class Image_Quality_Setting
    {
		/// <summary>
		/// Creates the three size objects and all three lists up front. If the XML lacks those
		/// elements, a deserialized instance still has empty objects and lists rather than null,
		/// and the uint fields read as 0.
		/// </summary>
		public Image_Quality_Setting()
		{
			m_FQuality_C_Size = new Quality_C_Size();
			m_FQuality_P_Size = new Quality_P_Size();
			m_FQuality_H_Size = new Quality_H_Size();
			m_VProfileSW = new List<uint>();
			m_VPrint_Quality_Setting = new List<Print_Quality_Setting>();
			m_VPrint_Profile_Setting = new List<Print_Profile_Setting>();
		}
		
        [XmlElement("Quality_C_Size")]
        public Quality_C_Size m_FQuality_C_Size;

        [XmlElement("Quality_P_Size")]
        public Quality_P_Size m_FQuality_P_Size;

        [XmlElement("Quality_H_Size")]
        public Quality_H_Size m_FQuality_H_Size;

        [XmlElement("SSUAdjust_240")]
        public uint m_FSSUAdjust_240;

        [XmlElement("SSUAdjust_135")]
        public uint m_FSSUAdjust_135;

        [XmlElement("SSUAdjust_Digi")]
        public uint m_FSSUAdjust_Digi;

        [XmlElement("SSUAdjust_Other")]
        public uint m_FSSUAdjust_Other;

        [XmlElement("Digital_Hosei_DigitalCamera")]
        public uint m_FDigital_Hosei_DigitalCamera;

        [XmlElement("Digital_Hosei_Others")]
        public uint m_FDigital_Hosei_Others;

        [XmlElement("RedEyeAutoAdj")]
        public uint m_FRedEyeAutoAdj;

        [XmlElement("FixColorSw")]
        public uint m_FFixColorSw;

        /// <summary>
        /// Each ProfileSW element adds one entry. An empty list writes nothing, so this value can
        /// be absent from the XML, unlike the plain uint fields above, which are always written.
        /// </summary>
        [XmlElement("ProfileSW")]
        public List<uint> m_VProfileSW;

        [XmlElement("Print_Quality_Setting")]
        public List<Print_Quality_Setting> m_VPrint_Quality_Setting;

        [XmlElement("Print_Profile_Setting")]
        public List<Print_Profile_Setting> m_VPrint_Profile_Setting;

		[XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
		 public string Space = "preserve";
	}
}
