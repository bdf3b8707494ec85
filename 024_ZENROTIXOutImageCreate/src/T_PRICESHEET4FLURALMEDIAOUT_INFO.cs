/*
 * Pairs an order ID, job number and print number with a
 * PriceSheetCmnDataDef.T_PriceSheetFluralMediaOutReq request value.
 */
using System.Drawing.Imaging;
using System.Windows.Forms;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.OutImageCreate.Price.PriceSheet;

namespace ZENROTIX.OutImageCreate;

public struct T_PRICESHEET4FLURALMEDIAOUT_INFO
{
	public string Order_ID;

	public uint Job_ID;

	public int Print_No;

	public PriceSheetCmnDataDef.T_PriceSheetFluralMediaOutReq RequestInfo;
}
