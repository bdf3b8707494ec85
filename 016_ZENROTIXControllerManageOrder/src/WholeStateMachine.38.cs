/*
 * Rewrites the per-stage state of one order when its reorder starts. It then may re-sort every
 * stage list to follow acqImage and notify the operation screen of the new order. Matching judge,
 * printOutImage, print and mediaOutImage entries are set to states past their own steps and moved
 * to the end of their lists, and every stage gets the priority mapped from the reorder settings.
 * The remaining methods overwrite selected fields of Piece_Info, Frame_Info, Order_Info, Gui_Info
 * lists and tOrderData with fixed values. Each of them logs and swallows any exception.
 */
using System;
using System.Collections.Generic;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.ManageQueue;

namespace ZENROTIX.Controller.ManageOrder
{
	public partial class WholeStateMachine
	{

	/// <summary>
	/// リオーダー通知からの状態(Order_ID毎)情報を書き替える
	/// </summary>
        /// <param name="Order_ID">書替するOrder_ID</param>
		/// <param name="wholeData">全注状態情報</param>
		/// <param name="screenEvent">操作画面転送メッセージ格納エリア</param>
		/// <param name="RegistSettings">リオーダー時の各種設定</param>
		private void ReorderChangeWholeState(string Order_ID, ref tWholeData wholeData, ref List<object> screenEvent, T_REORDER_REGIST RegistSettings)
		{
			for (int i = 0; i < wholeData.acqImage.Count; i++)
			{
				// Every matching acqImage entry is changed in place, with no break. In the later
				// lists only the first match is changed.
				if (wholeData.acqImage[i].Order_ID == Order_ID)
				{
					//リオーダー通知は先行予約からの場合もあるので、念のために変更しておく
					wholeData.acqImage[i].OrderOperationUpDown = eOperationUpDown.NONE;

					//リオーダー時の優先度を反映する
					if (RegistSettings.ReorderSettings.Priority == eReorderPriority.HIGH)
					{
						// The priority mapping is HIGH to HIGHEST, NORMAL to NORMAL, LOW to LOW,
						// and any other value to LOWEST. The same mapping is repeated for each
						// list below.
						wholeData.acqImage[i].priority = eWholeDataPriority.HIGHEST;
					}
					else if (RegistSettings.ReorderSettings.Priority == eReorderPriority.NORMAL)
					{
						wholeData.acqImage[i].priority = eWholeDataPriority.NORMAL;
					}
					else if (RegistSettings.ReorderSettings.Priority == eReorderPriority.LOW)
					{
						wholeData.acqImage[i].priority = eWholeDataPriority.LOW;
					}
					else
					{
						wholeData.acqImage[i].priority = eWholeDataPriority.LOWEST;
					}

					//入力済み画像取得に1回行ったかのフラグをリセットする
					wholeData.acqImage[i].Inp_I_Continuance_Flg = false;
				}
			}

			for (int i = 0; i < wholeData.judge.Count; i++)
			{
				if (wholeData.judge[i].Order_ID == Order_ID)
				{
					// The copy is changed and then written back through RemoveAt(i) and Add, which
					// also moves it to the end of judge. The break is needed because after
					// RemoveAt, index i points at a different element.
					tWholeData_JUDGE_ITEM temp = wholeData.judge[i];

					// Under AllStop the entry is parked in ALL_STOP with oldState AFTER_IMGIN, so
					// it can resume at AFTER_IMGIN. Otherwise both fields are AFTER_IMGIN.
					if (wholeData.AllStop)
					{
						temp.state = eWholeDataState.ALL_STOP;
						temp.oldState = eWholeDataState.AFTER_IMGIN;
					}
					else
					{
						temp.state = eWholeDataState.AFTER_IMGIN;
						temp.oldState = eWholeDataState.AFTER_IMGIN;
					}

					if (RegistSettings.ReorderSettings.Priority == eReorderPriority.HIGH)
					{
						temp.priority = eWholeDataPriority.HIGHEST;
					}
					else if (RegistSettings.ReorderSettings.Priority == eReorderPriority.NORMAL)
					{
						temp.priority = eWholeDataPriority.NORMAL;
					}
					else if (RegistSettings.ReorderSettings.Priority == eReorderPriority.LOW)
					{
						temp.priority = eWholeDataPriority.LOW;
					}
					else
					{
						temp.priority = eWholeDataPriority.LOWEST;
					}

					//上記変更を@行っているWholeStateリストに書き戻す
					wholeData.judge.RemoveAt(i);
					wholeData.judge.Add(temp);

					break;
				}
			}

			for (int i = 0; i < wholeData.printOutImage.Count; i++)
			{
				if (wholeData.printOutImage[i].Order_ID == Order_ID)
				{
					// AFTER_PRTOUTIMG marks the print-image step as already done. The entry is
					// written back and moved to the end the same way as in judge.
					tWholeData_PRINT_OUTIMAGE_ITEM temp = wholeData.printOutImage[i];

					//先に以降の工程をやるので、印刷情報取得の状態を出力済にする
					temp.state = eWholeDataState.AFTER_PRTOUTIMG;

					if (RegistSettings.ReorderSettings.Priority == eReorderPriority.HIGH)
					{
						temp.priority = eWholeDataPriority.HIGHEST;
					}
					else if (RegistSettings.ReorderSettings.Priority == eReorderPriority.NORMAL)
					{
						temp.priority = eWholeDataPriority.NORMAL;
					}
					else if (RegistSettings.ReorderSettings.Priority == eReorderPriority.LOW)
					{
						temp.priority = eWholeDataPriority.LOW;
					}
					else
					{
						temp.priority = eWholeDataPriority.LOWEST;
					}

					//上記変更を@行っているWholeStateリストに書き戻す
					wholeData.printOutImage.RemoveAt(i);
					wholeData.printOutImage.Add(temp);

					break;
				}
			}

			//印刷制御のからのみなるようにしておく。
			for (int i = 0; i < wholeData.print.Count; i++)
			{
				if (wholeData.print[i].Order_ID == Order_ID)
				{
					// SEND_PRT_SETTING puts the print entry at the step of sending print settings.
					// It is written back and moved to the end like the lists above.
					tWholeData_PRINT_ITEM temp = wholeData.print[i];

					//先に以降の工程をやるので、印刷制御の状態を印刷設定送信に変更する
					temp.state = eWholeDataState.SEND_PRT_SETTING;

					if (RegistSettings.ReorderSettings.Priority == eReorderPriority.HIGH)
					{
						temp.priority = eWholeDataPriority.HIGHEST;
					}
					else if (RegistSettings.ReorderSettings.Priority == eReorderPriority.NORMAL)
					{
						temp.priority = eWholeDataPriority.NORMAL;
					}
					else if (RegistSettings.ReorderSettings.Priority == eReorderPriority.LOW)
					{
						temp.priority = eWholeDataPriority.LOW;
					}
					else
					{
						temp.priority = eWholeDataPriority.LOWEST;
					}

					//上記変更を@行っているWholeStateリストに書き戻す
					wholeData.print.RemoveAt(i);
					wholeData.print.Add(temp);

					break;
				}
			}

			//メディア出力情報取得のからのみなるようにしておく。
			for (int i = 0; i < wholeData.mediaOutImage.Count; i++)
			{
				if (wholeData.mediaOutImage[i].Order_ID == Order_ID)
				{
					// AFTER_MEDIAOUT marks media output as done, and oldState records where the
					// entry goes back to.
					tWholeData_MEDIA_OUTIMAGE_ITEM temp = wholeData.mediaOutImage[i];

					//先に以降の工程をやるので、メディア出力情報取得の状態を出力済にする
					temp.state = eWholeDataState.AFTER_MEDIAOUT;

                    #region No.13-060 CAU27通知前の状態への遷移
                    // Example: bMedia_Org true and bMedia false give oldState AFTER_MEDIAOUT. Any
                    // other combination gives REQ_IMG_ACQ.
                    if (RegistSettings.ReorderSettings.bMedia_Org && !RegistSettings.ReorderSettings.bMedia)
                    {
                        temp.oldState = eWholeDataState.AFTER_MEDIAOUT;
                    }
                    else
                    {
                        temp.oldState = eWholeDataState.REQ_IMG_ACQ;
                    }
                    #endregion

					if (RegistSettings.ReorderSettings.Priority == eReorderPriority.HIGH)
					{
						temp.priority = eWholeDataPriority.HIGHEST;
					}
					else if (RegistSettings.ReorderSettings.Priority == eReorderPriority.NORMAL)
					{
						temp.priority = eWholeDataPriority.NORMAL;
					}
					else if (RegistSettings.ReorderSettings.Priority == eReorderPriority.LOW)
					{
						temp.priority = eWholeDataPriority.LOW;
					}
					else
					{
						temp.priority = eWholeDataPriority.LOWEST;
					}

                    //上記変更を@行っているWholeStateリストに書き戻す
                    wholeData.mediaOutImage.RemoveAt(i);
                    wholeData.mediaOutImage.Add(temp);

					break;
				}
			}

			// The sort step runs after every call, even when no list held the Order_ID.
			WholeData_PaperSort(wholeData, ref screenEvent);
		}


