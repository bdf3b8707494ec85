using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.ManageOrder 
{

	/// <summary>判定キュー用テーブル</summary>
	public struct tOrderDataJudge
	{
		/// <summary>■駒No</summary>
		public uint             Piece_ID;			//[  0-39]int型はNG

		/// <summary>■判定状態</summary>
		public eEndMark         judgeEndMark;		//[  0-39]

		/// <summary>サイズ別プリント情報</summary>
		public List<tOrderDataJudge_Item> item;		//[  0-39]

		/// <summary>インデックス印刷有無</summary>
		public bool				createIndexFlg;		//[  0-39]

		/// <summary>アウトインデックスシート切替ビット</summary>
		public uint				OutIndexSw;			//[  0-39]

		/// <summary>印刷起動回数</summary>
		public uint             IndexLaunch;		//[  0-39]
	}

	/// <summary>サイズ別プリント情報</summary>
	public struct tOrderDataJudge_Item
	{
		/// <summary>■サイズ種類</summary>
		public int              Judge_No;

		/// <summary>面付け済みカウント</summary>
		public uint             ReplyNum;			//[  0-39]

		/// <summary>面付け完了総数</summary>
		public uint             ReplyAllNum;		//[    39]

		/// <summary>プリント状態</summary>
		public eJudgeItemState  statePrint;

		/// <summary>メディア状態</summary>
		public eJudgeItemState  stateMedia;

		/// <summary>■プリント種類</summary>
		public eOrderDataJudge_PrintType printType;

		/// <summary>プリントレプ</summary>
		public uint             PrintRept;			//[  0-39]

		/// <summary>■複数枚プリントフラグ</summary>
		public bool             MultiPrint;			//[  0-39]"

		/// <summary>■フレーム番号</summary>
		public uint             Frame_No;			//[  0-39]"

		/// <summary>CPHサイズ</summary>
		public uint             CPHSize;			//[  0-39]"

		/// <summary>アルバム印刷Ｒｅｐ</summary>
		public uint             albumPrintRep;		//[  0-39]

		/// <summary>白紙印刷判定リスト(必ずFrame_No分あり0:印刷、1:白紙印刷)</summary>
		public List<uint>       IsBlankImage;		//[  0-39]

		/// <summary>片面／両面情報リスト</summary>
		public List<uint>       Duplex_Printing_Side;

		/// <summary>ソート可否リスト(必ずFrame_No分あり）</summary>				//[  0-39]
		public List<bool>       IsSort;
	}


}
