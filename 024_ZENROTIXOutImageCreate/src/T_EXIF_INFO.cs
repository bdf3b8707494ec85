/*
 * Value struct that groups image-output flags, media and film values, sizes and an EXIF_Info
 * record, and is carried as ExifInf inside T_PLUGIN_WRITE_ARG.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;

namespace ZENROTIX.OutImageCreate;

public struct T_EXIF_INFO
{
	public bool IsThumb;

	public bool IsPictureCD;

	public bool IsPictureCDAfter6;

	public int MediaType;

	public ushort FilmSize;

	public int Orientation;

	/// <summary>
	/// OutSize and FilmCM are System.Drawing.Size values, so a default instance holds 0 by 0 for
	/// both.
	/// </summary>
	public Size OutSize;

	public Size FilmCM;

	public ushort KomaNo;

	public ushort ColorSpace;

	public EXIF_Info ExifInfo;
}
