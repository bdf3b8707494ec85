/*
 * Maps DVD and VCD menu, title, background-music and playback settings onto public fields for
 * XmlSerializer. Almost every value, including colors, sizes, fonts and on/off flags, is kept as
 * raw text. Any content therefore deserializes, and callers must parse these values themselves.
 * Only the four PlayTime bounds are typed as UInt32. There is no constructor and there are no
 * lists, so an element missing from the file leaves its string null and its number 0.
 */
using System;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    /// <summary>
    /// DVDInfo.xml のデシリアライザクラス
    /// </summary>
    public class DVDInfo
    {
        [XmlElement("Play")]
        public string m_FPlay;

        [XmlElement("MenuBackImage")]
        public string m_FMenuBackImage;

        [XmlElement("Title")]
        public string m_FTitle;

        [XmlElement("TitleColor")]
        public string m_FTitleColor;

        [XmlElement("TitleSize")]
        public string m_FTitleSize;

        [XmlElement("TitleFont")]
        public string m_FTitleFont;

        [XmlElement("Comment")]
        public string m_FComment;

        [XmlElement("CommentColor")]
        public string m_FCommentColor;

        [XmlElement("CommentSize")]
        public string m_FCommentSize;

        [XmlElement("CommentFont")]
        public string m_FCommentFont;

        [XmlElement("OrderBackImage")]
        public string m_FOrderBackImage;

        [XmlElement("OrderButtonImage")]
        public string m_FOrderButtonImage;

        [XmlElement("OrderPageColor")]
        public string m_FOrderPageColor;

        [XmlElement("IndexBackImage")]
        public string m_FIndexBackImage;

        [XmlElement("IndexButtonImage")]
        public string m_FIndexButtonImage;

        [XmlElement("IndexPageColor")]
        public string m_FIndexPageColor;

        [XmlElement("SlideBackImage")]
        public string m_FSlideBackImage;

        [XmlElement("SlideButtonImage")]
        public string m_FSlideButtonImage;

        [XmlElement("SlidePageColor")]
        public string m_FSlidePageColor;

        [XmlElement("DVDOpening")]
        public string m_FDVDOpening;

        [XmlElement("DVDMovie")]
        public string m_FDVDMovie;

        /// <summary>
        /// Each BGM slot pairs a Valid text flag with a Path, and both are independent strings.
        /// Nothing here ties an empty path to a disabled flag.
        /// </summary>
        [XmlElement("DVDBGM1Valid")]
        public string m_FDVDBGM1Valid;

        [XmlElement("DVDBGM1Path")]
        public string m_FDVDBGM1Path;

        [XmlElement("DVDBGM2Valid")]
        public string m_FDVDBGM2Valid;

        [XmlElement("DVDBGM2Path")]
        public string m_FDVDBGM2Path;

        [XmlElement("DVDBGM3Valid")]
        public string m_FDVDBGM3Valid;

        [XmlElement("DVDBGM3Path")]
        public string m_FDVDBGM3Path;

        [XmlElement("DVDBGM4Valid")]
        public string m_FDVDBGM4Valid;

        [XmlElement("DVDBGM4Path")]
        public string m_FDVDBGM4Path;

        [XmlElement("DVDTransition")]
        public string m_FDVDTransition;

        [XmlElement("DVDDispInfo")]
        public string m_FDVDDispInfo;

        [XmlElement("VCDOpening")]
        public string m_FVCDOpening;

        [XmlElement("VCDMovie")]
        public string m_FVCDMovie;

        [XmlElement("VCDBGMValid")]
        public string m_FVCDBGMValid;

        [XmlElement("VCDBGMPath")]
        public string m_FVCDBGMPath;

        [XmlElement("VCDDispInfo")]
        public string m_FVCDDispInfo;

        /// <summary>
        /// XmlSerializer requires these to be non-negative integers within UInt32 range. Text such
        /// as "-1" or an empty element makes deserialization throw.
        /// </summary>
        [XmlElement("PlayTime1Min")]
        public UInt32 m_FPlayTime1Min;

        [XmlElement("PlayTime1Max")]
        public UInt32 m_FPlayTime1Max;

        [XmlElement("PlayTime2Min")]
        public UInt32 m_FPlayTime2Min;

        [XmlElement("PlayTime2Max")]
        public UInt32 m_FPlayTime2Max;

        /// <summary>
        /// Written as xml:space="preserve" on this element, which tells XML readers to keep
        /// whitespace inside string values such as Title and Comment. The initializer makes it the
        /// default. A file read without the attribute keeps "preserve".
        /// </summary>
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";
    }
}
