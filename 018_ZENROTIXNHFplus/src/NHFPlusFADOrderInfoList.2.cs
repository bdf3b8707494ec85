using ZENROTIX.Controller.Common;

namespace ZENROTIX.NHFplus
{
	/// <summary>
	/// Per-order customer, payment and split details taken from received order data.
	/// </summary>
	public class NHFPlusFADOrderInfoList
	{
		//=========================================================================
		//	Property Definition
		//=========================================================================
		public string		DPOF_CID;
		public int			DPOF_DivNum;
		public int			DPOF_DivAll;
		public string		DPOF_OrderID;		//인쇄 오더 ID
		public string		USR_NAM;			//주문자명
		public string		USR_TEL;			//주문자 전화번호
		public string		USR_ADR;			//주문자 주소
		public string		ODR_Accept_Time;
		public uint			ODR_Priority_Type;
		public uint			USR_PAY;			//결제여부

		/// <summary>
		/// Empty strings and zeros stand for an order with no data received yet.
		/// </summary>
		public NHFPlusFADOrderInfoList()
		{
			DPOF_CID			= string.Empty;
			DPOF_DivNum			= 0;
			DPOF_DivAll			= 0;
			DPOF_OrderID		= string.Empty;
			USR_NAM				= string.Empty;
			USR_TEL				= string.Empty;
			USR_ADR				= string.Empty;
			USR_PAY				= 0;
			ODR_Accept_Time		= string.Empty;
			ODR_Priority_Type	= 0;
		}

		/// <summary>
		/// Copies field by field; a null OrderData throws, and string fields may be null if the
		/// source's are.
		/// </summary>
		public NHFPlusFADOrderInfoList(commandOrderXmlData OrderData)
		{
			DPOF_CID			= OrderData.DPOF_CID;
			DPOF_DivNum			= OrderData.DPOF_DivNum;
			DPOF_DivAll			= OrderData.DPOF_DivAll;
			DPOF_OrderID		= OrderData.DPOF_OrderID;
			// The name comes from CustomerName, not a USR_ field.
			USR_NAM				= OrderData.CustomerName;
			USR_TEL				= OrderData.USR_TEL;
			USR_ADR				= OrderData.USR_ADR;
			USR_PAY				= OrderData.USR_PAY;
			ODR_Accept_Time		= OrderData.ODR_Accept_Time;
			// Priority comes from OcPriorityType.
			ODR_Priority_Type	= OrderData.OcPriorityType;
		}
	}
}
