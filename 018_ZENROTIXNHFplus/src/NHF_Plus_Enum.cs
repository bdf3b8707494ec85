using ZENROTIX.Controller.Common;

namespace ZENROTIX.NHFplus
{
	/// <summary>
	/// Values of the NHF+ exchange with the input controller: the uint fields of its hot-folder files
	/// (Command_order.XML, CancelReq.xml, Cancel.xml) and of IPC 0x3230. Where the tree writes a value
	/// as a number (AcquireImage's Cancel.xml, the "(0) Execution" / "(1) Waiting" notes of
	/// StartAcquireImageThread_WG), the name takes that number.
	/// </summary>
	public class NHF_Plus_Enum
	{
		/// <summary>
		/// Input channel (PrintCH_Settings Input_Media_CHSID) of the orders that carry customer data
		/// (FAD_Order_Info: CID, name, phone, address, payment): network orders and order-terminal orders.
		/// </summary>
		public enum CHSID : uint
		{
			FAD		= (uint)ePCH_InputMediaCHSID.PCH_CHSID_NET,
			CT		= (uint)ePCH_InputMediaCHSID.PCH_CHSID_CTERM,
		}

		/// <summary>Cancel.xml Cancel_Kind: the controller stops the order and the folder is deleted.</summary>
		public enum Cancel_Kind
		{
			FORCIBLY_INTERRUPT_FOLDERDELETE	= 1,
		}

		/// <summary>Cancel.xml Version.</summary>
		public enum Cancel_Version_Flag : uint
		{
			V_1_0	= 1,
		}

		/// <summary>Cancel.xml Delete_Folder.</summary>
		public enum Folder_Delete_Flag : uint
		{
			ON		= 1,
		}

		/// <summary>
		/// CancelReq.xml InpCancel_Kind: 0 only tells the controller of the cancel (AcquireImage.IsCancelByAPP
		/// queues the event and goes on); any other kind stops the order.
		/// </summary>
		public enum Inp_Cancel_Kind : uint
		{
			CANCEL_NOTICE	= 0,
		}

		/// <summary>
		/// Command_order.XML Order_Register_Kind of an order taken in through the workgroup: it waits until
		/// the whole-state machine picks it (016 WholeStateMachine.33 takes kind 4 orders for workgroup
		/// acquisition).
		/// </summary>
		public enum Order_Register_Kind : uint
		{
			WORKGROUP_REfER	= 4,
		}

		/// <summary>IPC 0x3230 Request: start reading the sub-order, or hold while one is being read.</summary>
		public enum Request : uint
		{
			EXEC	= 0,
			WAIT	= 1,
		}

		/// <summary>TalmevexXMLVersion of IPC 0x3230: version 2.6.</summary>
		public enum Talmevex_Xml_Version : uint
		{
			V_2_6	= 26,
		}
	}
}
