/*
 * Five sequential integers: the OrgW/OrgH and RealW/RealH size pairs, followed by Angle.
 */
using System.Drawing.Imaging;
using System.Windows.Forms;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;

namespace ZENROTIX.OutImageCreate;

public struct tagT_MAP_INFO
{
	public int OrgW;

	public int OrgH;

	public int RealW;

	public int RealH;

	public int Angle;
}