		/// <summary>
		/// リオーダー後のペーパーソートを行わない場合に、オーダーの順番をペーパーソートの順にする。
		/// 主にドライランを使用する場合を想定
		/// </summary>
		private void WholeData_PaperSort(tWholeData wholeData, ref List<object> screenEvent)
		{
			// With order priority 0, the lists stay as left above, moved entries remain at the
			// end, and no screen message is added.
			if (CCommonConfigXml.getOrderPriority() == 0)
			{
				//何もしない
			}
			else
			{
				// After PaperAllSort, acqImage order becomes the reference that the four lists
				// below are rebuilt to follow.
				PaperAllSort(wholeData);

				//ペーパーソートした後に操作画面にオーダー順序変更を通知する
				List<tWholeData_JUDGE_ITEM> JudgeTempList = new List<tWholeData_JUDGE_ITEM>();
				// judge is rebuilt in acqImage order, taking the first match for each acqImage
				// entry. Example: acqImage [B, A] and judge [A, B, C] give [B, A]; C is dropped
				// because it has no acqImage entry.
				for (int i = 0; i < wholeData.acqImage.Count; i++)
				{
					for (int j = 0; j < wholeData.judge.Count; j++)
					{
						if (wholeData.acqImage[i].Order_ID == wholeData.judge[j].Order_ID)
						{
							JudgeTempList.Add(wholeData.judge[j]);
							break;
						}
					}
				}
				wholeData.judge = JudgeTempList;

				//No.020-007対応 and No.020-043対応
				//高画質印刷で,複数オーダー処理からのリオーダー時に致命的エラー発生対応
				List<tWholeData_PRINT_OUTIMAGE_ITEM> printOutImageTempList = new List<tWholeData_PRINT_OUTIMAGE_ITEM>();
				// printOutImage, print and mediaOutImage are rebuilt with the same first-match
				// pattern, so their entries without an acqImage counterpart are dropped too.
				for (int i = 0; i < wholeData.acqImage.Count; i++)
				{
					for (int j = 0; j < wholeData.printOutImage.Count; j++)
					{
						if (wholeData.acqImage[i].Order_ID == wholeData.printOutImage[j].Order_ID)
						{
							printOutImageTempList.Add(wholeData.printOutImage[j]);
							break;
						}
					}
				}
				wholeData.printOutImage = printOutImageTempList;


				List<tWholeData_PRINT_ITEM> printTempList = new List<tWholeData_PRINT_ITEM>();
				for (int i = 0; i < wholeData.acqImage.Count; i++)
				{
					for (int j = 0; j < wholeData.print.Count; j++)
					{
						if (wholeData.acqImage[i].Order_ID == wholeData.print[j].Order_ID)
						{
							printTempList.Add(wholeData.print[j]);
							break;
						}
					}
				}
				wholeData.print = printTempList;

				//高画質印刷で,複数受付からのオーダーで重複要求発生の修正情報埋め込み
				List<tWholeData_MEDIA_OUTIMAGE_ITEM> mediaTempList = new List<tWholeData_MEDIA_OUTIMAGE_ITEM>();
				for (int i = 0; i < wholeData.acqImage.Count; i++)
				{
					for (int j = 0; j < wholeData.mediaOutImage.Count; j++)
					{
						if (wholeData.acqImage[i].Order_ID == wholeData.mediaOutImage[j].Order_ID)
						{
							mediaTempList.Add(wholeData.mediaOutImage[j]);
							break;
						}
					}
				}
				wholeData.mediaOutImage = mediaTempList;

				// The screen message lists every acqImage Order_ID in its new order and is
				// appended to screenEvent with the other operation-screen messages.
				OpeScreenOrderItemChange ChangeOrderTemp = new OpeScreenOrderItemChange();
				ChangeOrderTemp.messageID = eOpeScrnMessage.sOpeScrnMessage_REQ_ORDERITEM_CHANGE;

				for (int j = 0; j < wholeData.acqImage.Count; j++)
				{
					ChangeOrderTemp.item.Add(wholeData.acqImage[j].Order_ID);
				}
				screenEvent.Add(ChangeOrderTemp);
			}
		}

