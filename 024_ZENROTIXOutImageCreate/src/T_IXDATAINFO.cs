/*
 * Holds a single integer, FrontSW, with no layout or marshalling attributes.
 */
using System.Drawing.Imaging;
using System.Windows.Forms;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;

namespace ZENROTIX.OutImageCreate;

public struct T_IXDATAINFO
{
	public int FrontSW;
}
