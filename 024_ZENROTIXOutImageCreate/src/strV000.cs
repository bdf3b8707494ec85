/*
 * Text-drawing parameters packed on 2-byte boundaries for native interop: one RECT, a 32-byte
 * font-name buffer, font and draw settings, background and text colours, alpha, an alias flag and
 * a length.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;

namespace ZENROTIX.OutImageCreate;

[StructLayout(LayoutKind.Sequential, Pack = 2)]
public struct strV000
{
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
	public RECT[] Rect;

	/// <summary>
	/// The buffer is fixed at 32 bytes when marshalled; callers allocate it, since a default
	/// instance holds null.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
	public byte[] FontName;

	public int FontSize;

	public int FontStyle;

	public int DrawType;

	public int DrawMode;

	public uint DspBkColor;

	public uint DspTxColor;

	public int DspAlpha;

	/// <summary>
	/// Inside a marshalled struct a bool defaults to a 4-byte Win32 BOOL, not a single byte.
	/// </summary>
	public bool UnchAlias;

	public int strlen;
}