		#region MAT2.0 NTO変換処理追加

		/// <summary>
		/// Piece_Info内の、NTO化対象部分を旧NPCに合わせてする
		/// </summary>
		/// <param name="pieceInfo"></param>
		public void ConvertNTOPieceData(ref Piece_Info pieceInfo)
		{
			// Any exception is logged with its message, type and stack trace, then swallowed.
			// Fields changed before it stay changed.
			try
			{
				// オリジナル画像情報変更
				if (0 < pieceInfo.m_VInput_Media_Type.Count)
				{
					// メディアIDのAPSコードが無ければ変更対象ではないため処理を行わない
					if ((uint)eApsInMediaType.Aps_Input_610_Type_LSREF != pieceInfo.m_VInput_Media_Type[0].m_FInput_Media_CHSID)
					{
						// Only a piece whose first input media type has CHSID LSREF is converted.
						// A piece with an empty media type list is left untouched as well.
						return;
					}

					// メディアIDのAPSコード
					pieceInfo.m_VInput_Media_Type[0].m_FInput_Media_CHSID = (uint)eApsInMediaType.Aps_Input_610_Type_UKNWN;

					// 原画像入力元機種コード
					pieceInfo.m_FInput_Src_ID = (uint)eApsInputSrcID.Aps_InputSrcId_Dri;

					if (null == pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_CHSID_Name)
					{
						// Each list below is created if null, cleared, and given a single fixed
						// entry, so earlier contents never survive.
						pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_CHSID_Name = new List<uint>();
					}
					pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_CHSID_Name.Clear();
					pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_CHSID_Name.Add(6613u);

					if (null == pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_Name_CVP)
					{
						pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_Name_CVP = new List<string>();
					}
					pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_Name_CVP.Clear();
					pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_Name_CVP.Add("HD");

					if (null == pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_Name_PU)
					{
						pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_Name_PU = new List<string>();
					}
					pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_Name_PU.Clear();
					pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_Name_PU.Add("HD");

					if (null == pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_DriveAttribute)
					{
						pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_DriveAttribute = new List<uint>();
					}
					pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_DriveAttribute.Clear();
					pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_DriveAttribute.Add((uint)eMEDI_DRV_ATTRIBUTE.ATTR_DOSMODE);

					if (null == pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_NetAttribute)
					{
						pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_NetAttribute = new List<uint>();
					}
					// NetAttribute is cleared and left empty, unlike the other lists.
					pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_NetAttribute.Clear();

					// 画像リストA
					//＜2013/11/20 ADD START CAUTYPE2 旧980対応＞
					if (null == pieceInfo.m_VLong_Short_Type)
					{
						pieceInfo.m_VLong_Short_Type = new List<uint>();
					}
					// The list ends up holding exactly one 0.
					pieceInfo.m_VLong_Short_Type.Clear();
					//0 固定
					pieceInfo.m_VLong_Short_Type.Add(0);
					//＞2013/11/20 ADD END CAUTYPE2 旧980対応＞

					// Long/Short判定フラグ
					if (null == pieceInfo.m_VIsEditImageLoad)
					{
						pieceInfo.m_VIsEditImageLoad = new List<uint>();
					}
					pieceInfo.m_VIsEditImageLoad.Clear();
					//0 固定
					pieceInfo.m_VIsEditImageLoad.Add(0);

					//＞2013/11/20 Mod END   CAUTYPE2 旧980対応
				}

			}
			catch (Exception exp)
			{
				this.m_OrderLog.LogToMemory(TALMEVEX_COMMON_LOG_KIND.LOG_ERROR, "[CAU TYPE2] ConvertNTOPieceData()");
				this.m_OrderLog.LogToMemory(TALMEVEX_COMMON_LOG_KIND.LOG_ERROR, "MESSAGE : "+exp.Message);
				this.m_OrderLog.LogToMemory(TALMEVEX_COMMON_LOG_KIND.LOG_ERROR, "TYPE : "+exp.GetType());
				CCommonLog.putLogStackTrace(this.m_OrderLog, exp.StackTrace);
			}
		}

