/*
 * Defines the object tree that XmlSerializer writes and reads for a media output setup.
 * Media_Output is the root. It holds lists of Output_Format, Viewer_Settings and DPOF_Info
 * entries, plus single drive, folder and type values. Output_Format branches into per-format
 * settings, and JPEG_Settings carries EXIF_Info blocks. Every class is a passive holder: its
 * public fields map to elements by the names in the attributes, it has a parameterless constructor
 * for the serializer, and it has an xml:space attribute set to preserve. Constructors create lists
 * empty rather than null, and no class checks values, list lengths or agreement between fields.
 */
namespace ZENROTIX.Controller.Common.XMLACC
{
	/// <summary>
	/// Holds four signed edges serialized as Top, Left, Bottom and Right child elements. Nothing
	/// orders or bounds them, so a Bottom smaller than Top, or a negative edge, is stored and
	/// written back unchanged.
	/// </summary>
	public class DPOF_Trim_Info
	{
		[System.Xml.Serialization.XmlElement("Top")]
		public int m_FTop;
		[System.Xml.Serialization.XmlElement("Left")]
		public int m_FLeft;
		[System.Xml.Serialization.XmlElement("Bottom")]
		public int m_FBottom;
		[System.Xml.Serialization.XmlElement("Right")]
		public int m_FRight;
		
		/// <summary>
		/// Has the XML namespace, so it is written as the reserved xml:space attribute, which tells
		/// XML processors that honor it to treat whitespace inside the element as significant. It
		/// has no DefaultValue, so it is emitted on every instance. When a document being read
		/// lacks the attribute, the field keeps its initializer value of preserve.
		/// </summary>
		[System.Xml.Serialization.XmlAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";

		/// <summary>
		/// XmlSerializer needs a public parameterless constructor to build the object before
		/// filling fields. All four edges start at 0, which is also what a read leaves for any edge
		/// element missing from the document.
		/// </summary>
		public DPOF_Trim_Info()
		{
		}
	}

	/// <summary>
	/// Holds seven independent lists. Because XmlElement sits on list fields, each serializes as a
	/// run of repeated sibling elements, one per item, with no wrapper element. The code keeps no
	/// link between the lists. If a caller adds a Templete_Kind without a matching TempleteID, the
	/// counts drift apart, and pairing entries by index no longer lines them up.
	/// </summary>
	public class Templete_Info
	{
		/// <summary>
		/// Items are uint. A negative or non-numeric Templete_Kind text makes deserialization throw
		/// instead of skipping the item.
		/// </summary>
		[System.Xml.Serialization.XmlElement("Templete_Kind")]
		public System.Collections.Generic.List<uint> m_VTemplete_Kind;
		[System.Xml.Serialization.XmlElement("Templete_Info_File")]
		public System.Collections.Generic.List<string> m_VTemplete_Info_File;
		[System.Xml.Serialization.XmlElement("Templete_File_Path")]
		public System.Collections.Generic.List<string> m_VTemplete_File_Path;
		[System.Xml.Serialization.XmlElement("InsetStrings_Info_File")]
		public System.Collections.Generic.List<string> m_VInsetStrings_Info_File;
		/// <summary>
		/// Stored as int rather than bool, so any integer round-trips. The code gives no meaning to
		/// particular values.
		/// </summary>
		[System.Xml.Serialization.XmlElement("Templete_IsCreated")]
		public System.Collections.Generic.List<int> m_VTemplete_IsCreated;
		[System.Xml.Serialization.XmlElement("Templete_Created_Path")]
		public System.Collections.Generic.List<string> m_VTemplete_Created_Path;
		/// <summary>
		/// TempleteID is a plain int list. Nothing enforces uniqueness, so duplicate IDs are
		/// written and read back as they are.
		/// </summary>
		[System.Xml.Serialization.XmlElement("TempleteID")]
		public System.Collections.Generic.List<int> m_VTempleteID;
		
		[System.Xml.Serialization.XmlAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";

		/// <summary>
		/// Lists start empty instead of null, so callers can Add without a null check. On read,
		/// XmlSerializer appends items into these existing lists, so an element absent from the
		/// document simply leaves its list empty.
		/// </summary>
		public Templete_Info()
		{
			m_VTemplete_Kind = new System.Collections.Generic.List<uint>();
			m_VTemplete_Info_File = new System.Collections.Generic.List<string>();
			m_VTemplete_File_Path = new System.Collections.Generic.List<string>();
			m_VInsetStrings_Info_File = new System.Collections.Generic.List<string>();
			m_VTemplete_IsCreated = new System.Collections.Generic.List<int>();
			m_VTemplete_Created_Path = new System.Collections.Generic.List<string>();
			m_VTempleteID = new System.Collections.Generic.List<int>();
		}
	}

