/*
 * Holds one printer's interface, address, identity, log folders, magazines and run state in one
 * value-type record. As a struct it is copied on assignment, but each copy's magazine list and
 * process fields still refer to the same objects.
 */
using System.Diagnostics;
using System.Collections.Generic;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.IPC;

namespace ZENROTIX.Controller.ManageQueue
{
	public struct MultiPrinterInf {
		public uint IN_InterfaceKind;						// インターフェースの種類　0x000（IPC通信）、0x0001(シリアル通信)
		public string IN_IpAddr;							// IPアドレス
		public string IN_SystemName;						// プリンター機種名
		public string IF_Version;							// 情報送受信インターフェースバージョン
		public string Out_ipsName;							// IPS名
		public int Out_Result;								// 実行結果　0x0000システム決定値の正常、0x0001の異常
		public int SettingNumber;			// 設定番号
		public string SerialNumber;							// 装置固定番号
		public string UnitName;								// ユニット名
		public string SoftName;								// ソフト名
		public string PomLogPath;							// POMログフォルダパス
		public string NpsLogPath;
		public List<Magazine_A003> Out_Magagine;			// マガジン情報
		/// <summary>
		/// A default struct starts at Status.OPERATE, the zero value, until this is set.
		/// </summary>
		public Status stop;									// どの状態でストップしているか
		public int prnState;
		public int NPS_Kind;
		public int IsDuplexPrinter;
		public int IsDispenserConnect;
		public bool IsOnline;
		public Process pomProcess;
	}
}