		/// <summary>
		/// Frame_Info内の、NTO化対象部分を旧NPCに合わせてする
		/// </summary>
		/// <param name="frameInfo"></param>
		public void ConvertNTOFrameData(ref Frame_Info frameInfo)
		{
			// Unlike the piece conversion, this has no precondition and rewrites every frame. A
			// null m_FOriginal_Image_Source throws, and the exception is caught and logged below.
			try
			{
				// フレーム属性情報Ａ
				// カメラフレーム番号
				if (null == frameInfo.m_FOriginal_Image_Source.m_VFrame_Code)
				{
					frameInfo.m_FOriginal_Image_Source.m_VFrame_Code = new List<uint>();
				}
				frameInfo.m_FOriginal_Image_Source.m_VFrame_Code.Clear();
				frameInfo.m_FOriginal_Image_Source.m_VFrame_Code.Add(0);

				// 検出結果
				if (null == frameInfo.m_FOriginal_Image_Source.m_VFrame_Detected_Result)
				{
					frameInfo.m_FOriginal_Image_Source.m_VFrame_Detected_Result = new List<uint>();
				}
				frameInfo.m_FOriginal_Image_Source.m_VFrame_Detected_Result.Clear();
				frameInfo.m_FOriginal_Image_Source.m_VFrame_Detected_Result.Add(0);

				// サイズ
				if (null == frameInfo.m_FOriginal_Image_Source.m_VFrame_Detected_Size)
				{
					frameInfo.m_FOriginal_Image_Source.m_VFrame_Detected_Size = new List<uint>();
				}
				frameInfo.m_FOriginal_Image_Source.m_VFrame_Detected_Size.Clear();
				frameInfo.m_FOriginal_Image_Source.m_VFrame_Detected_Size.Add(0);

				// エッジスタンダード/ベーシック
				if (null == frameInfo.m_FOriginal_Image_Source.m_VTop_Bottom)
				{
					frameInfo.m_FOriginal_Image_Source.m_VTop_Bottom = new List<uint>();
				}
				frameInfo.m_FOriginal_Image_Source.m_VTop_Bottom.Clear();
				frameInfo.m_FOriginal_Image_Source.m_VTop_Bottom.Add(0);

				// フィルム挿入方向別フレーム番号
				if (null == frameInfo.m_VFrame_No_ByInsertDirection)
				{
					frameInfo.m_VFrame_No_ByInsertDirection = new List<uint>();
				}
				frameInfo.m_VFrame_No_ByInsertDirection.Clear();
				// This list gets 1, while the other frame lists here get 0.
				frameInfo.m_VFrame_No_ByInsertDirection.Add(1);

				// IRC条件参照場所
				if (null == frameInfo.m_VMediaCT1)
				{
					frameInfo.m_VMediaCT1 = new List<uint>();
				}
				frameInfo.m_VMediaCT1.Clear();
				frameInfo.m_VMediaCT1.Add(0);

				// 編集情報
                // ＜2013/11/20 UPD START CAUTYPE2 Clearするように変更＞
                if ((0 < frameInfo.m_VGui_Info.Count)
                    && (null != frameInfo.m_VGui_Info[0].m_VFrame_PrintSize))
                {
                    // Only the first Gui_Info's print sizes are cleared. ConvertNTOGuiInfoData
                    // clears those of every entry.
                    frameInfo.m_VGui_Info[0].m_VFrame_PrintSize.Clear();
                }
                // ＜2013/11/20 UPD END   CAUTYPE2 Clearするように変更＞

			}
			catch (Exception exp)
			{
				this.m_OrderLog.LogToMemory(TALMEVEX_COMMON_LOG_KIND.LOG_ERROR, "[CAU TYPE2] ConvertNTOFrameData()");
				this.m_OrderLog.LogToMemory(TALMEVEX_COMMON_LOG_KIND.LOG_ERROR, "MESSAGE : " + exp.Message);
				this.m_OrderLog.LogToMemory(TALMEVEX_COMMON_LOG_KIND.LOG_ERROR, "TYPE : " + exp.GetType());
				CCommonLog.putLogStackTrace(this.m_OrderLog, exp.StackTrace);
			}
		}