	/// <summary>
	/// Keeps one list per tag, each serialized as repeated elements under the tag's name. Many tags
	/// come as separate _n and _d lists, and nothing combines them or checks their counts. For
	/// example, if m_VExposureTime_n holds two items and m_VExposureTime_d holds one, the XML has
	/// two ExposureTime_n elements and one ExposureTime_d, and a read returns the same uneven
	/// counts.
	/// </summary>
	public class EXIF_Info
	{
		[System.Xml.Serialization.XmlElement("Make")]
		public System.Collections.Generic.List<string> m_VMake;
		[System.Xml.Serialization.XmlElement("Model")]
		public System.Collections.Generic.List<string> m_VModel;
		/// <summary>
		/// Most tags use uint items. A negative number or non-numeric text in such an element makes
		/// deserialization throw, so values must already fit the unsigned range when written.
		/// </summary>
		[System.Xml.Serialization.XmlElement("Orientation")]
		public System.Collections.Generic.List<uint> m_VOrientation;
		[System.Xml.Serialization.XmlElement("Xresolution_n")]
		public System.Collections.Generic.List<uint> m_VXresolution_n;
		[System.Xml.Serialization.XmlElement("Xresolution_d")]
		public System.Collections.Generic.List<uint> m_VXresolution_d;
		[System.Xml.Serialization.XmlElement("Yresolution_n")]
		public System.Collections.Generic.List<uint> m_VYresolution_n;
		[System.Xml.Serialization.XmlElement("Yresolution_d")]
		public System.Collections.Generic.List<uint> m_VYresolution_d;
		[System.Xml.Serialization.XmlElement("ResolutionUnit")]
		public System.Collections.Generic.List<int> m_VResolutionUnit;
		[System.Xml.Serialization.XmlElement("software")]
		public System.Collections.Generic.List<string> m_Vsoftware;
		/// <summary>
		/// Date fields are plain strings, so the serializer neither parses nor reformats them.
		/// Whatever text is stored comes back unchanged, including an empty string.
		/// </summary>
		[System.Xml.Serialization.XmlElement("DateTime")]
		public System.Collections.Generic.List<string> m_VDateTime;
		[System.Xml.Serialization.XmlElement("WhitePoint_n")]
		public System.Collections.Generic.List<uint> m_VWhitePoint_n;
		[System.Xml.Serialization.XmlElement("WhitePoint_d")]
		public System.Collections.Generic.List<uint> m_VWhitePoint_d;
		[System.Xml.Serialization.XmlElement("PrimaryChromaticities_n")]
		public System.Collections.Generic.List<uint> m_VPrimaryChromaticities_n;
		[System.Xml.Serialization.XmlElement("PrimaryChromaticities_d")]
		public System.Collections.Generic.List<uint> m_VPrimaryChromaticities_d;
		[System.Xml.Serialization.XmlElement("YCbCrCoefficients_n")]
		public System.Collections.Generic.List<uint> m_VYCbCrCoefficients_n;
		[System.Xml.Serialization.XmlElement("YCbCrCoefficients_d")]
		public System.Collections.Generic.List<uint> m_VYCbCrCoefficients_d;
		[System.Xml.Serialization.XmlElement("YCbCrPositoning")]
		public System.Collections.Generic.List<uint> m_VYCbCrPositoning;
		[System.Xml.Serialization.XmlElement("ExifIFDPointer")]
		public System.Collections.Generic.List<uint> m_VExifIFDPointer;
		[System.Xml.Serialization.XmlElement("ExposureTime_n")]
		public System.Collections.Generic.List<uint> m_VExposureTime_n;
		[System.Xml.Serialization.XmlElement("ExposureTime_d")]
		public System.Collections.Generic.List<uint> m_VExposureTime_d;
		[System.Xml.Serialization.XmlElement("Fnumber_n")]
		public System.Collections.Generic.List<uint> m_VFnumber_n;
		[System.Xml.Serialization.XmlElement("Fnumber_d")]
		public System.Collections.Generic.List<uint> m_VFnumber_d;
		[System.Xml.Serialization.XmlElement("ExposureProgram")]
		public System.Collections.Generic.List<uint> m_VExposureProgram;
		[System.Xml.Serialization.XmlElement("SpectralSensitivity")]
		public System.Collections.Generic.List<uint> m_VSpectralSensitivity;
		/// <summary>
		/// ISOSpeedRatings is one of the few int lists here, so unlike its uint neighbors it
		/// accepts negative text on read.
		/// </summary>
		[System.Xml.Serialization.XmlElement("ISOSpeedRatings")]
		public System.Collections.Generic.List<int> m_VISOSpeedRatings;
		[System.Xml.Serialization.XmlElement("ExifVersion")]
		public System.Collections.Generic.List<string> m_VExifVersion;
		[System.Xml.Serialization.XmlElement("DateTimeOriginal")]
		public System.Collections.Generic.List<string> m_VDateTimeOriginal;
		[System.Xml.Serialization.XmlElement("DateTimeDigitized")]
		public System.Collections.Generic.List<string> m_VDateTimeDigitized;
		[System.Xml.Serialization.XmlElement("ComponentsCongiguration")]
		public System.Collections.Generic.List<string> m_VComponentsCongiguration;
		/// <summary>
		/// ShutterSpeedValue, BrightnessValue and ExposureBiasValue use int for both _n and _d.
		/// ResolutionUnit, the pixel dimensions and InteroperabilityIFDPointer are also int. Only
		/// these tags can hold negative numbers.
		/// </summary>
		[System.Xml.Serialization.XmlElement("ShutterSpeedValue_n")]
		public System.Collections.Generic.List<int> m_VShutterSpeedValue_n;
		[System.Xml.Serialization.XmlElement("ShutterSpeedValue_d")]
		public System.Collections.Generic.List<int> m_VShutterSpeedValue_d;
		[System.Xml.Serialization.XmlElement("ApertureValue_n")]
		public System.Collections.Generic.List<uint> m_VApertureValue_n;
		[System.Xml.Serialization.XmlElement("ApertureValue_d")]
		public System.Collections.Generic.List<uint> m_VApertureValue_d;
		[System.Xml.Serialization.XmlElement("BrightnessValue_n")]
		public System.Collections.Generic.List<int> m_VBrightnessValue_n;
		[System.Xml.Serialization.XmlElement("BrightnessValue_d")]
		public System.Collections.Generic.List<int> m_VBrightnessValue_d;
		[System.Xml.Serialization.XmlElement("ExposureBiasValue_n")]
		public System.Collections.Generic.List<int> m_VExposureBiasValue_n;
		[System.Xml.Serialization.XmlElement("ExposureBiasValue_d")]
		public System.Collections.Generic.List<int> m_VExposureBiasValue_d;
		[System.Xml.Serialization.XmlElement("MaxApertureValue_n")]
		public System.Collections.Generic.List<uint> m_VMaxApertureValue_n;
		[System.Xml.Serialization.XmlElement("MaxApertureValue_d")]
		public System.Collections.Generic.List<uint> m_VMaxApertureValue_d;
		[System.Xml.Serialization.XmlElement("SubjectDistance_n")]
		public System.Collections.Generic.List<uint> m_VSubjectDistance_n;
		[System.Xml.Serialization.XmlElement("SubjectDistance_d")]
		public System.Collections.Generic.List<uint> m_VSubjectDistance_d;
		[System.Xml.Serialization.XmlElement("MeteringMode")]
		public System.Collections.Generic.List<uint> m_VMeteringMode;
		[System.Xml.Serialization.XmlElement("LightSource")]
		public System.Collections.Generic.List<uint> m_VLightSource;
		[System.Xml.Serialization.XmlElement("Flash")]
		public System.Collections.Generic.List<uint> m_VFlash;
		[System.Xml.Serialization.XmlElement("FocalLength_n")]
		public System.Collections.Generic.List<uint> m_VFocalLength_n;
		[System.Xml.Serialization.XmlElement("FocalLength_d")]
		public System.Collections.Generic.List<uint> m_VFocalLength_d;
		/// <summary>
		/// SubjectArea is a single uint list. Several values become several SubjectArea siblings,
		/// and their order in the list is the order written and read.
		/// </summary>
		[System.Xml.Serialization.XmlElement("SubjectArea")]
		public System.Collections.Generic.List<uint> m_VSubjectArea;
		[System.Xml.Serialization.XmlElement("UserComment")]
		public System.Collections.Generic.List<string> m_VUserComment;
		[System.Xml.Serialization.XmlElement("FlashPixVersion")]
		public System.Collections.Generic.List<string> m_VFlashPixVersion;
		[System.Xml.Serialization.XmlElement("ColorSpace")]
		public System.Collections.Generic.List<uint> m_VColorSpace;
		/// <summary>
		/// PixelXDimension and PixelYDimension are separate int lists. Nothing ties their counts to
		/// each other or to any other tag.
		/// </summary>
		[System.Xml.Serialization.XmlElement("PixelXDimension")]
		public System.Collections.Generic.List<int> m_VPixelXDimension;
		[System.Xml.Serialization.XmlElement("PixelYDimension")]
		public System.Collections.Generic.List<int> m_VPixelYDimension;
		[System.Xml.Serialization.XmlElement("InteroperabilityIFDPointer")]
		public System.Collections.Generic.List<int> m_VInteroperabilityIFDPointer;
		[System.Xml.Serialization.XmlElement("FlashEnergy_n")]
		public System.Collections.Generic.List<uint> m_VFlashEnergy_n;
		[System.Xml.Serialization.XmlElement("FlashEnergy_d")]
		public System.Collections.Generic.List<uint> m_VFlashEnergy_d;
		[System.Xml.Serialization.XmlElement("FocalPlaneXResolution_n")]
		public System.Collections.Generic.List<uint> m_VFocalPlaneXResolution_n;
		[System.Xml.Serialization.XmlElement("FocalPlaneXResolution_d")]
		public System.Collections.Generic.List<uint> m_VFocalPlaneXResolution_d;
		[System.Xml.Serialization.XmlElement("FocalPlaneYResolution_n")]
		public System.Collections.Generic.List<uint> m_VFocalPlaneYResolution_n;
		[System.Xml.Serialization.XmlElement("FocalPlaneYResolution_d")]
		public System.Collections.Generic.List<uint> m_VFocalPlaneYResolution_d;
		[System.Xml.Serialization.XmlElement("FocalPlaneResolutionUnit")]
		public System.Collections.Generic.List<uint> m_VFocalPlaneResolutionUnit;
		[System.Xml.Serialization.XmlElement("SubjectLocation_x")]
		public System.Collections.Generic.List<uint> m_VSubjectLocation_x;
		[System.Xml.Serialization.XmlElement("SubjectLocation_y")]
		public System.Collections.Generic.List<uint> m_VSubjectLocation_y;
		[System.Xml.Serialization.XmlElement("ExposureIndex_n")]
		public System.Collections.Generic.List<uint> m_VExposureIndex_n;
		[System.Xml.Serialization.XmlElement("ExposureIndex_d")]
		public System.Collections.Generic.List<uint> m_VExposureIndex_d;
		[System.Xml.Serialization.XmlElement("SensingMethod")]
		public System.Collections.Generic.List<uint> m_VSensingMethod;
		[System.Xml.Serialization.XmlElement("FileSource")]
		public System.Collections.Generic.List<uint> m_VFileSource;
		[System.Xml.Serialization.XmlElement("SceneType")]
		public System.Collections.Generic.List<uint> m_VSceneType;
		[System.Xml.Serialization.XmlElement("CFAPattern")]
		public System.Collections.Generic.List<string> m_VCFAPattern;
		[System.Xml.Serialization.XmlElement("CustomRedered")]
		public System.Collections.Generic.List<uint> m_VCustomRedered;
		[System.Xml.Serialization.XmlElement("ExposureMode")]
		public System.Collections.Generic.List<uint> m_VExposureMode;
		[System.Xml.Serialization.XmlElement("WhiteBalance")]
		public System.Collections.Generic.List<uint> m_VWhiteBalance;
		[System.Xml.Serialization.XmlElement("DigitalZoomRatio_n")]
		public System.Collections.Generic.List<uint> m_VDigitalZoomRatio_n;
		[System.Xml.Serialization.XmlElement("DigitalZoomRatio_d")]
		public System.Collections.Generic.List<uint> m_VDigitalZoomRatio_d;
		[System.Xml.Serialization.XmlElement("FocalLengthIn35mmFilm")]
		public System.Collections.Generic.List<uint> m_VFocalLengthIn35mmFilm;
		[System.Xml.Serialization.XmlElement("SceneCaptureType")]
		public System.Collections.Generic.List<uint> m_VSceneCaptureType;
		[System.Xml.Serialization.XmlElement("GainControl_n")]
		public System.Collections.Generic.List<uint> m_VGainControl_n;
		[System.Xml.Serialization.XmlElement("GainControl_d")]
		public System.Collections.Generic.List<uint> m_VGainControl_d;
		/// <summary>
		/// GainControl exists both as a single list and as an _n/_d pair. These are three separate
		/// fields and element names, and nothing copies values between them.
		/// </summary>
		[System.Xml.Serialization.XmlElement("GainControl")]
		public System.Collections.Generic.List<uint> m_VGainControl;
		[System.Xml.Serialization.XmlElement("Contrast")]
		public System.Collections.Generic.List<uint> m_VContrast;
		[System.Xml.Serialization.XmlElement("Saturation")]
		public System.Collections.Generic.List<uint> m_VSaturation;
		[System.Xml.Serialization.XmlElement("Sharpness")]
		public System.Collections.Generic.List<uint> m_VSharpness;
		[System.Xml.Serialization.XmlElement("DeviceSettingDescription")]
		public System.Collections.Generic.List<string> m_VDeviceSettingDescription;
		[System.Xml.Serialization.XmlElement("SubjectDistanceRange")]
		public System.Collections.Generic.List<uint> m_VSubjectDistanceRange;
		[System.Xml.Serialization.XmlElement("ImageUniqueID")]
		public System.Collections.Generic.List<string> m_VImageUniqueID;
		[System.Xml.Serialization.XmlElement("Gamma_n")]
		public System.Collections.Generic.List<uint> m_VGamma_n;
		[System.Xml.Serialization.XmlElement("Gamma_d")]
		public System.Collections.Generic.List<uint> m_VGamma_d;
		/// <summary>
		/// InteroperabilityIndex is uint here, while InteroperabilityVersion below is a string.
		/// Each reads back only the text its own type can parse.
		/// </summary>
		[System.Xml.Serialization.XmlElement("InteroperabilityIndex")]
		public System.Collections.Generic.List<uint> m_VInteroperabilityIndex;
		[System.Xml.Serialization.XmlElement("InteroperabilityVersion")]
		public System.Collections.Generic.List<string> m_VInteroperabilityVersion;
		[System.Xml.Serialization.XmlElement("FilmProductCode")]
		public System.Collections.Generic.List<string> m_VFilmProductCode;
		[System.Xml.Serialization.XmlElement("ImageSource")]
		public System.Collections.Generic.List<uint> m_VImageSource;
		[System.Xml.Serialization.XmlElement("IntendedPrintArea")]
		public System.Collections.Generic.List<uint> m_VIntendedPrintArea;
		[System.Xml.Serialization.XmlElement("CameraOwnerID")]
		public System.Collections.Generic.List<string> m_VCameraOwnerID;
		[System.Xml.Serialization.XmlElement("GroupCaption")]
		public System.Collections.Generic.List<string> m_VGroupCaption;
		[System.Xml.Serialization.XmlElement("OrderID")]
		public System.Collections.Generic.List<string> m_VOrderID;
		[System.Xml.Serialization.XmlElement("ScanFramSeqNum")]
		public System.Collections.Generic.List<uint> m_VScanFramSeqNum;
		[System.Xml.Serialization.XmlElement("FilmCategory")]
		public System.Collections.Generic.List<uint> m_VFilmCategory;
		[System.Xml.Serialization.XmlElement("Filmgencode")]
		public System.Collections.Generic.List<string> m_VFilmgencode;
		[System.Xml.Serialization.XmlElement("ScannerSoftware")]
		public System.Collections.Generic.List<string> m_VScannerSoftware;
		[System.Xml.Serialization.XmlElement("FilmSize")]
		public System.Collections.Generic.List<uint> m_VFilmSize;
		[System.Xml.Serialization.XmlElement("MetadataVersionNum")]
		public System.Collections.Generic.List<string> m_VMetadataVersionNum;
		/// <summary>
		/// EditTagArray writes each uint as its own EditTagArray element rather than as one packed
		/// value.
		/// </summary>
		[System.Xml.Serialization.XmlElement("EditTagArray")]
		public System.Collections.Generic.List<uint> m_VEditTagArray;
		[System.Xml.Serialization.XmlElement("Magnigication_n")]
		public System.Collections.Generic.List<uint> m_VMagnigication_n;
		[System.Xml.Serialization.XmlElement("Magnigication_d")]
		public System.Collections.Generic.List<uint> m_VMagnigication_d;
		/// <summary>
		/// Each uint becomes its own EXIF_Thumbnail element, so a list of 1,000 items yields 1,000
		/// sibling elements under EXIF_Info. Thumbnail_EXIF_Info uses the same element name.
		/// </summary>
		[System.Xml.Serialization.XmlElement("EXIF_Thumbnail")]
		public System.Collections.Generic.List<uint> m_VEXIF_Thumbnail;
		
