/*
 * Builds index prints for an order, cleans up film full-scan images once prints no longer need
 * them, and checks disk space before output images are created. makeIndexPrint is the entry point
 * for index output: in its normal pass it calls makeIndexPrintSub7 over and over, and each call
 * collects the next group of pending judge entries through makeIndexPrintSub8; in final mode it
 * gathers the whole judge table through makeIndexPrintSub1. The collected Print_Info list is
 * filtered by the minimum Koma rule, sorted by Koma where needed, and handed to makeIndexPrintSub3
 * or makeBetaIndexPrintInfo. The createIndexFlg of each judge entry is the shared state that stops
 * a group from being printed twice. DeleteFilmFullScanImage and its helper remove original scan
 * files and mark frames MIN_MAX in the DB, and OutImageCreateCheckHD can pause output and queue a
 * cancel event when space runs short.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.DB.manageOrder;
using ZENROTIX.DB;
using ZENROTIX.Controller.Common.TalmevexException;
using ZENROTIX.OutImageCreate;

namespace ZENROTIX.Controller.ManageOrder
{
    public partial class OrderStateMachine
    {
		#region 00.makeIndexPrintSub7
		/// <summary>
		/// Make Index Data 
		/// </summary>
		/// <param name="orderData"></param>
		/// <param name="indexPrintInfo"></param>
		/// <param name="startPieceID"></param>
		/// <param name="mediaType"></param>
		/// <param name="IsAps"></param>
		/// <param name="PrintCount"></param>
		/// <param name="IsBetaIndexFlg">Beta Index Flag True : Yes False: No</param>
		/// <param name="PieceIDStart">Beta Index Beta Index Start PieceId Number</param>
		/// <param name="PieceIDEnd">Beta Index Beta Index End PieceId Number</param>
		/// <param name="pchData"></param>
		/// <param name="configData"></param>
		private void makeIndexPrintSub7(ref tOrderData orderData, ref List<Print_Info> indexPrintInfo,
			ref int startPieceID, ref Input_Media_Type mediaType,
			ref bool IsAps, ref int PrintCount,
			ref bool IsBetaIndexFlg, ref uint PieceIDStart, ref uint PieceIDEnd,
			PrintCH_Settings pchData, CONFIGXML configData)
		{
			//New Addition Beta Index Order External Support MakeIndexTiming
			bool bStartFlg = true;

			// To determine whether to produce index / not generate .
			if (orderData.judgeTbl.Count <= 1)      return;

			//Whether you want to start a short index image
			if ((orderData.judgeTbl[orderData.judgeTbl.Count - 1].IndexLaunch & (uint)eOnOff.ON) == (uint)eOnOff.OFF) return;

			// Determining the accretion end of the film judging the last COUNT-1
			if (orderData.judgeTbl[orderData.judgeTbl.Count - 2].judgeEndMark == eEndMark.PROCESSING) return;

			// tblIndex is the first judge entry, from position 1 on, whose IndexLaunch has the ON
			// bit set and which has at least one earlier entry still waiting for index output; -1
			// means no such group exists yet.
			int tblIndex = -1;
			int judgeCount;
			int outIndexPieceCount;
			// Example: with four entries where entry 2 launched the index and entries 0 and 1 have
			// OutIndexSw ON and createIndexFlg false, the scan stops with tblIndex = 2 and entries
			// 0 and 1 form the group.
			for (judgeCount = 1; judgeCount < orderData.judgeTbl.Count; judgeCount++)
			{
				// Only an entry that launched an index can close a group; entries without the
				// launch bit are skipped.
				if ((orderData.judgeTbl[judgeCount].IndexLaunch & (uint)eOnOff.ON) == (uint)eOnOff.ON)                  // Whether or not the index was launched in judgement 
				{
					// Looks only at entries before the launching one, since those are what this
					// launch would print.
					for (outIndexPieceCount = 0; outIndexPieceCount < judgeCount; outIndexPieceCount++)                // Determine whether the output of the index , or has it been generated yet 
					{
						if (orderData.judgeTbl[outIndexPieceCount].OutIndexSw == (uint)eOnOff.ON && orderData.judgeTbl[outIndexPieceCount].createIndexFlg == false)
						{
							tblIndex = judgeCount;
							break;
						}
					}
				}
				// The inner break leaves only the inner loop, so this check stops the outer scan
				// at the first qualifying group.
				if (tblIndex >= 0) break;
			}

			if (tblIndex == -1) return;

			// judgeItemCount counts the items the group expects, and tmpIndexCnt counts the print
			// images makeIndexPrintSub8 actually matched; the two are compared after the loop.
			int judgeItemCount = 0;
			int tmpIndexCnt = 0;
			//New Addition Beta Index Order External Support MakeIndexTiming
			List<uint> indexPieceList = new List<uint>();

			// Walks every entry of the group and takes only those still pending, so an entry
			// already marked by an earlier pass is not collected again.
			for (int JudgeNo = 0; JudgeNo <= tblIndex - 1; JudgeNo++)
			{
				//It is index output case		
				//JudgeTbl2 : PrintImageReOrder 
				if (orderData.judgeTbl[JudgeNo].OutIndexSw == (uint)eOnOff.ON && orderData.judgeTbl[JudgeNo].createIndexFlg == false)
				{
					//for Beta Index
					uint pieceIdTmp = 0;

					// The Beta flag is worked out again for each pending entry, so after the loop
					// it reflects the last pending entry of the group and overwrites the value
					// passed in by the caller.
					if (pchData.m_FIndex_Print_Setting.m_FIndex_135.m_FIndex_Kind == (uint)EINDEXKIND.BETA
						&& orderData.acquireTbl[JudgeNo].media == eAcquireItemMedia.FILM
						&& orderData.acquireTbl[JudgeNo].filmKind == eAcquireItemFilmKind.FILM35)
					{
						IsBetaIndexFlg = true;
					}
					else
					{
						IsBetaIndexFlg = false;
					}

					// Adds the item count before the items are matched, so any item with no
					// print-out image leaves the totals unequal.
					judgeItemCount += orderData.judgeTbl[JudgeNo].item.Count;
					// startPieceID ends up holding the Piece_ID of the last pending entry in the
					// group.
					startPieceID = (int)orderData.judgeTbl[JudgeNo].Piece_ID;

					//INDEX information makes
					int IndexNo;
					int itemJudgeNo;
					// Each item is looked up by the pair of Piece_ID and Judge_No;
					// makeIndexPrintSub8 appends the matching print info and advances tmpIndexCnt
					// by one per match.
					for (IndexNo = 0; IndexNo < orderData.judgeTbl[JudgeNo].item.Count; IndexNo++)
					{
						pieceIdTmp = orderData.judgeTbl[JudgeNo].Piece_ID; // for Beta Index
						itemJudgeNo = orderData.judgeTbl[JudgeNo].item[IndexNo].Judge_No;  // for Beta Index
						makeIndexPrintSub8(orderData, pieceIdTmp, itemJudgeNo, ref indexPrintInfo, ref IsAps, ref PrintCount, IsBetaIndexFlg, ref indexPieceList,
							ref tmpIndexCnt, configData);
					}

					//For Beta Index : Index Image Input Media Type
					string orderId;
                    // The media type is read from the DB record of the entry's piece and is kept
                    // only if the piece has at least one input media type; the last pending entry
                    // wins.
                    Piece_Info pieceInfo = new Piece_Info();
                    m_ManageOrderData.selectPiece_InfoToStruct(orderData.evtData.Order_ID, pieceIdTmp, out orderId, ref pieceInfo);		//DB
					if (pieceInfo.m_VInput_Media_Type.Count != 0)
					{
						mediaType = pieceInfo.m_VInput_Media_Type[0];
					}
					//for Beta Index
					if (bStartFlg == true)
					{
						// bStartFlg makes the start ID the first pending piece of the group, while
						// the end ID keeps moving to the latest one.
						PieceIDStart = orderData.judgeTbl[JudgeNo].Piece_ID;
						bStartFlg = false;
					}
					PieceIDEnd = orderData.judgeTbl[JudgeNo].Piece_ID;
				}
			}

			// When print info was gathered, the group is marked done only if every expected item
			// was matched; on a mismatch the list is emptied and the entries stay pending, which
			// also ends the caller's loop because it sees an empty list.
			if (indexPrintInfo.Count > 0)
			{
				if (judgeItemCount != tmpIndexCnt) // INDEXImage and information matching 
				{
					indexPrintInfo.Clear();
				}
				else
				{
					// Each entry is read out, changed and stored back so the flag change lands in
					// the list.
					for (int JudgeNo = 0; JudgeNo <= tblIndex - 1; JudgeNo++)
					{
						tOrderDataJudge info = orderData.judgeTbl[JudgeNo];
						info.createIndexFlg = true;
						orderData.judgeTbl[JudgeNo] = info;
					}
				}

				// Beta Index output is reordered first by piece and then by Koma, using the piece
				// IDs recorded in makeIndexPrintSub8.
				if (IsBetaIndexFlg)
				{
					BetaIndexPieceSort(ref indexPieceList, ref indexPrintInfo, ref orderData);
					BetaIndexKomaSort(indexPieceList, ref indexPrintInfo, ref orderData);
				}
			}
			else if (judgeItemCount == tmpIndexCnt) 
			{
				for (int JudgeNo = 0; JudgeNo <= tblIndex - 1; JudgeNo++)
				{
					tOrderDataJudge info = orderData.judgeTbl[JudgeNo];
					info.createIndexFlg = true;
					orderData.judgeTbl[JudgeNo] = info;
				}
			}
		}
		#endregion
	
		#region makeIndexPrintSub8
		/// <summary>
		/// Make Index Data 
		/// </summary>
		/// <param name="orderData"></param>
		/// <param name="Piece_ID"></param>
		/// <param name="Judge_No"></param>
		/// <param name="indexPrintInfo"></param>
		/// <param name="IsAps"></param>
		/// <param name="PrintCount"></param>
		/// <param name="IsBetaIndexFlg"></param>
		/// <param name="indexPieceList"></param>
		/// <param name="judgeItemCount"></param>
		/// <param name="configData"></param>
		private void makeIndexPrintSub8(tOrderData orderData, uint Piece_ID, int Judge_No, ref List<Print_Info> indexPrintInfo,
			ref bool IsAps, ref int PrintCount,
			bool IsBetaIndexFlg, ref List<uint> indexPieceList, ref int judgeItemCount, CONFIGXML configData)
		{		// The outer frame of Index Image 

			// Retrieves the printout Image , and retrieve the appropriate information 
			for (int printNo = 0; printNo < orderData.printOutImageTbl.Count; printNo++)
			{
				// For each print-out image table entry only the first item matching both Piece_ID
				// and Judge_No is used; the break at the end leaves the item loop but the scan of
				// later table entries goes on.
				for (int Item = 0; Item < orderData.printOutImageTbl[printNo].item.Count; Item++)
				{
					if (orderData.printOutImageTbl[printNo].item[Item].Piece_ID == Piece_ID && orderData.printOutImageTbl[printNo].item[Item].Judge_No == Judge_No)
					{
						//Create Index Print Information   
						Print_Info info = new Print_Info();
						// Print info is loaded from the DB by order, job and print number of the
						// matched item.
						m_ManageOrderData.selectPrintInfoOutImage(orderData.evtData.Order_ID, orderData.printOutImageTbl[printNo].Job_ID, orderData.printOutImageTbl[printNo].item[Item].Print_No, ref info);

						int APSCount;
						// The APS frame info count comes from the first frame of the first created
						// image, or from one level deeper in the nested created image when the top
						// level has no frame info.
						if (info.m_VCreated_Image[0].m_VFrame_Info.Count > 0)
						{
							APSCount = info.m_VCreated_Image[0].m_VFrame_Info[0].m_VAPSFilm_Frame_Mag_Info.Count;
						}
						else
						{
							APSCount = info.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].m_VAPSFilm_Frame_Mag_Info.Count;
						}

						// A count of zero means a non-APS frame; any APS info takes the APS branch
						// below.
						if (APSCount == 0)
						{
							// For normal index, frames are added unless pass Koma printing is off,
							// in which case a frame with no reprint count is left off the index.
							if (IsBetaIndexFlg == false)
							{
								//Does not print the empty frame is set case  (pass Koma to eliminate the case )

								if (configData.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_FIndex_Settings.m_FPass_Koma_Print == (uint)eOnOff.ON)
								{
									addIndexPrintInfo(ref indexPrintInfo, info);
								}
								else
								{
									// Finds the judge table item that corresponds to this print
									// image so its PrintRept can be checked.
									int outerLoopElement = 0;
									int outerLoopCnt = 0;
									bool outerLoopExitFlag = false;

									for (int a = 0; a < orderData.judgeTbl.Count; a++)
									{
										for (int b = 0; b < orderData.judgeTbl[a].item.Count; b++)
										{
											if (orderData.printOutImageTbl[printNo].item[Item].Judge_No == orderData.judgeTbl[a].item[b].Judge_No &&
												orderData.printOutImageTbl[printNo].item[Item].Piece_ID == orderData.judgeTbl[a].Piece_ID)
											{
												outerLoopElement = b;
												outerLoopCnt = a;
												outerLoopExitFlag = true;
												break;
											}
										}

										if (outerLoopExitFlag == true)
										{
											break;
										}
									}

									// PrintRept above zero means the frame is printed, so it gets
									// a place on the index.
									if (orderData.judgeTbl[outerLoopCnt].item[outerLoopElement].PrintRept > 0)
									{
										addIndexPrintInfo(ref indexPrintInfo, info);
									}
								}
							}
							//New Addition Beta Index Order External Support MakeIndexTiming
							else
							{
								// Beta Index keeps every frame and records its piece ID so
								// BetaIndexPieceSort can group frames by piece later.
								addIndexPrintInfo(ref indexPrintInfo, info);
								indexPieceList.Add(Piece_ID);
							}
						}
						else
						{
							//APS - Film case 
							IsAps = true;
							// The APS flag set here makes the caller apply Koma sorting and skip
							// the minimum Koma check.
							addIndexPrintInfo(ref indexPrintInfo, info);
						}

						// Counted for every match, whether or not the frame was added, so
						// makeIndexPrintSub7 compares matches and not index entries with the
						// expected item count.
						judgeItemCount++;

						break;
					}
				}

				// PrintCount is set to the running size of the index list, which the minimum Koma
				// check in makeIndexPrint reads.
				PrintCount = indexPrintInfo.Count;
			}

		}
		#endregion

		/// <summary>
        /// Create Index Output End 
        /// </summary>
        /// <param name="orderData"></param>
        /// <param name="Print_No"></param>
        private void makeIndexPrintSub6(ref tOrderData orderData, uint Print_No)
        {
            // Output Index done 
			for (int Index = 0; Index < orderData.indexState.Count; Index++)
			{
				// Only the first index state whose Index_ID equals the print number is marked
				// complete.
				if (orderData.indexState[Index].Index_ID == Print_No)
				{
					// Both the state and the output flag are set so later checks on either one see
					// the index as finished.
					orderData.indexState[Index].state = eIndexState.INDEX_IMAGE_IS_COMPLETION;
					orderData.indexState[Index].OutputPtintImageComplete = true;
					break;
				}
			}
			// Runs whether or not a matching index state was found.
			DeleteInpTmp_Index(orderData);
        }  
         /// <summary>
        /// A processing to make an index		    
        /// *makeIndexPrintSub1  : All Judge Start  - 1
        /// *makeIndexPrintSub3  : TO Index output 
        /// </summary>
        /// <param name="orderData"></param>
        /// <param name="finalFlg"> WHEN TRUE : Final Index Output Mode </param>
        /// <param name="screenEvent"></param>
        /// <param name="wholeData"></param>
        /// <returns></returns>
        private bool makeIndexPrint(ref tOrderData orderData, bool finalFlg, ref List<object> screenEvent, tWholeData wholeData)
        {
            // Returns true when at least one index print was issued in this call and false when
            // nothing was produced or the mode check stops it early.
            try
            {
                //If EZ LAB mode and SM mode , no SCA detector data, skip process.
                if (RunningMode.IsEZLabMode())
                {
                    // In EZLab mode work goes on only when the first acquire entry has IsEZLabIn
                    // OFF, EZLab settings exist and the make index type is not ON; every other
                    // case returns false.
                    if (orderData.acquireTbl[0].IsEZLabIn == (uint)eOnOff.OFF)
                    {
                        if (CCommonConfigXml.configXml.m_VEZLab_Settings.Count > 0)
                        {
                            if (CCommonConfigXml.configXml.m_VEZLab_Settings[0].m_FEZLab_Output_Setting.m_FsMakeIndexType == (uint)eOnOff.ON) { return false; }
                        }
                        else return false;
                    }
                    else return false;
                }

                // Determine if the index is generated differently because IsMakeIndexPrint false is normal 
                int PrintCount;                     // Add Index Information 
                // StartPieceID is reset to 1 before each pass and then set by the collecting
                // method.
                int StartPieceID;                   //StartPieceID Number
                bool IsReturn = false;				// Index Image indication return value : create true false 
                bool IsAps = false;					// Whether the APS frame exists : true false 
                bool IsBetaIndexFlg = false;		// Beta Index Flag True : Yes False: No

                // Start and end piece IDs of the group collected for Beta Index output.
                uint Beta34PieceIDStart = 0;        //Index Start PieceId Number
                uint Beta34PieceIDEnd = 0;          //Index End PieceId Number

                // Set by makeIndexPrintSub1 in final mode and used there in place of the APS flag
                // for sorting and the minimum Koma check.
                bool mediaIsFilm = false;			//Index Image Input Media Type

                // Print channel settings are read from the DB only once per order and kept in
                // orderData, so later calls reuse the cached first entry.
                if (orderData.m_PrintChData3401.Count == 0)
                {
                    PrintCH_Settings printCHData = new PrintCH_Settings();
                    // EZSM mode reads the settings with the extra flag set.
                    if (!RunningMode.IsEZSMMode())
                    {
                        m_ManageOrderData.selectPrintCH_SettingsToStruct(orderData.orderData.Order_ID, ref printCHData);	//DB
                    }
                    else
                    {
                        m_ManageOrderData.selectPrintCH_SettingsToStruct(orderData.orderData.Order_ID, ref printCHData, true);	//DB
                    }
                    orderData.m_PrintChData3401.Add(printCHData);
                }

                PrintCH_Settings pchData = orderData.m_PrintChData3401[0];

                // This first value applies only when no group is found, because makeIndexPrintSub7
                // overwrites the flag for each pending entry it collects.
                if (pchData.m_FIndex_Print_Setting.m_FIndex_135.m_FIndex_Kind == (uint)EINDEXKIND.BETA)
                {
                    m_OrderLog.LogToMemory((int)eTALMEVEX_LOG_TYPE.NORMALLOG, "printCHData.m_FIndex_Print_Setting.m_FIndex_135.m_FIndex_Kind == 1");
                    IsBetaIndexFlg = true;
                }

                // Each pass issues one index print for the next pending group; the loop ends only
                // when a pass leaves the list empty, which relies on makeIndexPrintSub7 marking
                // groups as done or emptying the list.
                while (true)
                {
                    // The list, the sort flags and the media type are made new on each pass so
                    // nothing carries over between groups.
                    List<Print_Info> indexPrintInfo = new List<Print_Info>();

                    List<bool> IndexHseakSort = new List<bool>();			// index KOMA No
                    Input_Media_Type mediaType = new Input_Media_Type();	//Index Image Input Media Type

                    PrintCount = 0;
					StartPieceID = 1;
                    // Config is also cached in orderData after the first DB read.
                    if (orderData.m_ConfigXmlData3401.Count == 0)
                    {
                        CONFIGXML configData;
                        m_ManageOrderData.selectConfigXmlToStruct(orderData.orderData.Order_ID, out configData);
                        orderData.m_ConfigXmlData3401.Add(configData);
                    }

                    CONFIGXML config = orderData.m_ConfigXmlData3401[0];

                    //Create Index Output Target Book 
                    //Index
                    makeIndexPrintSub7(ref orderData, ref indexPrintInfo, ref StartPieceID, ref mediaType,
						ref IsAps, ref PrintCount, 
						ref IsBetaIndexFlg, ref Beta34PieceIDStart, ref Beta34PieceIDEnd, pchData, config);	//for Beta Index

                    //25/02/17 Modified for Jira ORDERCONTROL-512 : Empty Frame Print=OFF
                    if (IsAps == false && IsBetaIndexFlg == false && 
							config.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_FIndex_Settings.m_FMinimum_Koma == (uint)eOnOff.ON &&
							PrintCount < config.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_FIndex_Settings.m_FMinimum_Koma_Count)
                    {
                        // Do not output if Index was finished 
                        indexPrintInfo.Clear();
                    }

                    //If index image infomation exists
                    if (indexPrintInfo.Count < 1)
                    {
                        // An empty list means either no group was ready or the group was dropped;
                        // either way there is nothing left to print in this pass.
                        break;
                    }

                    // KOMA No  Are not sorted in order 
                    if (IsBetaIndexFlg == false)
                    {
                        //if Index Koma No Sort is ON OR APS frames exist, do Refine Print Sort.
                        if (config.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_FIndex_Settings.m_FKomaNo_Sort == (uint)eOnOff.ON || IsAps)
                        {
                            // IsKomaSort decides from the frames and media type whether a reorder
                            // is needed and fills the per-frame flags that KomaSort then applies.
                            if (IsKomaSort(indexPrintInfo, mediaType, ref IndexHseakSort))		//true=KOMAsort false=sort none		//37-34
                            {
                                KomaSort(IndexHseakSort, ref indexPrintInfo);
                            }
                        }
						else 
						{
							// Reached only for normal index with the Koma sort switch off and no
							// APS frame.
							m_OrderLog.LogToMemory((int)eTALMEVEX_LOG_TYPE.NORMALLOG, "Koma No  Sort SW : OFF");
						}
                    }

                    //Create Index Printout
                    if (IsBetaIndexFlg == false)
                    {
                        // Normal index output is built by makeIndexPrintSub3; Beta Index output
                        // goes to makeBetaIndexPrintInfo with the same piece range.
                        makeIndexPrintSub3(ref orderData, indexPrintInfo, StartPieceID, ref screenEvent, IsBetaIndexFlg, Beta34PieceIDStart, Beta34PieceIDEnd, wholeData, config, pchData);
                    }
                    else
                    {
                        makeBetaIndexPrintInfo(ref orderData, StartPieceID, indexPrintInfo, ref screenEvent, IsBetaIndexFlg, Beta34PieceIDStart, Beta34PieceIDEnd, wholeData, config, pchData);
                    }
                    // Set after any output so the method reports that at least one index was
                    // created.
                    IsReturn = true;
                }

                // Final mode makes one more index over the whole judge table, even for entries
                // already printed in the loop above when they fall in the stored piece range.
                if (finalFlg == true)
                {
                    // The order number is placed in brackets in front of each log line so this
                    // order's entries can be told apart.
                    m_OrderLog.LogToMemory((int)eTALMEVEX_LOG_TYPE.NORMALLOG, "[" + orderData.orderData.Order_No_Disp + "]" + "finalFlg == true");

                    // m_PieceIDStart! = When the bar code is used for -1 : Beta Index Print	
                    if (orderData.orderData.PieceIDStart != -1 && orderData.orderData.PieceIDCount == 0)
                    {
                        // On the first final pass with a stored range, entries whose Piece_ID lies
                        // inside the range are set back to pending so they are collected again.
                        for (int JudgeNo = 0; JudgeNo < orderData.judgeTbl.Count; JudgeNo++)
                        {
                            if (orderData.judgeTbl[JudgeNo].Piece_ID >= orderData.orderData.PieceIDStart &&
                                orderData.judgeTbl[JudgeNo].Piece_ID <= orderData.orderData.PieceIDEnd)
                            {
                                tOrderDataJudge info = orderData.judgeTbl[JudgeNo];
                                info.createIndexFlg = false;
                                orderData.judgeTbl[JudgeNo] = info;
                            }
                        }

                        // Raising the counter stops the reset from running again on a later final
                        // pass.
                        orderData.orderData.PieceIDCount++;
                    }

                    // Working values are reset here so nothing left from the normal loop leaks
                    // into the final index.
                    List<Print_Info> indexPrintInfo = new List<Print_Info>();

                    List<bool> IndexHseakSort = new List<bool>();           // index KOMA No
                    Input_Media_Type mediaType = new Input_Media_Type();	//Index Image Input Media Type

                    PrintCount = 0;
                    Beta34PieceIDStart = 0;                             //Index Start PieceId Number
                    Beta34PieceIDEnd = 0;                               //Index End PieceId Number
                    StartPieceID = 1;

                    // Loads the config from the DB only when none is cached, then always reads the
                    // cached first entry.
                    CONFIGXML configData;
                    if (orderData.m_ConfigXmlData3401.Count == 0)
                    {
                        m_ManageOrderData.selectConfigXmlToStruct(orderData.orderData.Order_ID, out configData);
                        orderData.m_ConfigXmlData3401.Add(configData);
                    }

                    configData = orderData.m_ConfigXmlData3401[0];

                    //Input target of index output 
                    makeIndexPrintSub1(ref orderData, 0, orderData.judgeTbl.Count - 1, ref indexPrintInfo, ref mediaType, 
						ref mediaIsFilm, ref PrintCount, ref StartPieceID, ref IsBetaIndexFlg, 
						ref Beta34PieceIDStart, ref Beta34PieceIDEnd, configData, pchData);	//Index Information Creation 

                    // A start of -1 means no range was stored yet, so the range just collected is
                    // saved into the order for later final passes.
                    if (orderData.orderData.PieceIDStart == -1)
                    {
                        orderData.orderData.PieceIDStart = (int)Beta34PieceIDStart;
                        orderData.orderData.PieceIDEnd = (int)Beta34PieceIDEnd;
                    }

                    //If Beta Index paper,sorting is not Done
                    if (IsBetaIndexFlg == false)
                    {
                        //attention. IsBetaIndexFlg== false
                        m_OrderLog.LogToMemory((int)eTALMEVEX_LOG_TYPE.NORMALLOG, "[" + orderData.orderData.Order_No_Disp + "]" + "IsBetaIndexFlg == false");

                        //KOMANo are not sorted in order 
                        if (configData.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_FIndex_Settings.m_FKomaNo_Sort == (uint)eOnOff.ON || mediaIsFilm)
                        {
                            // The same sort step as in the normal loop, applied to the whole-table
                            // list.
                            if (IsKomaSort(indexPrintInfo, mediaType, ref IndexHseakSort))		//true=KOMAsort false=sort none		//37-34
                            {
                                KomaSort(IndexHseakSort, ref indexPrintInfo);
                            }
                        }
						else 
						{
							// Logged when the Koma sort switch is off and the media is not film.
							m_OrderLog.LogToMemory((int)eTALMEVEX_LOG_TYPE.NORMALLOG, "Koma No  Sort SW : OFF");
						}
                    }

                    // Example: with minimum Koma ON, a minimum count of 10 and only 6 frames
                    // collected, the list is cleared and no final index is printed.
                    if (mediaIsFilm == false && IsBetaIndexFlg == false &&
                        configData.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_FIndex_Settings.m_FMinimum_Koma == (uint)eOnOff.ON &&
                            PrintCount < configData.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_FIndex_Settings.m_FMinimum_Koma_Count)
                    {
                        // These three lines log the check and the two values compared, so a
                        // dropped final index can be traced.
                        m_OrderLog.LogToMemory((int)eTALMEVEX_LOG_TYPE.NORMALLOG, "[" + orderData.orderData.Order_No_Disp + "]" + "PrintCount");
                        m_OrderLog.LogToMemory((int)eTALMEVEX_LOG_TYPE.NORMALLOG, "[" + orderData.orderData.Order_No_Disp + "]" + string.Format("m_FMinimum_Koma_Count [{0}]", configData.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_FIndex_Settings.m_FMinimum_Koma_Count));
                        m_OrderLog.LogToMemory((int)eTALMEVEX_LOG_TYPE.NORMALLOG, "[" + orderData.orderData.Order_No_Disp + "]" + string.Format("PrintCount [{0}]", PrintCount));
                        // Do not output if Index was finished 
                        indexPrintInfo.Clear();
                    }

                    // The final index is built only if frames remain after the minimum Koma check.
                    if (indexPrintInfo.Count >= 1)
                    {
                        if (IsBetaIndexFlg == false)
                        {
                            makeIndexPrintSub3(ref orderData, indexPrintInfo, StartPieceID, ref screenEvent, IsBetaIndexFlg, Beta34PieceIDStart, Beta34PieceIDEnd, wholeData, configData, pchData);
                        }
                        else
                        {
                            makeBetaIndexPrintInfo(ref orderData, StartPieceID, indexPrintInfo, ref screenEvent, IsBetaIndexFlg, Beta34PieceIDStart, Beta34PieceIDEnd, wholeData, configData, pchData);
                        }
                        IsReturn = true;
                        // Setting the counter to 1 after a final index keeps the range reset above
                        // from running on the next final call.
                        orderData.orderData.PieceIDCount = 1;
                    }
                }
                // True when either the normal loop or the final pass issued an index.
                return IsReturn;
            }
            catch (talmevexOrderDispenserDistributionException)
            {
                // The three known controller exceptions are thrown again as the same type, and
                // anything else is logged with its stack trace and turned into
                // talmevexIndexPrintLengthException.
                throw new talmevexOrderDispenserDistributionException("NOT_Distribution_Dispenser");
            }
            catch (talmevexOrderStateMachineException X)
            {
                // Only the message of the caught state machine exception is carried into the new
                // one.
                throw new talmevexOrderStateMachineException(X.Message);
            }
            catch (talmevexOrderNotExistsDistributionDispenserException U)
            {
                // Only the message is carried into the new exception here as well.
                throw new talmevexOrderNotExistsDistributionDispenserException(U.Message);
            }
            catch (Exception X)
            {
                //Handling Situations Don't Plan 
                m_OrderLog.LogToMemory((int)eTALMEVEX_LOG_TYPE.FATALERR, string.Format("makeIndexPrint() Exception : {0} : {1}", X.Message, X.GetType()));
                // The stack trace is logged here because the exception thrown next does not carry
                // the original one.
                CCommonLog.putLogStackTrace(m_OrderLog, X.StackTrace);
                // Every unexpected error leaves this method as this single exception type.
                throw new talmevexIndexPrintLengthException();
            }
        }

        #region[DeleteFilmFullScanImage]
        /// <summary>
        /// <para>Delete film FullScan Image.</para>
        /// <para>[Paramerer:tOrderData]WorkData</para>
        /// <para>[Paramerer:Boolean]process_type input image:true,join max min:false</para>
        /// <para>[Paramerer:uint]PieceID</para>
        /// <para>[Paramerer:uint]FrameNo</para>
        /// </summary>
        private void DeleteFilmFullScanImage(tOrderData orderData, bool ProcType, uint Piece_ID, uint Frame_No)
        {
            // When the first high quality switch is ON, full-scan images are always kept and
            // nothing is done.
            if (CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_VHighQualitySW.Count > 0 &&
                CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_VHighQualitySW[0] == (uint)eOnOff.ON)
            {
                return;
            }

            // Passed image keeping setting; when the config has no value, 1 is used and deletion
            // goes ahead only if that value equals OFF.
            uint captureImageKeep;

            if (CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_VPassed_Img_Keeping.Count > 0)
            {
                captureImageKeep = CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_VPassed_Img_Keeping[0];
            }
            else
            {
                captureImageKeep = 1;
            }

            if (captureImageKeep == (uint)eOnOff.OFF)
            {
                eOnOff onOffRecoveryOut;

                // The recovery output switch comes from the EZLab output switch only in EZLab mode
                // without controller media mode; in every other case it comes from OutMediaSw.
                if (RunningMode.IsEZLabMode())
                {
                    if (CCommonConfigXml.IsControllerMediaMode())
                    {
                        onOffRecoveryOut = orderData.orderData.OutMediaSw;
                    }
                    else
                    {
                        onOffRecoveryOut = (eOnOff)orderData.orderData.EzLabOutMediaSW;
                    }
                }
                else
                {
                    onOffRecoveryOut = orderData.orderData.OutMediaSw;
                }

                // An ON switch still counts as OFF when the order does not save passed frames, so
                // images are deleted in that case too.
                if (onOffRecoveryOut == eOnOff.ON)
                {
                    if (orderData.orderData.SavePassFrame == (int)eOnOff.OFF)
                        onOffRecoveryOut = eOnOff.OFF;
                }
                if (onOffRecoveryOut == eOnOff.OFF)
                {
                    // True handles the input image case over all pieces of the order, and false
                    // handles the MIN_MAX case for a single frame.
                    if (ProcType)//If True input image
                    {
                        //If ReOrder_Count is greater than zero, then not delete image 
                        Order_Info orderInfo = new Order_Info();
                        // An order that has been reordered keeps its images, so a ReOrder_Count
                        // above zero ends the method.
                        m_ManageOrderData.selectOrder_InfoToStruct(orderData.orderData.Order_ID, out orderInfo);
                        if (orderInfo.m_VReOrder_Count.Count > 0 && orderInfo.m_VReOrder_Count[0] > 0)
                        {
                            return;
                        }
                        List<Print_Info> printInfoDatas;
                        List<Piece_Info> pieceInfoDatas;
                        List<uint> Piece_IDs;
                        // Print infos and Piece_IDs come back as parallel lists, with entry i of
                        // one belonging to entry i of the other, which
                        // DeleteFilmFullScanImage_Sub1 relies on.
                        m_ManageOrderData.selectPrintInfosWithPieceID(orderData.orderData.Order_ID, out printInfoDatas, out Piece_IDs);
                        m_ManageOrderData.selectPiece_InfosToStruct(orderData.orderData.Order_ID, out pieceInfoDatas, true);
                        // Only pieces whose first input media type has film attributes are
                        // handled.
                        for (int pieceCount = 0; pieceCount < pieceInfoDatas.Count; pieceCount++)
                        {
                            if (pieceInfoDatas[pieceCount].m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count > 0)
                            {
                                //Film Attribution case In other words, film
                                DeleteFilmFullScanImage_Sub1(pieceInfoDatas[pieceCount].m_FPiece_ID, orderData, printInfoDatas, Piece_IDs);
                            }
                        }

                        // The order size stays 0 if measuring fails, and that 0 is still written
                        // to the DB.
                        long orderSize = 0;
                        // Disk queries go through the shared disk management lock so they do not
                        // overlap with other disk work.
                        lock (CDiskManagement.m_CDiskManagementLockObject)
                        {
                            try
                            {
                                uint NumberOfFreeClusters = 0;
                                uint TotalNumberOfClusters = 0;

                                // Cluster counts are read for the order's image folder and passed
                                // in to measure the folder size.
                                CDiskManagement.GetClusterInfo(CCommonConfigXml.getImageFolderPath() + Path.DirectorySeparatorChar + orderData.evtData.Order_ID + Path.DirectorySeparatorChar,
                                        ref NumberOfFreeClusters, ref TotalNumberOfClusters);

                                orderSize = CDiskManagement.GetDirectoryFileSize(CCommonConfigXml.getImageFolderPath() + Path.DirectorySeparatorChar + orderData.evtData.Order_ID,
                                        NumberOfFreeClusters, TotalNumberOfClusters);
                            }
                            catch (Exception Z)
                            {
                                // Errors here are logged and do not stop the size update below.
                                m_OrderLog.LogToMemory((int)eTALMEVEX_LOG_TYPE.FATALERR, "DeleteFilmFullScanImage() : " + Z.Message + " : " + Z.GetType());
                                CCommonLog.putLogStackTrace(m_OrderLog, Z.StackTrace);
                            }
                        }

                        // The order's recorded image size is updated after the files have been
                        // deleted.
                        OrderDataAcc.UpdateOrderDataImageSize(orderData.evtData.Order_ID, orderSize);

                    }
                    else
                    {
                        //If ReOrder_Count is greater than zero, then not delete image 
                        Order_Info orderInfo = new Order_Info();
                        // The same reorder guard as the input image case.
                        m_ManageOrderData.selectOrder_InfoToStruct(orderData.orderData.Order_ID, out orderInfo);
                        if (orderInfo.m_VReOrder_Count.Count > 0 && orderInfo.m_VReOrder_Count[0] > 0)
                        {
                            return;
                        }
                        // If the piece record cannot be read, nothing is changed.
                        Piece_Info pieceInfo = new Piece_Info();
                        string orderId;
                        if (m_ManageOrderData.selectPiece_InfoToStruct(orderData.orderData.Order_ID, Piece_ID, out orderId, ref pieceInfo))		//DB
                        {
                            //To Input Film Attribute attaching case 
                            if (pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count > 0)
                            {
                                // Only the DB flag of this one frame is set to MIN_MAX; no file is
                                // deleted on this path.
                                Frame_Info frameInfo = new Frame_Info();
                                // Fullscan images at the top found in order of frame creation 
                                if (m_ManageOrderData.selectFrameInfoToStruct(orderData.orderData.Order_ID, Piece_ID, Frame_No, ref frameInfo))		//DB
                                {
                                    // Marking the frame MIN_MAX lets the IndexPrint case in
                                    // DeleteFilmFullScanImage_Sub1 delete its original file later.
                                    frameInfo.m_FFullScanImage = (uint)eFullScanImage.MIN_MAX;				//DB
                                    m_ManageOrderData.UpdateFrame_Info(orderData.orderData.Order_ID, Piece_ID, Frame_No, frameInfo);
                                }

                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks the parallel print and piece ID lists and, for each non-index print of the given
        /// piece, deletes original scan files according to the order's print type.
        /// </summary>
        private void DeleteFilmFullScanImage_Sub1(uint Piece_ID, tOrderData orderData,
                List<Print_Info> printInfoDatas, List<uint> Piece_IDs)
        {
            // The loop variable is an index into the parallel lists, not a print count.
            for (int PrintCount = 0; PrintCount < Piece_IDs.Count; PrintCount++)
            {
                // Only prints belonging to this piece are looked at.
                if (Piece_IDs[PrintCount] == Piece_ID)
                {
                    //Checks whether the type of indemnity , delete FullScan if fixed thaw type 
                    if (printInfoDatas[PrintCount].m_FPrint_Kind != (uint)PrintKind.INDEX)
                    {

                        // The order print type decides the rule: the listed four types delete the
                        // print's own frame file, IndexPrint deletes the files of frames already
                        // marked MIN_MAX, and all other types keep everything.
                        switch (orderData.orderData.Printtype)
                        {
                            // These four print types share the rule below.
                            case (int)ePRINTTYPE.BedSheet:
                            case (int)ePRINTTYPE.JoinMagnify:
                            case (int)ePRINTTYPE.FourBy5_1202:
                            case (int)ePRINTTYPE.ThreeBy4:
                                //Delete the film attribute FullScan image low performance paper images for backup performs an operation of a Srcl image 
                                //Only When the 0time of Reprint

                                if (printInfoDatas[PrintCount].m_FPrintRept == 0)
                                {
                                    // Only the first frame of the print's first created image is
                                    // handled.
                                    Frame_Info frameInfo = new Frame_Info();
                                    // The DB lookup uses the frame number of that first frame; if
                                    // the frame is not found, nothing is changed.
                                    if (m_ManageOrderData.selectFrameInfoToStruct(orderData.orderData.Order_ID, Piece_ID, printInfoDatas[PrintCount].m_VCreated_Image[0].m_VFrame_Info[0].m_FFrame_No, ref frameInfo))//db
                                    {
                                        // The file is deleted only when it exists, and the frame
                                        // is marked MIN_MAX either way.
                                        if (File.Exists(frameInfo.m_FOriginal_Image_Source.m_FFile_Path))
                                        {
                                            File.Delete(frameInfo.m_FOriginal_Image_Source.m_FFile_Path);
                                        }

                                        // The frame is marked MIN_MAX after its original file is
                                        // gone.
                                        frameInfo.m_FFullScanImage = (uint)eFullScanImage.MIN_MAX;			//DB
                                        m_ManageOrderData.UpdateFrame_Info(orderData.orderData.Order_ID, Piece_ID, printInfoDatas[PrintCount].m_VCreated_Image[0].m_VFrame_Info[0].m_FFrame_No,
                                                frameInfo);
                                    }
                                }

                                break;
                            // This branch runs once per matching non-index print, and the
                            // existence check lets the later runs skip files that are already
                            // gone.
                            case (int)ePRINTTYPE.IndexPrint:
                                //In the case of the Index all output 
                                List<Frame_Info> orderFrameInfoDatas;
                                // All frames of the piece are loaded; nothing happens if the
                                // lookup fails.
                                if (m_ManageOrderData.selectFrame_InfosToStruct(orderData.orderData.Order_ID, Piece_ID, out orderFrameInfoDatas))		//DB
                                {
                                    for (int Frame_Index = 0; Frame_Index < orderFrameInfoDatas.Count; Frame_Index++)
                                    {
                                        // Only frames already marked MIN_MAX whose file still
                                        // exists are deleted.
                                        if (orderFrameInfoDatas[Frame_Index].m_FFullScanImage == (uint)eFullScanImage.MIN_MAX && File.Exists(orderFrameInfoDatas[Frame_Index].m_FOriginal_Image_Source.m_FFile_Path))
                                        {
                                            File.Delete(orderFrameInfoDatas[Frame_Index].m_FOriginal_Image_Source.m_FFile_Path);
                                        }

                                    }

                                }
                                // End of the IndexPrint rule.
                                break;
                            // Any other print type keeps its files.
                            default:
                                break;
                        }
                    }
                }
            }
        }
        #endregion

		/// <summary>
        /// Checks the hard disk capacity before output image creation.
        /// </summary>
        /// <returns>true:capacity is sufficient, false:output image creation is stopped</returns>
        public bool OutImageCreateCheckHD(ref tWholeData wholeData, ref tOrderData orderData, ref List<object> screnEvent, OprationScreenValue opeScrnVal)
        {
            // While a disk pause is active the method returns false at once without checking
            // again.
            if (wholeData.bCheckHDPause)
            {
                m_OrderLog.LogToMemory((int)eTALMEVEX_LOG_TYPE.URGENCY, "[HD_MANAGEMENT]  OutImageCreateCheckHD() CheckHDPause Now");
                return false;
            }

            string strHdDriveMsg = string.Empty;
            List<string> strMessage = new List<string>();
            
            // The configured capacity is in gigabytes and is turned into bytes; for example, 2
            // becomes 2147483648.
            long lConfiguredImageSize = CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_FImg_Keeping_Capacity * 1024L * 1024L * 1024L;

            // On the same drive, old developed orders may be deleted to make room; on another
            // drive only the install drive's free space is checked.
            if (MainControl.IsSameDrive())
            {
                try
                {
                    // file storage drive
                    var strImageFileDrive = CCommonConfigXml.getImageFolderPath().Split('\\')[0];

                    // The list to store the image files of Orders to be deleted
                    List<string> targetOrderImageList = new List<string>();
                    // The loop makes at most 101 passes; bLimitOver stays true if none of them
                    // ends with both checks passing.
                    int iTryCnt = 0;
                    bool bLimitOver = true;

                    do
                    {
                        // Fixed bug JIRA #3161
                        // get folder size
                        long lTmpTotalFileSize = CDiskManagement.m_TotalFileSize;
                        // Each pass reads the total file size kept by CDiskManagement again before
                        // checking.
                        ++iTryCnt;

                        bool bExitDo = false;

                        // check drive free space
                        DriveInfo info;
                        // Either too little free space or an image total over the configured
                        // capacity starts an attempt to delete developed orders.
                        if (!MainControl.IsDrvFSpaceLarge(strImageFileDrive, out info, ref strHdDriveMsg))
                        {
                            bExitDo = true;
                        }
                        // Determine if folder file size is greater than set number in the C 300 image capacity
                        else if (!MainControl.IsOverImgSize(lConfiguredImageSize, lTmpTotalFileSize, ref strHdDriveMsg, ref strImageFileDrive))
                        {
                            // 160Gte over
                            bExitDo = true;
                        }

                        if (bExitDo)
                        {
                            // A result of 0 lets the loop check again; a result of 1 is reported
                            // as not enough free space; any other nonzero result is reported as
                            // over the file size limit.
                            int iDelRes = DevelopedOrderDelete_Order(ref wholeData, ref orderData, ref targetOrderImageList, ref screnEvent, opeScrnVal);
                            if (iDelRes != 0)
                            {
                                // Sets the pause flag, pauses output image creation, marks the
                                // order as an error order and queues the cancel event, so the next
                                // call returns false at once.
                                wholeData.bCheckHDPause = true;
                                m_outImageCreate.Pause();		// USBI/F & Drawout & Network printouts are stopped .

                                // The message holds the drive letter without its colon, the drive
                                // message and the order number for display.
                                strMessage.Add(strImageFileDrive.Split(':')[0]);
                                strMessage.Add(strHdDriveMsg);
                                strMessage.Add(orderData.dispData.Order_No_Disp);

                                // This shared flag is not cleared here and makes the final check
                                // of this method return false.
                                commonGlobal.ErrAttnHDCheckSemaphoreDispFlg = true;
                                if (iDelRes == 1)
                                {

                                    CtrlCommon.DispErrorAttention((uint)eHostErrList.FREESIZE_INSUFFICIENCY, (uint)eInternalAttentionList.TYPE_F, strMessage);
                                }
                                else
                                {
                                    // Amount by which the stored total exceeds the capacity, shown
                                    // in the largest fitting unit with two decimals; for example,
                                    // 2048 gives 2.00Kbyte and 1610612736 gives 1.50Gbyte.
                                    long lDiffSize = CDiskManagement.m_TotalFileSize - lConfiguredImageSize;
                                    double dDiffSize;
                                    string strDiffSizeKB = string.Empty;

                                    if (lDiffSize > 0)
                                    {
                                        if (lDiffSize < 1024)
                                        {
                                            strDiffSizeKB = lDiffSize + "byte";
                                        }
                                        else if (lDiffSize < (1024L * 1024L))
                                        {
                                            dDiffSize = lDiffSize / 1024d;
                                            strDiffSizeKB = dDiffSize.ToString("0.00") + "Kbyte";

                                        }
                                        else if (lDiffSize < (1024L * 1024L * 1024L))
                                        {
                                            dDiffSize = lDiffSize / 1024d / 1024d;
                                            strDiffSizeKB = dDiffSize.ToString("0.00") + "Mbyte";
                                        }
                                        else
                                        {
                                            dDiffSize = lDiffSize / 1024d / 1024d / 1024d;
                                            strDiffSizeKB = dDiffSize.ToString("0.00") + "Gbyte";

                                        }
                                    }
                                    else if (strHdDriveMsg != string.Empty)
                                    {
                                        strDiffSizeKB = strHdDriveMsg;
                                    }
                                    else
                                    {
                                        strDiffSizeKB = "--Mbyte";
                                    }

                                    CtrlCommon.DispErrorAttention((uint)eHostErrList.FILE_OVER_LIMIT, (uint)eInternalAttentionList.TYPE_F, strDiffSizeKB);
                                }

                                orderData.orderData.diskManagement.IsErrOrder = true;

                                EventMessage eventMessage = new EventMessage();
								eventMessage.MessageID = EvtMsg.CmdPrintOutImageCreateExecCancel;
								m_Queue.EnqueueEvent(eventMessage);
								return false;
                            }

                        }
                        else
                        {
                            // Both checks passed, so the loop ends with no limit logged.
                            bLimitOver = false;
                            break;
                        }
                    } while (iTryCnt <= 100);
                    
                    // Reached only after every pass tried deleting and rechecked without both
                    // checks passing.
                    if (bLimitOver)
                    {
                        m_OrderLog.LogToMemory((int)eTALMEVEX_LOG_TYPE.URGENCY, "[HD_MANAGEMENT]  OutImageCreateCheckHD() : Limit(Folder deletion)");
                    }
                }
                catch (Exception Z)
                {
                    // Any exception on the same drive path is logged and reported as false.
                    m_OrderLog.LogToMemory((int)eTALMEVEX_LOG_TYPE.FATALERR, "[HD_MANAGEMENT]  OutImageCreateCheckHD()  < same drive >  Exception ");
                    m_OrderLog.LogToMemory((int)eTALMEVEX_LOG_TYPE.FATALERR, "MESSAGE : " + Z.Message);
                    m_OrderLog.LogToMemory((int)eTALMEVEX_LOG_TYPE.FATALERR, "Type : " + Z.GetType());
                    CCommonLog.putLogStackTrace(m_OrderLog, Z.StackTrace);
                    return false;
                }
            }
            // The installation directory of this software
            else
            {
                try
                {
                    // is this software installation drive
                    var strSWDrive = CRegAcc.getInstallPath().Split('\\')[0];

                    //getInstallPath() included in the drive software are installed data is stored in the block of ordercontrol 
                    DriveInfo info;
                    // If free space runs short, output is paused, the error is shown and a cancel
                    // event is queued, without trying to delete orders.
                    if (!MainControl.IsDrvFSpaceLarge(strSWDrive, out info, ref strHdDriveMsg))
                    {
                        wholeData.bCheckHDPause = true;
                        m_outImageCreate.Pause();		// USBI/F & Drawout & Network printouts are stopped .

                        strMessage.Add(strSWDrive.Split(':')[0]);
                        strMessage.Add(strHdDriveMsg);
                        strMessage.Add(orderData.dispData.Order_No_Disp);

                        commonGlobal.ErrAttnHDCheckSemaphoreDispFlg = true;
                        CtrlCommon.DispErrorAttention((uint)eHostErrList.FREESIZE_INSUFFICIENCY, (uint)eInternalAttentionList.TYPE_F, strMessage);

                        orderData.orderData.diskManagement.IsErrOrder = true;

                        EventMessage eventMessage = new EventMessage();
						eventMessage.MessageID = EvtMsg.CmdPrintOutImageCreateExecCancel;
						m_Queue.EnqueueEvent(eventMessage);
						return false;
                    }
                }
                catch (Exception Z)
                {
                    // Any exception on the other drive path is logged and reported as false.
                    m_OrderLog.LogToMemory((int)eTALMEVEX_LOG_TYPE.FATALERR, "[HD_MANAGEMENT]  OutImageCreateCheckHD()  < other drive >  Exception ");
                    m_OrderLog.LogToMemory((int)eTALMEVEX_LOG_TYPE.FATALERR, "MESSAGE : " + Z.Message);
                    m_OrderLog.LogToMemory((int)eTALMEVEX_LOG_TYPE.FATALERR, "Type : " + Z.GetType());
                    CCommonLog.putLogStackTrace(m_OrderLog, Z.StackTrace);
                    return false;
                }
            }

            // While the shared attention flag is set, the method returns false even if every check
            // above passed.
            if (commonGlobal.ErrAttnHDCheckSemaphoreDispFlg)
            {
                return false;
            }

            return true;
        }

    } 
}