        //＜2013/11/20 ADD START CAUTYPE2 旧980対応＞
        /// <summary>
		/// Order_Info内の、NTO化対象部分を旧NPCに合わせてする
		/// </summary>
		/// <param name="orderInfo"></param>
        public void ConvertNTOOrderInfoData(ref Order_Info orderInfo)
        {
            try
            {
                // 受付元機種情報
                // ・4(DS)とする
                if (null == orderInfo.m_VSrc_Host_Type)
                {
                    orderInfo.m_VSrc_Host_Type = new List<uint>();
                }
                // Earlier host types are discarded, so the list ends with exactly one value.
                orderInfo.m_VSrc_Host_Type.Clear();
                orderInfo.m_VSrc_Host_Type.Add((uint)eOrderInfo_Src_Host_Type.HostTypeDS);            	
            }
            catch (Exception exp)
            {
                this.m_OrderLog.LogToMemory(TALMEVEX_COMMON_LOG_KIND.LOG_ERROR, "[CAU TYPE2] ConvertNTOOrderInfoData()");
                this.m_OrderLog.LogToMemory(TALMEVEX_COMMON_LOG_KIND.LOG_ERROR, "MESSAGE : " + exp.Message);
                this.m_OrderLog.LogToMemory(TALMEVEX_COMMON_LOG_KIND.LOG_ERROR, "TYPE : " + exp.GetType());
                CCommonLog.putLogStackTrace(this.m_OrderLog, exp.StackTrace);
            }
        }