		[System.Xml.Serialization.XmlAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";

		/// <summary>
		/// Creates about a hundred empty lists even when most tags go unused. Empty lists emit no
		/// elements, so an instance with nothing added serializes as just the EXIF_Info element and
		/// its xml:space attribute.
		/// </summary>
		public EXIF_Info()
		{
			m_VMake = new System.Collections.Generic.List<string>();
			m_VModel = new System.Collections.Generic.List<string>();
			m_VOrientation = new System.Collections.Generic.List<uint>();
			m_VXresolution_n = new System.Collections.Generic.List<uint>();
			m_VXresolution_d = new System.Collections.Generic.List<uint>();
			m_VYresolution_n = new System.Collections.Generic.List<uint>();
			m_VYresolution_d = new System.Collections.Generic.List<uint>();
			m_VResolutionUnit = new System.Collections.Generic.List<int>();
			m_Vsoftware = new System.Collections.Generic.List<string>();
			m_VDateTime = new System.Collections.Generic.List<string>();
			m_VWhitePoint_n = new System.Collections.Generic.List<uint>();
			m_VWhitePoint_d = new System.Collections.Generic.List<uint>();
			m_VPrimaryChromaticities_n = new System.Collections.Generic.List<uint>();
			m_VPrimaryChromaticities_d = new System.Collections.Generic.List<uint>();
			m_VYCbCrCoefficients_n = new System.Collections.Generic.List<uint>();
			m_VYCbCrCoefficients_d = new System.Collections.Generic.List<uint>();
			m_VYCbCrPositoning = new System.Collections.Generic.List<uint>();
			m_VExifIFDPointer = new System.Collections.Generic.List<uint>();
			m_VExposureTime_n = new System.Collections.Generic.List<uint>();
			m_VExposureTime_d = new System.Collections.Generic.List<uint>();
			m_VFnumber_n = new System.Collections.Generic.List<uint>();
			m_VFnumber_d = new System.Collections.Generic.List<uint>();
			m_VExposureProgram = new System.Collections.Generic.List<uint>();
			m_VSpectralSensitivity = new System.Collections.Generic.List<uint>();
			m_VISOSpeedRatings = new System.Collections.Generic.List<int>();
			m_VExifVersion = new System.Collections.Generic.List<string>();
			m_VDateTimeOriginal = new System.Collections.Generic.List<string>();
			m_VDateTimeDigitized = new System.Collections.Generic.List<string>();
			m_VComponentsCongiguration = new System.Collections.Generic.List<string>();
			m_VShutterSpeedValue_n = new System.Collections.Generic.List<int>();
			m_VShutterSpeedValue_d = new System.Collections.Generic.List<int>();
			m_VApertureValue_n = new System.Collections.Generic.List<uint>();
			m_VApertureValue_d = new System.Collections.Generic.List<uint>();
			m_VBrightnessValue_n = new System.Collections.Generic.List<int>();
			m_VBrightnessValue_d = new System.Collections.Generic.List<int>();
			m_VExposureBiasValue_n = new System.Collections.Generic.List<int>();
			m_VExposureBiasValue_d = new System.Collections.Generic.List<int>();
			m_VMaxApertureValue_n = new System.Collections.Generic.List<uint>();
			m_VMaxApertureValue_d = new System.Collections.Generic.List<uint>();
			m_VSubjectDistance_n = new System.Collections.Generic.List<uint>();
			m_VSubjectDistance_d = new System.Collections.Generic.List<uint>();
			m_VMeteringMode = new System.Collections.Generic.List<uint>();
			m_VLightSource = new System.Collections.Generic.List<uint>();
			m_VFlash = new System.Collections.Generic.List<uint>();
			m_VFocalLength_n = new System.Collections.Generic.List<uint>();
			m_VFocalLength_d = new System.Collections.Generic.List<uint>();
			m_VSubjectArea = new System.Collections.Generic.List<uint>();
			m_VUserComment = new System.Collections.Generic.List<string>();
			m_VFlashPixVersion = new System.Collections.Generic.List<string>();
			m_VColorSpace = new System.Collections.Generic.List<uint>();
			m_VPixelXDimension = new System.Collections.Generic.List<int>();
			m_VPixelYDimension = new System.Collections.Generic.List<int>();
			m_VInteroperabilityIFDPointer = new System.Collections.Generic.List<int>();
			m_VFlashEnergy_n = new System.Collections.Generic.List<uint>();
			m_VFlashEnergy_d = new System.Collections.Generic.List<uint>();
			m_VFocalPlaneXResolution_n = new System.Collections.Generic.List<uint>();
			m_VFocalPlaneXResolution_d = new System.Collections.Generic.List<uint>();
			m_VFocalPlaneYResolution_n = new System.Collections.Generic.List<uint>();
			m_VFocalPlaneYResolution_d = new System.Collections.Generic.List<uint>();
			m_VFocalPlaneResolutionUnit = new System.Collections.Generic.List<uint>();
			m_VSubjectLocation_x = new System.Collections.Generic.List<uint>();
			m_VSubjectLocation_y = new System.Collections.Generic.List<uint>();
			m_VExposureIndex_n = new System.Collections.Generic.List<uint>();
			m_VExposureIndex_d = new System.Collections.Generic.List<uint>();
			m_VSensingMethod = new System.Collections.Generic.List<uint>();
			m_VFileSource = new System.Collections.Generic.List<uint>();
			m_VSceneType = new System.Collections.Generic.List<uint>();
			m_VCFAPattern = new System.Collections.Generic.List<string>();
			m_VCustomRedered = new System.Collections.Generic.List<uint>();
			m_VExposureMode = new System.Collections.Generic.List<uint>();
			m_VWhiteBalance = new System.Collections.Generic.List<uint>();
			m_VDigitalZoomRatio_n = new System.Collections.Generic.List<uint>();
			m_VDigitalZoomRatio_d = new System.Collections.Generic.List<uint>();
			m_VFocalLengthIn35mmFilm = new System.Collections.Generic.List<uint>();
			m_VSceneCaptureType = new System.Collections.Generic.List<uint>();
			m_VGainControl_n = new System.Collections.Generic.List<uint>();
			m_VGainControl_d = new System.Collections.Generic.List<uint>();
			m_VGainControl = new System.Collections.Generic.List<uint>();
			m_VContrast = new System.Collections.Generic.List<uint>();
			m_VSaturation = new System.Collections.Generic.List<uint>();
			m_VSharpness = new System.Collections.Generic.List<uint>();
			m_VDeviceSettingDescription = new System.Collections.Generic.List<string>();
			m_VSubjectDistanceRange = new System.Collections.Generic.List<uint>();
			m_VImageUniqueID = new System.Collections.Generic.List<string>();
			m_VGamma_n = new System.Collections.Generic.List<uint>();
			m_VGamma_d = new System.Collections.Generic.List<uint>();
			m_VInteroperabilityIndex = new System.Collections.Generic.List<uint>();
			m_VInteroperabilityVersion = new System.Collections.Generic.List<string>();
			m_VFilmProductCode = new System.Collections.Generic.List<string>();
			m_VImageSource = new System.Collections.Generic.List<uint>();
			m_VIntendedPrintArea = new System.Collections.Generic.List<uint>();
			m_VCameraOwnerID = new System.Collections.Generic.List<string>();
			m_VGroupCaption = new System.Collections.Generic.List<string>();
			m_VOrderID = new System.Collections.Generic.List<string>();
			m_VScanFramSeqNum = new System.Collections.Generic.List<uint>();
			m_VFilmCategory = new System.Collections.Generic.List<uint>();
			m_VFilmgencode = new System.Collections.Generic.List<string>();
			m_VScannerSoftware = new System.Collections.Generic.List<string>();
			m_VFilmSize = new System.Collections.Generic.List<uint>();
			m_VMetadataVersionNum = new System.Collections.Generic.List<string>();
			m_VEditTagArray = new System.Collections.Generic.List<uint>();
			m_VMagnigication_n = new System.Collections.Generic.List<uint>();
			m_VMagnigication_d = new System.Collections.Generic.List<uint>();
			m_VEXIF_Thumbnail = new System.Collections.Generic.List<uint>();
		}
	}

