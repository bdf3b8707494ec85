namespace ZENROTIX.Controller.ManageAPCM
{
	/// <summary>
	/// Printer interface kinds of APCM.DLL (nIfKind), the same codes as Printers_Info IF_Kind in
	/// AllPrinterInfo.xml: GetPrinterInfo asks the printers of one kind.
	/// </summary>
	public enum enumNT10_comIF
	{
		TCP_IP_ONLY		= 1,	// the network printers (asked on every printer information request)
		TCP_IP			= 2,	// the NT10 printers (asked only when ControllerConfig Debug.EnableNTO is "On")
	}

	/// <summary>
	/// Result codes of the printer queries; 0 is success, so every failure is non-zero.
	/// </summary>
	public enum RETURN_STATUS
	{
		PRN_COMM_ERR		= 1,	// the printer set-up could not be read or written, or the printer is not in it
		PRN_UNEXPECTED_ERR	= 2,	// anything else (bad arguments, an exception)
	}
}
