/*
 * Groups a native handle, input and output image paths, a quality value and the EXIF details
 * needed for one write call.
 */
using System.Drawing.Imaging;
using System.Windows.Forms;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;

namespace ZENROTIX.OutImageCreate;

public struct T_PLUGIN_WRITE_ARG
{
	public nint Hdl;

	public string InImgPath;

	public string OutImgPath;

	public uint Quality;

	public T_EXIF_INFO ExifInf;
}
