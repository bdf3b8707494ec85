/*
 * Groups an order's ID and display number with its current folder, print channel settings,
 * configuration and two numeric codes. The parameterless constructor creates new PrintCH_Settings
 * and CONFIGXML objects and blanks the other fields.
 */
using ZENROTIX.Controller.Common.XMLACC;

namespace ZENROTIX.NHFplus
{
	public class NHFPlusOrderList
	{
		//=========================================================================
		//	Property Definition
		//=========================================================================
		public PrintCH_Settings	PrintChSettings;
		public CONFIGXML			ConfigXml;
		
		public string		CurFolder;
		public string		Order_ID;
		public string		Order_No_Disp;
		public uint			Order_Register_Kind;
		public uint			Order_Operation;

		public NHFPlusOrderList()
		{
			PrintChSettings		= new PrintCH_Settings();
			ConfigXml			= new CONFIGXML();
			CurFolder			= string.Empty;
			Order_ID			= string.Empty;
			Order_No_Disp		= string.Empty;
			Order_Register_Kind 	= 0;
			Order_Operation		= 0;
		}

		/// <summary>
		/// Assigns each argument to its matching field without checks or defaults; nothing here
		/// limits the range of the register kind or operation codes.
		/// </summary>
		public NHFPlusOrderList(string pCurFolder, string pOrder_ID, string pOrder_No_Disp, PrintCH_Settings pPrintChSettings, CONFIGXML pConfigXml, uint pOrder_Register_Kind, uint pOrder_Operation)
		{
			PrintChSettings		= pPrintChSettings;
			ConfigXml			= pConfigXml;
			CurFolder			= pCurFolder;
			Order_ID			= pOrder_ID;
			Order_No_Disp		= pOrder_No_Disp;
			Order_Register_Kind 	= pOrder_Register_Kind;
			Order_Operation		= pOrder_Operation;
		}
	}
}
