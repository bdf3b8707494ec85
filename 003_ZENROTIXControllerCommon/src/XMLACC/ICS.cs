/*
 * Describes, as XmlSerializer classes, an XML tree whose root holds a version string, repeated
 * Config elements and one Target element. Target holds a base file path and repeated Initialize,
 * Proc and Transform elements. Each Proc groups lists of image-compositing, text, line and frame
 * entries, which nest point, size, colour, font and gradation records. Constructors create every
 * nested object and list but leave strings null. As a result, untouched nested objects still
 * serialize as elements, empty lists write nothing, and unset strings are omitted. Every class in
 * this file also writes an xml:space="preserve" attribute on its element.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
	/// <summary>
	/// Root type. With no XmlRoot attribute, XmlSerializer names the root element ICS.
	/// </summary>
	public class ICS
	{
		[System.Xml.Serialization.XmlElement("Version")]
		public String m_FVersion;

		/// <summary>
		/// Each Config is a sibling Config element directly under the root, with no wrapping list
		/// element, and repeated ones are read into this list in document order.
		/// </summary>
		[System.Xml.Serialization.XmlElement("Config")]
		public List<Config> m_VConfig;

		/// <summary>
		/// Written as a single Target element. It is always present on output because the
		/// constructor creates it, unless a caller sets it to null.
		/// </summary>
		[System.Xml.Serialization.XmlElement("Target")]
		public Target m_FTarget;

        /// <summary>
        /// Written as xml:space="preserve" because the field starts non-null. The xml prefix is
        /// predefined for this namespace, so no extra declaration appears. Setting it to null drops
        /// the attribute.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";

		/// <summary>
		/// Creating the list and Target up front lets callers add Config entries and fill Target
		/// straight away.
		/// </summary>
		public ICS()
		{
			m_VConfig = new List<Config>();
			m_FTarget = new Target();
		}
	}

	public class Target
	{
		[System.Xml.Serialization.XmlElement("BaseFilePath")]
		public String m_FBaseFilePath;

		/// <summary>
		/// Initialize, Proc and Transform elements under Target are each gathered into their own
		/// list. On output all of one kind are written together, in field order.
		/// </summary>
		[System.Xml.Serialization.XmlElement("Initialize")]
		public List<Initialize> m_VInitialize;

		[System.Xml.Serialization.XmlElement("Proc")]
		public List<Proc> m_VProc;

        [System.Xml.Serialization.XmlElement("Transform")]
        public List<Transform> m_VTransform;

        [System.Xml.Serialization.XmlAttribute(AttributeName = "space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";

        public Target()
		{
			m_VInitialize = new List<Initialize>();
			m_VProc = new List<Proc>();
            m_VTransform = new List<Transform>();
		}
	}

	/// <summary>
	/// BmpChannel is a value type, so it is always written, as 0 when unset.
	/// </summary>
	public class Initialize
	{
		[System.Xml.Serialization.XmlElement("BaseSize")]
		public SizeInfo m_FBaseSize;

		[System.Xml.Serialization.XmlElement("BGColor")]
		public ColorInfo m_FBGColor;

		[System.Xml.Serialization.XmlElement("BmpChannel")]
		public Int32 m_FBmpChannel;

        [System.Xml.Serialization.XmlAttribute(AttributeName = "space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";


        public Initialize()
		{
			m_FBaseSize = new SizeInfo();
			m_FBGColor = new ColorInfo();
		}
	}

	/// <summary>
	/// Serialization writes all CompositeImage elements first, then DrawText, DrawLine and
	/// DrawFrame. Any interleaving of these kinds in a document that was read is therefore not kept
	/// on a round trip.
	/// </summary>
	public class Proc
	{
		[System.Xml.Serialization.XmlElement("CompositeImage")]
		public List<CompositeImage> m_VCompositeImage;

		[System.Xml.Serialization.XmlElement("DrawText")]
		public List<DrawText> m_VDrawText;

		[System.Xml.Serialization.XmlElement("DrawLine")]
		public List<DrawLine> m_VDrawLine;

		[System.Xml.Serialization.XmlElement("DrawFrame")]
		public List<DrawFrame> m_VDrawFrame;

        [System.Xml.Serialization.XmlAttribute(AttributeName = "space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";

        public Proc()
		{
			m_VCompositeImage = new List<CompositeImage>();
			m_VDrawText = new List<DrawText>();
			m_VDrawLine = new List<DrawLine>();
			m_VDrawFrame = new List<DrawFrame>();
		}
	}

	public class CompositeImage
	{
		[System.Xml.Serialization.XmlElement("ImageFilePath")]
		public String m_FImageFilePath;

		[System.Xml.Serialization.XmlElement("Start")]
		public PointInfo m_FStart;

		/// <summary>
		/// Each integer is its own Transparent element. For example, values 1, 2, 3 give three
		/// Transparent elements in that order.
		/// </summary>
		[System.Xml.Serialization.XmlElement("Transparent")]
		public List<Int32> m_VTransparent;

        [System.Xml.Serialization.XmlAttribute(AttributeName = "space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";

        public CompositeImage()
		{
			m_FStart = new PointInfo();
			m_VTransparent = new List<Int32>();
		}
	}

	/// <summary>
	/// For a fresh instance String stays null, so no String element is written, while every point,
	/// size, colour and gradation child is pre-created and written.
	/// </summary>
	public class DrawText
	{
		[System.Xml.Serialization.XmlElement("String")]
		public String m_FString;

		/// <summary>
		/// Font is a list, so one DrawText may carry several Font elements, or none.
		/// </summary>
		[System.Xml.Serialization.XmlElement("Font")]
		public List<FontInfo> m_VFont;

		[System.Xml.Serialization.XmlElement("Position")]
		public PointInfo m_FPosition;

		[System.Xml.Serialization.XmlElement("Size")]
		public SizeInfo m_FSize;

        [System.Xml.Serialization.XmlElement("LocateH")]
		public Int32 m_FLocateH;

        [System.Xml.Serialization.XmlElement("LocateV")]
		public Int32 m_FLocateV;

        [System.Xml.Serialization.XmlElement("CharMargin")]
		public Int32 m_FCharMargin;

        [System.Xml.Serialization.XmlElement("LineMargin")]
		public Int32 m_FLineMargin;

		[System.Xml.Serialization.XmlElement("TextColor")]
		public ColorInfo m_FTextColor;

		[System.Xml.Serialization.XmlElement("TextGradation")]
		public GradationInfo m_FTextGradation;

		[System.Xml.Serialization.XmlElement("BackColor")]
		public ColorInfo m_FBackColor;

		[System.Xml.Serialization.XmlElement("BackGradation")]
		public GradationInfo m_FBackGradation;

		/// <summary>
		/// Unsigned, so a negative number in incoming XML makes deserialization fail rather than
		/// wrap around.
		/// </summary>
		[System.Xml.Serialization.XmlElement("BackTransparency")]
		public UInt32 m_FBackTransparency;

		[System.Xml.Serialization.XmlElement("OutLineColor")]
		public ColorInfo m_FOutLineColor;

		[System.Xml.Serialization.XmlElement("OutLineThick")]
		public Int32 m_FOutLineThick;

		[System.Xml.Serialization.XmlElement("Antialiasing")]
		public Int32 m_FAntialiasing;

		[System.Xml.Serialization.XmlElement("SrcCanvasSize")]
		public SizeInfo m_FSrcCanvasSize;

        [System.Xml.Serialization.XmlAttribute(AttributeName = "space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";

        /// <summary>
        /// Every reference field except the string is created here, so nested values can be set
        /// without allocating first.
        /// </summary>
        public DrawText()
		{
			m_VFont = new List<FontInfo>();
			m_FPosition = new PointInfo();
			m_FSize = new SizeInfo();
			m_FTextColor = new ColorInfo();
			m_FTextGradation = new GradationInfo();
			m_FBackColor = new ColorInfo();
			m_FBackGradation = new GradationInfo();
			m_FOutLineColor = new ColorInfo();
			m_FSrcCanvasSize = new SizeInfo();
		}
	}

	public class DrawLine
	{
		[System.Xml.Serialization.XmlElement("Start")]
		public PointInfo m_FStart;

		[System.Xml.Serialization.XmlElement("End")]
		public PointInfo m_FEnd;

		[System.Xml.Serialization.XmlElement("Color")]
		public ColorInfo m_FColor;

		[System.Xml.Serialization.XmlElement("LineThick")]
		public Int32 m_FLineThick;

        [System.Xml.Serialization.XmlAttribute(AttributeName = "space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";

        public DrawLine()
		{
			m_FStart = new PointInfo();
			m_FEnd = new PointInfo();
			m_FColor = new ColorInfo();
		}
	}

	/// <summary>
	/// FrameColor is a single element, but FillColor repeats: an empty list writes no FillColor
	/// element at all.
	/// </summary>
	public class DrawFrame
	{
		[System.Xml.Serialization.XmlElement("Position")]
		public PointInfo m_FPosition;

		[System.Xml.Serialization.XmlElement("Size")]
		public SizeInfo m_FSize;

		[System.Xml.Serialization.XmlElement("FrameColor")]
		public ColorInfo m_FFrameColor;

		[System.Xml.Serialization.XmlElement("FrameThick")]
		public Int32 m_FFrameThick;

		[System.Xml.Serialization.XmlElement("FillColor")]
		public List<ColorInfo> m_VFillColor;

        [System.Xml.Serialization.XmlAttribute(AttributeName = "space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";

        public DrawFrame()
		{
			m_FPosition = new PointInfo();
			m_FSize = new SizeInfo();
			m_FFrameColor = new ColorInfo();
			m_VFillColor = new List<ColorInfo>();
		}
	}

	/// <summary>
	/// R, G and B are written as attributes on the element rather than as child elements, for
	/// example R="10" G="20" B="30". The UInt32 type itself allows values above 255.
	/// </summary>
	public class RGBColor
	{
		[System.Xml.Serialization.XmlAttribute("R")]
		public UInt32 m_FR;

		[System.Xml.Serialization.XmlAttribute("G")]
		public UInt32 m_FG;

		[System.Xml.Serialization.XmlAttribute("B")]
		public UInt32 m_FB;

        [System.Xml.Serialization.XmlAttribute(AttributeName = "space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";
	}

	/// <summary>
	/// No constructor is needed because FaceName is the only reference field. It is omitted until
	/// set, while every numeric field is always written.
	/// </summary>
	public class FontInfo
	{
		[System.Xml.Serialization.XmlElement("Height")]
		public Int32 m_FHeight;

		[System.Xml.Serialization.XmlElement("Width")]
		public Int32 m_FWidth;

		[System.Xml.Serialization.XmlElement("Weight")]
		public Int32 m_FWeight;

		[System.Xml.Serialization.XmlElement("Escapement")]
		public Int32 m_FEscapement;

		[System.Xml.Serialization.XmlElement("Orientation")]
		public Int32 m_FOrientation;

		[System.Xml.Serialization.XmlElement("Italic")]
		public UInt32 m_FItalic;

		[System.Xml.Serialization.XmlElement("Underline")]
		public UInt32 m_FUnderline;

		[System.Xml.Serialization.XmlElement("StrikeOut")]
		public UInt32 m_FStrikeOut;

		[System.Xml.Serialization.XmlElement("CharSet")]
		public UInt32 m_FCharSet;

		[System.Xml.Serialization.XmlElement("OutPrecision")]
		public UInt32 m_FOutPrecision;

		[System.Xml.Serialization.XmlElement("ClipPrecision")]
		public UInt32 m_FClipPrecision;

		[System.Xml.Serialization.XmlElement("Quality")]
		public UInt32 m_FQuality;

		[System.Xml.Serialization.XmlElement("PitchAndFamily")]
		public UInt32 m_FPitchAndFamily;

		[System.Xml.Serialization.XmlElement("FaceName")]
		public String m_FFaceName;

		[System.Xml.Serialization.XmlElement("DrawMode")]
		public UInt32 m_FDrawMode;

        [System.Xml.Serialization.XmlAttribute(AttributeName = "space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";
	}

	/// <summary>
	/// Type is always written. Both colours are pre-created by the constructor, so Color1 and
	/// Color2 elements appear even when untouched.
	/// </summary>
	public class GradationInfo
	{
		[System.Xml.Serialization.XmlElement("Type")]
		public UInt32 m_FType;

		[System.Xml.Serialization.XmlElement("Color1")]
		public ColorInfo m_FColor1;

		[System.Xml.Serialization.XmlElement("Color2")]
		public ColorInfo m_FColor2;

        [System.Xml.Serialization.XmlAttribute(AttributeName = "space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public String Space = "preserve";

        public GradationInfo()
		{
			m_FColor1 = new ColorInfo();
			m_FColor2 = new ColorInfo();
		}
	}
}