	/// <summary>
	/// The class is recursive: each instance holds a list of child instances under the same element
	/// name, so a document can nest Thumbnail_EXIF_Info to any depth. Construction stays finite
	/// because the constructor creates only an empty child list, never a child. Adding an instance
	/// to its own list makes serialization throw on the circular reference.
	/// </summary>
	public class Thumbnail_EXIF_Info
	{
		[System.Xml.Serialization.XmlElement("EXIF_Thumbnail")]
		public System.Collections.Generic.List<uint> m_VEXIF_Thumbnail;
		[System.Xml.Serialization.XmlElement("Thumbnail_EXIF_Info")]
		public System.Collections.Generic.List<Thumbnail_EXIF_Info> m_VThumbnail_EXIF_Info;
		
		[System.Xml.Serialization.XmlAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";

		/// <summary>
		/// Both lists start empty. A leaf instance therefore writes no EXIF_Thumbnail and no nested
		/// Thumbnail_EXIF_Info elements.
		/// </summary>
		public Thumbnail_EXIF_Info()
		{
			m_VEXIF_Thumbnail = new System.Collections.Generic.List<uint>();
			m_VThumbnail_EXIF_Info = new System.Collections.Generic.List<Thumbnail_EXIF_Info>();
		}
	}

	/// <summary>
	/// Root of the tree. The single fields appear once and the list fields repeat. The uint fields
	/// are always written, as 0 when unset. The string fields are left out of the output while null
	/// and stay null on read when their element is missing.
	/// </summary>
	public class Media_Output
	{
		/// <summary>
		/// Each item becomes one Output_Format element directly under Media_Output, with no
		/// wrapper. List order is the order written and the order read back.
		/// </summary>
		[System.Xml.Serialization.XmlElement("Output_Format")]
		public System.Collections.Generic.List<Output_Format> m_VOutput_Format;
		[System.Xml.Serialization.XmlElement("Viewer_Settings")]
		public System.Collections.Generic.List<Viewer_Settings> m_VViewer_Settings;
		/// <summary>
		/// m_FOutput_Drive and m_FOutput_Drive_Letter are independent fields. Setting one does not
		/// update the other, so consumers must keep them consistent themselves.
		/// </summary>
		[System.Xml.Serialization.XmlElement("Output_Drive")]
		public uint m_FOutput_Drive;
		[System.Xml.Serialization.XmlElement("Output_Drive_Letter")]
		public string m_FOutput_Drive_Letter;
		/// <summary>
		/// Stored as raw text with no path handling. Separators, trailing slashes and whitespace
		/// are written back exactly as given.
		/// </summary>
		[System.Xml.Serialization.XmlElement("Output_Folder")]
		public string m_FOutput_Folder;
		[System.Xml.Serialization.XmlElement("Output_Type")]
		public uint m_FOutput_Type;
		[System.Xml.Serialization.XmlElement("DPOF_Info")]
		public System.Collections.Generic.List<DPOF_Info> m_VDPOF_Info;
		/// <summary>
		/// Frame_Sort_SW is a uint list rather than a single value. Several entries produce several
		/// sibling elements.
		/// </summary>
		[System.Xml.Serialization.XmlElement("Frame_Sort_SW")]
		public System.Collections.Generic.List<uint> m_VFrame_Sort_SW;
		
