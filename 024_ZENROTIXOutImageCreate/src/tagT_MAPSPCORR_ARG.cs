/*
 * Pairs an XML string marshalled as a character pointer with a tagT_MAP_INFO size and angle
 * record.
 */
using System.Runtime.InteropServices;

namespace ZENROTIX.OutImageCreate;

public struct tagT_MAPSPCORR_ARG
{
	[MarshalAs(UnmanagedType.LPTStr)]
	public string IcsXml;

	public tagT_MAP_INFO mapInfo;
}