        /// <summary>
		/// guiInfos内の、NTO化対象部分を旧NPCに合わせてする
		/// </summary>
		/// <param name="guiInfos"></param>
        public void ConvertNTOGuiInfoData(ref List<Gui_Info> guiInfos)
        {
            try
            {
                // Every entry's print-size list is emptied, and entries whose list is null are
                // skipped. A null guiInfos throws and is logged below.
                for (int i = 0; i < guiInfos.Count; i++)
                {
                    if (null != guiInfos[i].m_VFrame_PrintSize)
                    {
                        guiInfos[i].m_VFrame_PrintSize.Clear();
                    }
                }
            }
            catch (Exception exp)
            {
                this.m_OrderLog.LogToMemory(TALMEVEX_COMMON_LOG_KIND.LOG_ERROR, "[CAU TYPE2] ConvertNTOGuiInfoData()");
                this.m_OrderLog.LogToMemory(TALMEVEX_COMMON_LOG_KIND.LOG_ERROR, "MESSAGE : " + exp.Message);
                this.m_OrderLog.LogToMemory(TALMEVEX_COMMON_LOG_KIND.LOG_ERROR, "TYPE : " + exp.GetType());
                CCommonLog.putLogStackTrace(this.m_OrderLog, exp.StackTrace);
            }
        }
       
        /// <summary>
		/// orderData内の、NTO化対象部分を旧NPCに合わせてする
		/// </summary>
		/// <param name="orderData"></param>
        public void ConvertNTOOrderData(ref tOrderData orderData)
        {
            try
            {
                //肌色テーブルの変更
                for (int i = 0; i < orderData.acquireTbl.Count; i++)
                {
                    // Every acquireTbl entry gets the UKNWN CHSID. An empty table leaves nothing
                    // to change.
                    orderData.acquireTbl[i].CHSID = (uint)eApsInMediaType.Aps_Input_610_Type_UKNWN;
                }
            }
            catch (Exception exp)
            {
                this.m_OrderLog.LogToMemory(TALMEVEX_COMMON_LOG_KIND.LOG_ERROR, "[CAU TYPE2] ConvertNTOOrderData()");
                this.m_OrderLog.LogToMemory(TALMEVEX_COMMON_LOG_KIND.LOG_ERROR, "MESSAGE : " + exp.Message);
                this.m_OrderLog.LogToMemory(TALMEVEX_COMMON_LOG_KIND.LOG_ERROR, "TYPE : " + exp.GetType());
                CCommonLog.putLogStackTrace(this.m_OrderLog, exp.StackTrace);
            }
        }
        //＜2013/11/20 ADD END   CAUTYPE2 旧980対応＞

		#endregion

	}
}