		[System.Xml.Serialization.XmlAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";

		/// <summary>
		/// Only the four list fields are allocated. m_FOutput_Drive_Letter and m_FOutput_Folder
		/// stay null until assigned or read.
		/// </summary>
		public Media_Output()
		{
			m_VOutput_Format = new System.Collections.Generic.List<Output_Format>();
			m_VViewer_Settings = new System.Collections.Generic.List<Viewer_Settings>();
			m_VDPOF_Info = new System.Collections.Generic.List<DPOF_Info>();
			m_VFrame_Sort_SW = new System.Collections.Generic.List<uint>();
		}
	}

	/// <summary>
	/// Keeps per-format settings as lists, so one Output_Format can carry zero, one or several
	/// JPEG_Settings, TIFF_Settings and FPX_Settings entries at once. The code does not choose
	/// among them or limit their number.
	/// </summary>
	public class Output_Format
	{
		[System.Xml.Serialization.XmlElement("JPEG_Settings")]
		public System.Collections.Generic.List<JPEG_Settings> m_VJPEG_Settings;
		[System.Xml.Serialization.XmlElement("TIFF_Settings")]
		public System.Collections.Generic.List<TIFF_Settings> m_VTIFF_Settings;
		[System.Xml.Serialization.XmlElement("FPX_Settings")]
		public System.Collections.Generic.List<FPX_Settings> m_VFPX_Settings;
		[System.Xml.Serialization.XmlElement("Order_Info")]
		public System.Collections.Generic.List<Order_Info> m_VOrder_Info;
		[System.Xml.Serialization.XmlElement("Print_Info")]
		public System.Collections.Generic.List<Print_Info> m_VPrint_Info;
		
