/*
 * Version-tagged text layout with 2-byte packing that carries detailed font attributes (size,
 * width zoom, weight, style bytes, 32-byte face name, escapement, orientation, charset, precision,
 * quality, pitch), character and line margins, and text and background colour pairs with modes.
 */
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;

namespace ZENROTIX.OutImageCreate;

[StructLayout(LayoutKind.Sequential, Pack = 2)]
public struct strV101
{
	public int Version;

	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
	public RECT[] Rect;

	public int FontSize;

	public int FontWidthZoom;

	public int DrawMode;

	public int Weight;

	/// <summary>
	/// With Pack = 2 the three style bytes and the 32-byte FaceName make 35 bytes, so when Weight
	/// ends on an even offset, one pad byte is inserted before Escapement.
	/// </summary>
	public byte Italic;

	public byte Underline;

	public byte StrikeOut;

	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
	public byte[] FaceName;

	public int Escapement;

	public int Orientation;

	/// <summary>
	/// Five single bytes follow, so one pad byte precedes CharMargin whenever Orientation ends on
	/// an even offset.
	/// </summary>
	public byte CharSet;

	public byte OutPrecision;

	public byte ClipPrecision;

	public byte Quality;

	public byte PitchAndFamily;

	public int CharMargin;

	public int LineMargin;

	public int DrawType;

	public bool UnchAlias;

	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
	public uint[] DspTxColor;

	/// <summary>
	/// DspTxMode and DspBkMode are 2-byte ushort values here, unlike the uint modes in strV100.
	/// </summary>
	public ushort DspTxMode;

	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
	public uint[] DspBkColor;

	public ushort DspBkMode;

	public int DspAlpha;

	public int strlen;
}
