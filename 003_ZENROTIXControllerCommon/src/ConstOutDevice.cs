/*
 * Holds fixed names for the order-start text file, the first frame's command files in .txt and
 * .nhf form, and the automatic dispenser XML, plus a default index print number.
 */
using System;

namespace ZENROTIX.Controller.Common
{
	/// <summary>
	/// Because these are const, their values are copied into calling assemblies at compile time, so
	/// changing one means rebuilding every caller.
	/// </summary>
	public class ConstOutDevice
	{
        /// <summary>Order_Start_Infomation(Specified number of lines)</summary>
		public const string cmdOrderStartTxt = "cmd_order_start.txt";

        /// <summary>CMD_TXT_FRAME_0001.TXT</summary>
		public const string cmdFrame0001Txt = "cmd_frame_0001.txt";

        /// <summary>CMD_TXT_FRAME_0001.NHF</summary>
		public const string cmdFrame0001Nhf = "cmd_frame_0001.nhf";

        /// <summary>XMLFilename (Automatic dispenser)</summary>
		public const string cmdFullAutoDispenserXml = "cmd_full_auto_dispenser.xml";
		
        /// <summary>Index print number(Default)</summary>
		public const Int32 INDEX_PRINT_NO = 20000;
	}
}
