/*
 * Source width and height, three four-element integer trim arrays, output width and height and a
 * double angle, in sequential field order for interop.
 */
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;

namespace ZENROTIX.OutImageCreate;

public struct tagT_IMGFLTINF
{
	public int SrcSizeWid;

	public int SrcSizeHei;

	/// <summary>
	/// Each trim array is null in a default instance, so the caller allocates four elements before
	/// marshalling.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
	public int[] TrmRect;

	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
	public int[] TrmRect2;

	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
	public int[] TrmRect3;

	public int OutWid;

	public int OutHei;

	public double Deg;
}