		[System.Xml.Serialization.XmlAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";

		public Output_Format()
		{
			m_VJPEG_Settings = new System.Collections.Generic.List<JPEG_Settings>();
			m_VTIFF_Settings = new System.Collections.Generic.List<TIFF_Settings>();
			m_VFPX_Settings = new System.Collections.Generic.List<FPX_Settings>();
			m_VOrder_Info = new System.Collections.Generic.List<Order_Info>();
			m_VPrint_Info = new System.Collections.Generic.List<Print_Info>();
		}
	}

	/// <summary>
	/// m_FJpegQuarity is a double with no range check. It defaults to 0 and is written even when
	/// unset. The serializer uses a culture-independent number format, so 85.5 is written as 85.5
	/// whatever the machine's locale.
	/// </summary>
	public class JPEG_Settings
	{
		[System.Xml.Serialization.XmlElement("JpegQuarity")]
		public double m_FJpegQuarity;
		/// <summary>
		/// Zero or more EXIF_Info blocks nest here. Each one allocates its own full set of empty
		/// tag lists when constructed.
		/// </summary>
		[System.Xml.Serialization.XmlElement("EXIF_Info")]
		public System.Collections.Generic.List<EXIF_Info> m_VEXIF_Info;
		
		[System.Xml.Serialization.XmlAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";

		public JPEG_Settings()
		{
			m_VEXIF_Info = new System.Collections.Generic.List<EXIF_Info>();
		}
	}

