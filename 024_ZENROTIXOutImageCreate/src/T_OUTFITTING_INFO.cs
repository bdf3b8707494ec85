/*
 * Integer input and output sizes, three four-element integer arrays, scaling, rotation and
 * trimming values, and a string that is marshalled as a character pointer, all in sequential field
 * order.
 */
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;

namespace ZENROTIX.OutImageCreate;

public struct T_OUTFITTING_INFO
{
	public int InW;

	public int InH;

	public int OutW;

	public int OutH;

	/// <summary>
	/// SizeConst only shapes the marshalled layout; a default instance holds null here, so callers
	/// allocate the four elements before marshalling.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
	public int[] SpilOverPix;

	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
	public int[] WBHanbaPix;

	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
	public int[] WBHanbaHoseiPix;

	public int SizeRate;

	public int RotAngle;

	public int PaperFit;

	public int LRTriming;

	public int UDTriming;

	/// <summary>
	/// LPTStr marshals the string as a pointer in the platform's default character width.
	/// </summary>
	[MarshalAs(UnmanagedType.LPTStr)]
	public string SpAdjFileName;
}
