/*
 * Same text-drawing layout as strV000, but with a leading Version field, and with background and
 * text colours held as two-element arrays, each followed by its own mode value, still packed on
 * 2-byte boundaries.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;

namespace ZENROTIX.OutImageCreate;

[StructLayout(LayoutKind.Sequential, Pack = 2)]
public struct strV100
{
	public int Version;

	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
	public RECT[] Rect;

	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
	public byte[] FontName;

	public int FontSize;

	public int FontStyle;

	public int DrawType;

	public int DrawMode;

	/// <summary>
	/// Two colours per setting; callers allocate exactly two elements, since a default instance
	/// holds null and the marshalled size is fixed.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
	public uint[] DspBkColor;

	public uint DspBkMode;

	/// <summary>
	/// Marshalled as two consecutive uint values directly ahead of DspTxMode.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
	public uint[] DspTxColor;

	public uint DspTxMode;

	public int DspAlpha;

	public bool UnchAlias;

	public int strlen;
}