	/// <summary>
	/// Has no field besides Space, so each instance serializes as an empty TIFF_Settings element
	/// carrying only xml:space. The number of entries in Output_Format's list is all it records.
	/// </summary>
	public class TIFF_Settings
	{
		
		[System.Xml.Serialization.XmlAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";

		public TIFF_Settings()
		{
		}
	}

	/// <summary>
	/// Like TIFF_Settings, it carries no data of its own. Only the presence and count of
	/// FPX_Settings elements survive a round trip.
	/// </summary>
	public class FPX_Settings
	{
		
		[System.Xml.Serialization.XmlAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";

		public FPX_Settings()
		{
		}
	}

	/// <summary>
	/// SaveFolder and ViewerType are single uint values, while the data paths and
	/// PictureCD_Settings repeat. Both uints are always written, as 0 when unset.
	/// </summary>
	public class Viewer_Settings
	{
		[System.Xml.Serialization.XmlElement("SaveFolder")]
		public uint m_FSaveFolder;
		[System.Xml.Serialization.XmlElement("ViewerType")]
		public uint m_FViewerType;
		/// <summary>
		/// Paths are plain strings with no normalization or existence check. Viewer_Data_Path and
		/// Additional_Viewer_Data_Path are separate lists, and nothing pairs their items.
		/// </summary>
		[System.Xml.Serialization.XmlElement("Viewer_Data_Path")]
		public System.Collections.Generic.List<string> m_VViewer_Data_Path;
		[System.Xml.Serialization.XmlElement("Additional_Viewer_Data_Path")]
		public System.Collections.Generic.List<string> m_VAdditional_Viewer_Data_Path;
		[System.Xml.Serialization.XmlElement("PictureCD_Settings")]
		public System.Collections.Generic.List<PictureCD_Settings> m_VPictureCD_Settings;
		
		[System.Xml.Serialization.XmlAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";

		public Viewer_Settings()
		{
			m_VViewer_Data_Path = new System.Collections.Generic.List<string>();
			m_VAdditional_Viewer_Data_Path = new System.Collections.Generic.List<string>();
			m_VPictureCD_Settings = new System.Collections.Generic.List<PictureCD_Settings>();
		}
	}

	/// <summary>
	/// Target_Volume is int while Lab_ID is uint, so only Target_Volume can hold a negative number.
	/// RetailerID stays null, and its element is left out of the XML, until a value is assigned.
	/// </summary>
	public class PictureCD_Settings
	{
		[System.Xml.Serialization.XmlElement("Target_Volume")]
		public int m_FTarget_Volume;
		[System.Xml.Serialization.XmlElement("Lab_ID")]
		public uint m_FLab_ID;
		[System.Xml.Serialization.XmlElement("RetailerID")]
		public string m_FRetailerID;
		
		[System.Xml.Serialization.XmlAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";

		public PictureCD_Settings()
		{
		}
	}

	/// <summary>
	/// R, G and B are uint with no upper bound. A value such as 300 is stored and written as it is,
	/// because nothing clamps it to a byte range.
	/// </summary>
	public class FrontPrintColor
	{
		[System.Xml.Serialization.XmlElement("R")]
		public uint m_FR;
		[System.Xml.Serialization.XmlElement("G")]
		public uint m_FG;
		[System.Xml.Serialization.XmlElement("B")]
		public uint m_FB;
		
		[System.Xml.Serialization.XmlAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
		public string Space = "preserve";

		/// <summary>
		/// The three channels start at 0 and keep that value when their elements are missing from a
		/// document being read.
		/// </summary>
		public FrontPrintColor()
		{
		}
	}
}
