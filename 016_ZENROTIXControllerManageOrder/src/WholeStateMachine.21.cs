/*
 * Handles the test-print events of the whole-system state machine. It keeps a shared list,
 * wholeData.ResultTestPrintImage, with one entry per test-print job. The image-complete handler
 * marks an entry ready and moves high-priority entries forward. It then sends output requests for
 * consecutive ready entries. The sheet, object, job and processing-complete handlers update, flag
 * or remove entries and notify the operation screen or the event queue. Most handlers end by
 * re-arming the TIMEOUT_TESTPRINT_ORDER timer with 1000, and the timeout handler re-arms it as
 * well, so that timer event keeps coming back while test printing is active.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Windows.Forms;

using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.DB.manageOrder;
using ZENROTIX.DB.manageTotalData;
using ZENROTIX.OutDeviceIf;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.OperationScreen;

namespace ZENROTIX.Controller.ManageOrder
{
	#region 全体制御管理用 オブジェクト

	public partial class WholeStateMachine
	{
		/// <summary>
	    /// テストプリントイベント  テストプリント処理画像完成通知受信  テストプリント画像を出力する
	    /// </summary>
	    /// <param name="inEvent"></param>
	    /// <param name="wholeData"></param>
	    private tWholeData TESTPRINT_STOP__EVENT_TEST_PRINT_IMAGE_COMPLETE(object inEvent, tWholeData wholeData)
	    {
		    // The event object must be a TEvent305A. Any other type makes this cast throw before
		    // wholeData is touched.
		    TEvent305A	workMessage = (TEvent305A)inEvent;
		    // The log line reads Print_No[0]. The try lets an empty or missing array fail only the
		    // logging, and the exception is swallowed so the event is still processed.
		    try
		    {
				m_OrderLog.LogToMemory(3, String.Format("[TESTPRINT]  RECV EvtMsg.TESTPRINT_STOP__EVENT_TEST_PRINT_IMAGE_COMPLETE  ( Make Image ) : JobID={0} : Order_ID={1} : PrintNo={2}",  
					workMessage.Job_ID,
					workMessage.Order_ID,
					workMessage.Print_No[0]));
		    }
		    catch(Exception)
		    {
				
		    }

		    // Success is decided by the first element of result, which must exist. Zero takes the
		    // output path; any other value takes the error path at the bottom.
		    if (workMessage.result[0] == 0)
		    {
				m_OrderLog.LogToMemory(3,"[TESTPRINT]  RECV EvtMsg.TESTPRINT_STOP__EVENT_TEST_PRINT_IMAGE_COMPLETE  ( Make Image ) < SUCCESS >");

			    // These three objects are filled by ref through the select calls inside the loop
			    // below. One set serves every order sent during this event.
			    Print_Info				PrintInfo			= new Print_Info();
			    Piece_Info				PieceInfo			= new Piece_Info();
			    PrintCH_Settings		PrintCH_Settings	= new PrintCH_Settings();

			    //処理完了したメッセージで、プリント中になっているオーダーを解消する。
			    bool		HighFlag			= false;
			    // If no entry matches the job ID, OrderIndex stays 0. HighFlag also stays false,
			    // so the reorder step never reads it.
			    int			OrderIndex			= 0;
			    m_OrderLog.LogToMemory(3, string.Format("問題点04545調査_1"));
			    // Only the first entry whose Job_ID matches the message is updated. It is marked
			    // as having its image made, and it takes resolution and priority from the message
			    // and the stored order.
			    for (int i = 0; i < wholeData.ResultTestPrintImage.Count; i++)
			    {
				    if (wholeData.ResultTestPrintImage[i].Job_ID == workMessage.Job_ID)
				    {
					    OrderIndex = i;
					    wholeData.ResultTestPrintImage[i].IsMakeImage = true;
					    tOrderData orderdata;
					    OrderDataAcc.LoadOrderData(wholeData.ResultTestPrintImage[i].Order_ID, out orderdata);
					    // An empty Resolusion array leaves the entry's earlier resolution in
					    // place.
					    if (workMessage.Resolusion.Length != 0)
					    {
						    wholeData.ResultTestPrintImage[i].Resolusion = workMessage.Resolusion[0];
					    }
					    // Priority is refreshed from the order data loaded from storage, not taken
					    // from the message. The reorder and the timer handling below depend on
					    // this stored value.
					    wholeData.ResultTestPrintImage[i].priority = orderdata.orderData.priority;
					    if (wholeData.ResultTestPrintImage[i].priority == eWholeDataPriority.eHigh )
					    {
						    HighFlag = true;
					    }

					    m_OrderLog.LogToMemory(3, string.Format("問題点04545調査_6 : i={0}", i));
					    break;
				    }
			    }
			    m_OrderLog.LogToMemory(3, string.Format("問題点04545調査_2"));
			    //オーダーシーケンスの次の紙オーダーを出力（Immediateの紙オーダー）
			    //この処理も、このイベント処理に含める
			    //１つのイベント処理で出力を行うと、Whをイベントが来るたびに見て回るので、処理が遅くなり印画今速が悪化する為、
			    //その問題を回避すべくここに処理を　追加しました。
			    bool		NextLoop		= false;
			    // Each pass outputs one ready entry. The loop repeats only while the entry right
			    // after it is also ready, so a run of finished images goes out within one event.
			    do
			    {
				    int		firstOrderIndex	= -1;
				    NextLoop = false;
				    m_OrderLog.LogToMemory(3, string.Format("問題点04545調査_3"));
				    // Moves the high-priority entry ahead of earlier entries that are not high
				    // priority and not yet requested. Example: [A normal unrequested, B normal
				    // requested, C high] with OrderIndex 2. At i=0, C is inserted at 0, giving
				    // [C,A,B,C]. RemoveAt(3) gives [C,A,B] and OrderIndex becomes 0, so at i=1 the
				    // loop stops.
				    if ( HighFlag == true)
				    {
					    for (int i = 0; i < wholeData.ResultTestPrintImage.Count; i++)
					    {
						    if ( OrderIndex <= i)
						    {
							    break;
						    }
						    if ( wholeData.ResultTestPrintImage[i].priority != eWholeDataPriority.eHigh &&
							    wholeData.ResultTestPrintImage[i].IsPrintReq == false )
						    {
							    //ここまで来たら、メモリ上に HighFlag == true なデータが必ずあるので、最大要素でデータが空かない。
							    wholeData.ResultTestPrintImage.Insert(i, wholeData.ResultTestPrintImage[OrderIndex]);
							    // Insert shifted the original entry one place later, so OrderIndex
							    // + 1 is its old copy.
							    wholeData.ResultTestPrintImage.RemoveAt(OrderIndex + 1);
							    OrderIndex = i;
						    }
					    }
				    }

				    m_OrderLog.LogToMemory(3, string.Format(
					    "問題点04545調査_4 mes305A : {0}: {1} : {2} : {3}",
					    workMessage.Order_No_Disp,
					    workMessage.Order_ID,
					    workMessage.Print_No[0],
					    workMessage.Job_ID));
				    // Dumps every entry's IDs and flags to the log so the order the reorder left
				    // can be checked against the message above.
				    for (int i = 0; i < wholeData.ResultTestPrintImage.Count ; i++)
				    {
					    m_OrderLog.LogToMemory(3, string.Format(
						    "問題点04545調査_5 wholeData.ResultTestPrintImage[{0}]: {1}: {2} : {3} : {4} : {5} : {6}",
						    i,
						    wholeData.ResultTestPrintImage[i].OrderNoDisp,
						    wholeData.ResultTestPrintImage[i].Order_ID,
						    wholeData.ResultTestPrintImage[i].PrintNo,
						    wholeData.ResultTestPrintImage[i].Job_ID,
						    wholeData.ResultTestPrintImage[i].IsMakeImage,
						    wholeData.ResultTestPrintImage[i].IsPrintReq
						    
						    ));

				    }

				    // Picks the first entry with a made image and no print request. Setting
				    // IsPrintReq keeps later passes and later events from outputting it twice.
				    for (int i = 0; i < wholeData.ResultTestPrintImage.Count; i++)
				    {
					    if (wholeData.ResultTestPrintImage[i].IsMakeImage == true &&
						    wholeData.ResultTestPrintImage[i].IsPrintReq == false)
					    {
						    m_OrderLog.LogToMemory(3, string.Format("問題点04545調査_7 : i={0}", i));
						    wholeData.ResultTestPrintImage[i].IsPrintReq = true;
						    firstOrderIndex = i;
						    break;
					    }
				    }

				    // Nothing is ready to print. The method returns at once, and on this path the
				    // timeout timer is not re-armed.
				    if (firstOrderIndex < 0)
				    {
					    m_OrderLog.LogToMemory(3, string.Format("問題点04545調査_8"));
					    return wholeData;
				    }

				    wholeData.ResultTestPrintImage[firstOrderIndex].state = eWholeDataState.PRINT_UNPRINT;
				    m_OrderLog.LogToMemory(3 , "[TESTPRINT]  state -> PRINT_UNPRINT");

				    // ImageSize is copied only when the message carries at least one value.
				    if (0 < workMessage.ImageSize.Length)
					    wholeData.ResultTestPrintImage[firstOrderIndex].ImageSize = workMessage.ImageSize[0];

				    // Loads print settings for the order, piece and judge number into PrintInfo.
				    // The arguments 1, 1 are passed as they stand.
				    m_manageOrderData.selectPrintInfoToStruct(wholeData.ResultTestPrintImage[firstOrderIndex].Order_ID, wholeData.ResultTestPrintImage[firstOrderIndex].Piece_ID, (int)wholeData.ResultTestPrintImage[firstOrderIndex].Judge_No, 1, 1, ref PrintInfo);
				    m_manageOrderData.selectPrintCH_SettingsToStruct(wholeData.ResultTestPrintImage[firstOrderIndex].Order_ID, ref PrintCH_Settings);
				    CONFIGXML confingXml;
				    m_manageOrderData.selectConfigXmlToStruct(wholeData.ResultTestPrintImage[firstOrderIndex].Order_ID, out confingXml);

				    string ProviderType;
				    m_manageOrderData.selectPiece_InfoToStruct(wholeData.ResultTestPrintImage[firstOrderIndex].Order_ID, wholeData.ResultTestPrintImage[firstOrderIndex].Piece_ID, out ProviderType, ref PieceInfo);

				    //特別補正を保持しているファイルはテストプリントに行く前に削除しておく。
				    ZENROTIX.Controller.Common.XMLACC.Frame_Info FrameInfo = ZENROTIX.OutImageCreate.Collect.GetFrameInfo(PrintInfo);
				    // FrameInfo, derived from PrintInfo, supplies the frame number used to fetch
				    // the stored Frame_Info for this order and piece.
				    ZENROTIX.Controller.Common.XMLACC.Frame_Info Frame_Info = new Frame_Info();
				    m_manageOrderData.selectFrameInfoToStruct(wholeData.ResultTestPrintImage[firstOrderIndex].Order_ID, wholeData.ResultTestPrintImage[firstOrderIndex].Piece_ID, FrameInfo.m_FFrame_No, ref Frame_Info);

				    // Reads the first GUI info entry, which must exist. When it lists a
				    // special-adjustment file, the file is deleted before the test print and
				    // Frame_Info is written back.
				    if (Frame_Info.m_VGui_Info[0].m_VSpecialAdjFileName.Count > 0 )
				    {
					    File.Delete(Frame_Info.m_VGui_Info[0].m_VSpecialAdjFileName[0]);
					    m_OrderLog.LogToMemory(3, String.Format("SpecialAdjFile delete   Path : {0}", Frame_Info.m_VGui_Info[0].m_VSpecialAdjFileName[0]));
					    m_manageOrderData.UpdateFrame_Info(wholeData.ResultTestPrintImage[firstOrderIndex].Order_ID, wholeData.ResultTestPrintImage[firstOrderIndex].Piece_ID, FrameInfo.m_FFrame_No, Frame_Info);
				    }

				    // Marks the request as print kind 1, then overrides the output resolution only
				    // when the entry has a positive one.
				    PrintInfo.m_FPrint_Kind = 1;
				    if (wholeData.ResultTestPrintImage[firstOrderIndex].Resolusion > 0)
				    {
					    // The stored value is divided by 10. For example, 3000 gives an output
					    // resolution of 300.
					    PrintInfo.m_FOutput_Resolution = wholeData.ResultTestPrintImage[firstOrderIndex].Resolusion/10;
				    }
				    // Runs after kind and resolution are set, with the config XML loaded above, so
				    // it receives the final PrintInfo.
				    SetTestPrintCVP(ref PrintInfo, confingXml);
				    tOrderData	CheckOrderData;
				    // The order is reloaded to branch on its current priority. The loaded order is
				    // passed by ref to TestPrintImageOut.
				    OrderDataAcc.LoadOrderData(wholeData.ResultTestPrintImage[firstOrderIndex].Order_ID, out CheckOrderData);
				    // For high priority, the timeout timer is armed before output. It is armed
				    // again when TestPrintImageOut reports true.
				    if (CheckOrderData.orderData.priority == eWholeDataPriority.eHigh)
				    {
					    //テストプリントの結果受信までのタイマで、タイムアウトします。
					    EventMessageTestPrint MsTimeOut = new EventMessageTestPrint();
					    MsTimeOut.MessageID = EvtMsg.TIMEOUT_TESTPRINT_ORDER;
					    m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_TESTPRINT_ORDER, 1000, MsTimeOut);

					    // Either of two command files in the job's folder selects true as the last
					    // TestPrintImageOut argument. Without them the same call is made with
					    // false.
					    if (File.Exists(m_OD4P.GetNHFFilePath(CheckOrderData.JobID) + Path.DirectorySeparatorChar + "cmd_order_start.txt")
							|| File.Exists(m_OD4P.GetNHFFilePath(CheckOrderData.JobID) + @"\cmd_order_start.nhf"))
					    {
						    if (TestPrintImageOut(wholeData.ResultTestPrintImage[firstOrderIndex].Order_ID,
								    ref wholeData,
								    PrintInfo,
								    PrintCH_Settings,
								    PieceInfo,
								    firstOrderIndex,
								    ref CheckOrderData,
								    true) == true)
						    {
							    m_OrderLog.LogToMemory(3, "[TESTPRINT]  eTestPrintStatus4 -> TESTPRINT_STATE_NONE");
							    MsTimeOut = new EventMessageTestPrint();
							    MsTimeOut.MessageID = EvtMsg.TIMEOUT_TESTPRINT_ORDER;
							    m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_TESTPRINT_ORDER, 1000, MsTimeOut);
						    }
					    }
					    else
					    {
						    if (TestPrintImageOut(wholeData.ResultTestPrintImage[firstOrderIndex].Order_ID,
								    ref wholeData,
								    PrintInfo,
								    PrintCH_Settings,
								    PieceInfo,
								    firstOrderIndex,
								    ref CheckOrderData,
								    false) == true)
						    {
							    m_OrderLog.LogToMemory(3, "[TESTPRINT]  eTestPrintStatus4 -> TESTPRINT_STATE_NONE");
							    MsTimeOut = new EventMessageTestPrint();
							    MsTimeOut.MessageID = EvtMsg.TIMEOUT_TESTPRINT_ORDER;
							    m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_TESTPRINT_ORDER, 1000, MsTimeOut);
						    }
					    }
				    }
				    else if (CheckOrderData.orderData.priority != eWholeDataPriority.eHigh)
				    {
					    // 超特急の処理と、同期してはいけないので、テスト印画だけの処理では、
					    //オーダーJOBのバッファ情報にすでにあるのかの確認をい、あれば、終了通知を上げない。
					    //これは、テストプリントが処理中のときに、次オーダーを出力する場合のみ。それ以外は、終了通知でテストプリントを開始する。
					    if (TestPrintImageOut(wholeData.ResultTestPrintImage[firstOrderIndex].Order_ID,
							    ref wholeData,
							    PrintInfo,
							    PrintCH_Settings,
							    PieceInfo,
							    firstOrderIndex,
							    ref CheckOrderData, false) == true)
					    {
						    m_OrderLog.LogToMemory(3, "[TESTPRINT]  eTestPrintStatus4 -> TESTPRINT_STATE_NONE");
						    EventMessageTestPrint MsTimeOut_2 = new EventMessageTestPrint();
						    MsTimeOut_2.MessageID = EvtMsg.TIMEOUT_TESTPRINT_ORDER;
						    m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_TESTPRINT_ORDER, 1000, MsTimeOut_2);
					    }
				    }
				    else
				    {
					    //テストプリントの結果受信までのタイマで、タイムアウトします。
					    EventMessageTestPrint MsTimeOut = new EventMessageTestPrint();
					    MsTimeOut.MessageID = EvtMsg.TIMEOUT_TESTPRINT_ORDER;
					    m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_TESTPRINT_ORDER, 1000, MsTimeOut);
					    m_OrderLog.LogToMemory(3, "[TESTPRINT]  TestPrintImageOut() == false");
				    }
				    // Looks only at the entry right after the one just sent. A ready entry further
				    // back waits for a later event.
				    firstOrderIndex++;

				    if (wholeData.ResultTestPrintImage.Count > firstOrderIndex &&
					    wholeData.ResultTestPrintImage[firstOrderIndex].IsMakeImage == true &&
					    wholeData.ResultTestPrintImage[firstOrderIndex].IsPrintReq == false)
				    {
						
					    m_OrderLog.LogToMemory(3 , "[TESTPRINT]  Next print jobID : " + wholeData.ResultTestPrintImage[firstOrderIndex].Job_ID  + ",  arrayIdx : " + firstOrderIndex);
					    NextLoop = true;
				    }
			    } while(NextLoop);
		    }
		    else
		    {
			    // Failure path: the error is logged at level 1, the order ID is reported through a
			    // TESTPRINT_ORDER_ERROR event, and the timer is re-armed.
			    m_OrderLog.LogToMemory(1, string.Format("[TESTPRINT] RECV EvtMsg.TESTPRINT_STOP__EVENT_TEST_PRINT_IMAGE_COMPLETE  ( Make Image ) <ERROR>  Order_ID : {0}  Job_ID : {1}",  workMessage.Order_ID, workMessage.Job_ID));

			    //テストプリントダイアログにメッセージを送信をしてください。
			    EventMessageOrderID message = new EventMessageOrderID();
			    message.MessageID = EvtMsg.TESTPRINT_ORDER_ERROR;//テストプリント処理画像完成 異常系メッセージ
			    message.Order_ID = workMessage.Order_ID;
			    m_Queue.EnqueueEvent(message);

			    //タイマー開始
			    EventMessageTestPrint MsTimeOut = new EventMessageTestPrint();
			    MsTimeOut.MessageID = EvtMsg.TIMEOUT_TESTPRINT_ORDER;

			    m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_TESTPRINT_ORDER, 1000, MsTimeOut);

			    // Drops the failed job's entries so later image-complete events do not try to
			    // output them.
			    for (int i = 0; i < wholeData.ResultTestPrintImage.Count; i++)
			    {
				    if (wholeData.ResultTestPrintImage[i].Job_ID == workMessage.Job_ID)
				    {
					    wholeData.ResultTestPrintImage.RemoveAt(i);
				    }
			    }
		    }
		// The changed wholeData is handed back to the caller as the method's result.
		return wholeData;
	    }


		/// <summary>
		//テストプリントイベント処理  TIMEOUT_TESTPRINT_ORDER
        /// </summary>
        /// <param name="inEvent"></param>
        /// <param name="wholeData"></param>
        private void TESTPRINT_STOP__TIMEOUT_TESTPRINT_ORDER(object inEvent, ref tWholeData wholeData)
        {
            // The event object must be an EventMessageTestPrint.
            EventMessageTestPrint	workMessage = (EventMessageTestPrint)inEvent;

	        int tmpIdx = 0;
	        // A restart needs both an Order_ID and a non-zero TotalPrintNum in the message. The
	        // timer messages built in this file set only MessageID.
	        if(workMessage.Order_ID != null && workMessage.TotalPrintNum != 0)
	        {
		        //タイムアウト時 テスト枚数が０でなければ再開する
                workMessage.MessageID = EvtMsg.TIMEOUT_TESTPRINT_RESTART;

		        // The new entry goes to the end of the list, so it is printed after the existing
		        // ones unless the high-priority reorder moves it.
		        wholeData.ResultTestPrintImage.Add(new tWholeData_TESTPRINT_ITEM());
		        tmpIdx = wholeData.ResultTestPrintImage.Count - 1;
		        wholeData.ResultTestPrintImage[tmpIdx].Order_ID = workMessage.Order_ID;
		        wholeData.ResultTestPrintImage[tmpIdx].Piece_ID = workMessage.Piece_ID;
		        wholeData.ResultTestPrintImage[tmpIdx].priority = workMessage.priority;
		        wholeData.ResultTestPrintImage[tmpIdx].TotalPrintNum = (int)workMessage.TotalPrintNum;
		        wholeData.ResultTestPrintImage[tmpIdx].Judge_No = workMessage.Judge_No;
		        // The same message object, its fields already copied into the new entry, is queued
		        // again under the TIMEOUT_TESTPRINT_RESTART ID.
		        m_Queue.EnqueueEvent(workMessage);
	        }

			//タイマー開始
			EventMessageTestPrint MsTimeOut = new EventMessageTestPrint();
			// Re-armed on every timeout, whether or not a restart was queued.
			MsTimeOut.MessageID = EvtMsg.TIMEOUT_TESTPRINT_ORDER;
			m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_TESTPRINT_ORDER, 1000, MsTimeOut);
		}


		/// <summary>
		/// Handles the abort request. It sets status slot 0 to PROCESSING and moves the three state
		/// levels back to management, loop and stop, in that order.
		/// </summary>
		private void TESTPRINT_LOOP__EVENT__38FE()
		{
			m_OrderLog.LogToMemory(3, "TestPrint Abort Request 0x38FE Received");
			eTestPrintStatus4[0] = eTestPrintStateLevel4.TESTPRINT_STATE_PROCESSING;

			//状態管理へ
			changeStateW(1,	15, eWholeState.TESTPRINT_MANAGEMENT);
			//テストプリント処理中へ
			changeStateW(2,		15, eWholeState.TESTPRINT_LOOP);
			//テストプリント中断状態ではない
			changeStateW(3,		15, eWholeState.TESTPRINT_STOP);

			EventMessageTestPrint messageTestPrint = new EventMessageTestPrint();
			messageTestPrint.MessageID = EvtMsg.TIMEOUT_TESTPRINT_ORDER;
			// Re-arms the timeout so timer events continue after the abort.
			m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_TESTPRINT_ORDER, 1000, messageTestPrint);
		}


        /// <summary>
        /// テストプリントイベント処理 テストプリントイベント処理 テストプリント処理完了通知受信 テストプリントバッファ削除
        /// </summary>
        /// <param name="inEvent"></param>
        /// <param name="wholeData"></param>
        private void TESTPRINT_LOOP__EVENT_38FD(object inEvent, tWholeData wholeData)
        {
            // The event object must be an EventMessageOrderID. Entries with its job ID are removed
            // from the test-print list.
            EventMessageOrderID workMessage = (EventMessageOrderID)inEvent;
	        m_OrderLog.LogToMemory(3, string.Format("[TESTPRINT][{0}]  問題点 04505  テストプリント処理完了通知受信  Order ID : {1}", workMessage.Job_ID, workMessage.Order_ID));
	        for (int i = 0; i < wholeData.ResultTestPrintImage.Count; i++)
	        {
				// The entry's Job_ID is widened to long to compare it with the message's Job_ID.
				if ((long)wholeData.ResultTestPrintImage[i].Job_ID == workMessage.Job_ID )
			    {
				    m_OrderLog.LogToMemory(3, string.Format("[TESTPRINT][{0}]  問題点 04505  Remove ResultTestPrintImage  Order ID : {1}", wholeData.ResultTestPrintImage[i].Job_ID, wholeData.ResultTestPrintImage[i].Order_ID));
				    wholeData.ResultTestPrintImage.RemoveAt(i);
			    }
	        }
	        //タイマー開始
	        EventMessageTestPrint messageTestPrint = new EventMessageTestPrint();
	        // The timer is re-armed before the three state levels are reset. Test printing then
	        // carries on from the management state.
	        messageTestPrint.MessageID = EvtMsg.TIMEOUT_TESTPRINT_ORDER;
	        m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_TESTPRINT_ORDER, 1000, messageTestPrint);

                //テストプリント続行
                //状態管理へ
                changeStateW(1, 15, eWholeState.TESTPRINT_MANAGEMENT);
                //テストプリント処理中へ
                changeStateW(2, 15, eWholeState.TESTPRINT_LOOP);
                //テストプリント中断状態ではない
                changeStateW(3, 15, eWholeState.TESTPRINT_STOP);

	    }


        /// <summary>
		//	テストプリントイベント  出力モジュール紙完了通知　EVENT_3AF7
        /// </summary>
        /// <param name="inEvent"></param>
        /// <param name="wholeData"></param>
        private void TESTPRINT_LOOP__EVENT_3AF7(object inEvent, ref tWholeData wholeData)
        {
	        // A sheet has been output. The state levels are reset first, then the test-print total
	        // is counted up.
	        m_OrderLog.LogToMemory(3 , "messageID == EvtMsg.EVENT_3AF7");
	        //オーダーのプリントの完了したら、状態管理へ
			EventMessageCompletePrint workMessage = (EventMessageCompletePrint)inEvent;
	        changeStateW(1, 15, eWholeState.TESTPRINT_MANAGEMENT);

	        changeStateW(2, 15, eWholeState.TESTPRINT_LOOP);
	        changeStateW(3, 15, eWholeState.TESTPRINT_STOP);


			// Adds the first OutInfo element's uiOutCnt to the test-print total, so OutInfo must
			// hold at least one element.
			m_manageTotalData.CountUpTestPrint(workMessage.OutInfo[0].uiOutCnt);

	        //プリントが全て完了したことを、操作部に通知してください。

            ZENROTIX.Controller.Common.OpeScreenTestPrint messageOptScn;
            messageOptScn = new ZENROTIX.Controller.Common.OpeScreenTestPrint();
	        messageOptScn.messageID = eOpeScrnMessage.TestPrintStatus;
	        messageOptScn.Order_ID = workMessage.Order_ID;
            // Flags this screen notice as a sheet completion. The job-completion handler sends the
            // same message type with the opposite flags.
            messageOptScn.IsRecv0xA005 = true;
            messageOptScn.IsRecv0xA006 = false;
	        m_OpeScreen.EnqueueEvent(messageOptScn);
	        m_OrderLog.LogToMemory(3, String.Format("[TESTPRINT]  EvtMsg.EVENT_3AF5  (0xA005)  Send 0x0500  Order_ID = {0},  Job_ID = {1}",
		        workMessage.Order_ID,
		        workMessage.Job_ID));

	        // The test-print bookkeeping below runs only for job IDs below JobID_Lower. Higher job
	        // IDs just get the timer re-arm.
	        if (workMessage.Job_ID < JobID_Lower)
	        {
				//891 対応 一つしかないテスト印画のIDと比較しているので、オーダー用のJOBの時は何もしない様に変更 ^v^
				lock (m_OD4P.JobInfList)
                {
                    // Any exception while walking the job list is logged with its stack trace and
                    // not rethrown. The timer is still re-armed afterwards.
                    try
                    {
                        // Set once a finish notice is queued. The breaks below then leave all
                        // three loops, so at most one notice goes out per event.
                        bool IsSend3AF5Flag = false;
                        for (int i = 0; i < m_OD4P.JobInfList.Count; i++)
                        {
                            // Finds the output job in m_OD4P.JobInfList, which is read under its
                            // lock. Each of its entries may carry a TestPrintJob_ID.
                            if (m_OD4P.JobInfList[i].Job_ID == workMessage.Job_ID)
                            {
                                for (int j = 0; j < m_OD4P.JobInfList[i].KomaInfList.Count; j++)
                                {
                                    for (int k = 0; k < wholeData.ResultTestPrintImage.Count; k++)
                                    {
                                        // Matches that TestPrintJob_ID against the jobs in the
                                        // test-print list.
                                        if (m_OD4P.JobInfList[i].KomaInfList[j].TestPrintJob_ID == wholeData.ResultTestPrintImage[k].Job_ID)
                                        {
                                            // IsSend3AF5 keeps a later sheet event from sending a
                                            // second finish notice for the same test-print entry.
                                            if (wholeData.ResultTestPrintImage[k].IsSend3AF5 == false)
                                            {
                                                wholeData.ResultTestPrintImage[k].IsSend3AF5 = true;
                                                IsSend3AF5Flag = true;
                                                string logMessage = String.Format("[TESTPRINT]  EvtMsg.EVENT_3AF5  (0xA005)  超特急オーダーと同じJOBなので、テストプリント完了を送信する  Order_ID = {0},  Job_ID = {1}, TestprintJobID = {2}",
                                                                                    workMessage.Order_ID,
                                                                                    workMessage.Job_ID,
                                                                                    wholeData.ResultTestPrintImage[k].Job_ID);
                                                m_OrderLog.LogToMemory(3, logMessage);

                                                EventMessageCompleteJob workMessage2Immediate = new EventMessageCompleteJob();
                                                workMessage2Immediate.MessageID = EvtMsg.TEST_PRINT_FINISH_NOTICE;
                                                workMessage2Immediate.Order_ID = workMessage.Order_ID;
                                                // The notice carries the test-print job ID, not the
                                                // output job's ID, together with the output
                                                // message's order ID.
                                                workMessage2Immediate.Job_ID = wholeData.ResultTestPrintImage[k].Job_ID;//テストプリントJobIDを設定
                                                workMessage2Immediate.Status = 0;//ここではどうでもいい
                                                workMessage2Immediate.Order_No_Disp = workMessage.Order_No_Disp;
                                                m_Queue.EnqueueEvent(workMessage2Immediate);
                                                break;
                                            }
                                        }
                                    }
                                    if (IsSend3AF5Flag == true) break;
                                }
                                if (IsSend3AF5Flag == true) break;
                            }
                        }
                    }
                    catch (Exception e3)
                    {
                        m_OrderLog.LogToMemory(0, "Exception : TESTPRINT_LOOP__EVENT_3AF7()");
                        m_OrderLog.LogToMemory(0, e3.Message + " : " + e3.GetType());
                        ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(m_OrderLog, e3.StackTrace);
                    }
				}
			}

			//タイマー開始
			EventMessageTestPrint messageTestPrint = new EventMessageTestPrint();
			// Re-armed at the end whether or not a finish notice was sent.
			messageTestPrint.MessageID = EvtMsg.TIMEOUT_TESTPRINT_ORDER;
			m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_TESTPRINT_ORDER, 1000, messageTestPrint);
        }


		/// <summary>
        //	テストプリントイベント  出力モジュールｏｂｊ出力完了通知　EVENT_3AF6
		/// </summary>
		/// <param name="inEvent"></param>
		/// <param name="wholeData"></param>
		private void TESTPRINT_LOOP__EVENT_3AF6(object inEvent, tWholeData wholeData)
		{
			// Object output complete. It counts output for the matching entry and ends the output
			// job once the entry's total is reached.
			m_OrderLog.LogToMemory(3 , "messageID == EvtMsg.EVENT_3AF6");

			// The event object must be an EventMessageCompletePrint.
			EventMessageCompletePrint workMessage = (EventMessageCompletePrint)inEvent;

								
			// OutDeviceにJob完了の通知を行う。
			OutDeviceIf.OutDeviceIf.T_END_JOB endJob = new OutDeviceIf.OutDeviceIf.T_END_JOB();

			tOrderData orderData_HomeState;
			OrderDataAcc.LoadOrderData(workMessage.Order_ID, out orderData_HomeState);
			for (int i = 0; i < wholeData.ResultTestPrintImage.Count; i++)
			{
				/**
				 * プリント終了したプリントジョブの印画枚数を更新。
				 */
				wholeData.ResultTestPrintImage[i].PrintNum = 0;
				// Only the first entry with a matching job ID is handled, because both outcomes
				// below break out of the loop.
				if ( wholeData.ResultTestPrintImage[i].Job_ID == workMessage.Job_ID )
				{
					wholeData.ResultTestPrintImage[i].PrintNum++;
					wholeData.ResultTestPrintImage[i].state = eWholeDataState.PRINT_COMPLETION_OF_PRINT;
					// Until PrintNum equals TotalPrintNum, endJob keeps its default fields and the
					// states are left as they are.
					if ( wholeData.ResultTestPrintImage[i].TotalPrintNum != wholeData.ResultTestPrintImage[i].PrintNum )  break;

					// The total is reached. The end-job request is filled in with this job ID and
					// an empty Order_ID.
					endJob.Job_ID = workMessage.Job_ID;
					endJob.Order_ID = String.Empty;
					wholeData.ResultTestPrintImage[i].state = eWholeDataState.PRINT_INTERRUPT;
					m_OrderLog.LogToMemory(3 , "state -> PRINT_INTERRUPT");

					EventMessageTestPrint MsTimeOut_2 = new EventMessageTestPrint();
					MsTimeOut_2.MessageID = EvtMsg.TIMEOUT_TESTPRINT_ORDER;
					m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_TESTPRINT_ORDER, 1000, MsTimeOut_2);

					//OUTモジュールのJOB終了を送信してください。
					//テストプリントをRESTARTしてください。
					//第1引数のワークバッファの状態モジュールID（NIPC_MODID_TESTPRINT_MANAGEMENT） 状態＝「テストプリント管理」へ移行
					//第1引数のワークバッファの状態モジュールID（NIPC_MODID_TESTPRINT_LOOP）  状態＝「テストプリント処理中」へ移行
					//第1引数のワークバッファの状態モジュールID（NIPC_MODID_TESTPRINT_STOP）  状態＝「テストプリント中断ではない」へ移行
					changeStateW(1, 15, eWholeState.TESTPRINT_MANAGEMENT);
					// The same three-level reset as the other handlers: management, loop, then
					// stop.
					changeStateW(2, 15, eWholeState.TESTPRINT_LOOP);
					changeStateW(3, 15, eWholeState.TESTPRINT_STOP);
					break;
				}

			}

	        // The end-job request goes to the EZSM path when RunningMode reports that mode, and to
	        // the OD4P path otherwise.
	        if (RunningMode.IsEZSMMode())
	        {
			    OD4EZSM_EndOutJob(endJob);
	        }
	        else
	        {
			    OD4P_EndOutJob(endJob);
	        }
        }


        /// <summary>
        //	テストプリントイベント		EVENT_3AF5
        /// </summary>
        ///
        /// <MessageID>EvtMsg.EVENT_3AF5(0xFC140005)</MessageID>
        /// <summary>出力モジュールＪＯＢ完了通知</summary>
        /// <note>
        /// ・出力機の１枚の用紙の出力が完了した結果受信 ^v^
		///  正常終了、異常終了がこちらに来る
		///  Print_ID = 用紙のジョブIdでした(0xa005 の Mode.ID) ^v^
        /// </note>
        ///
        /// <param name="inEvent"></param>
        /// <param name="wholeData"></param>
	    private void TESTPRINT_LOOP__EVENT_3AF5(object inEvent, tWholeData wholeData)
        {
            // The event object must be an EventMessageCompleteJob. It reports that the output job
            // has ended, whether normally or with an error.
            EventMessageCompleteJob workMessage = (EventMessageCompleteJob)inEvent;

	        //JOBは外から振られてくる時がある。
	        //AL紙の場合は、Pieceが終わるごとにJOB終了を振って発行する場合があるが、封入が混じった場合は、
	        //全体のJOB終了をこのモジュール以下のモジュールのJOBが、手動で終了メッセージを流しているみたいです。
	        //なので、このモジュールの送受信ではこの終了を受け取ることはあり得ません。

			string logMessage = string.Format("[TESTPRINT]  出力モジュールJOB完了通知  (0xA006) OrderID : {0}, JobID : {1}, Status : {2}", workMessage.Order_ID,	workMessage.Job_ID, workMessage.Status);
	        m_OrderLog.LogToMemory(3, logMessage);
			for (int i = 0; i < wholeData.ResultTestPrintImage.Count; i++)
			{
				// Only the first entry with this job ID is cleaned up, because of the break at the
				// end of the block.
				if (wholeData.ResultTestPrintImage[i].Job_ID == workMessage.Job_ID)
				{
					//一時ファイル削除
					ZENROTIX.Controller.Common.XMLACC.Print_Info PrintInfo = new ZENROTIX.Controller.Common.XMLACC.Print_Info();
					string OrderID = wholeData.ResultTestPrintImage[i].Order_ID;
					m_manageOrderData.selectPrintInfoToStruct(OrderID, wholeData.ResultTestPrintImage[i].Piece_ID, (int)wholeData.ResultTestPrintImage[i].Judge_No, 1, 1, ref PrintInfo);

					//OrderDataより
					tOrderData	orderData = new tOrderData();
					// The order's test-print judge list links the entry's Judge_No to a GUID that
					// names its working folders.
					OrderDataAcc.LoadOrderData(OrderID, out orderData);
					
					for (int j = 0; j < orderData.testPrntJudge.testprintGUID.Count; j++)
					{
						if (orderData.testPrntJudge.testprintGUID[j].Judge_No == wholeData.ResultTestPrintImage[i].Judge_No)
						{
							string strGUID = orderData.testPrntJudge.testprintGUID[j].GUID;
							// Both the scan-image folder and the temp folder are named by the
							// GUID, under their configured roots.
							string scnDirPath = CCommonConfigXml.getFullScanImageFolderPath() + Path.DirectorySeparatorChar + strGUID;
							string wkDirPath = CCommonCtrlConfig.contConfig.PathReference.TempPath + Path.DirectorySeparatorChar + strGUID;

							//削除
							string scnFullDir = Path.GetFullPath(scnDirPath);
							// Checking for the folder first means a missing folder is skipped.
							// Delete with true removes the folder together with all its contents.
							if (Directory.Exists(scnFullDir))
							{
								Directory.Delete(scnFullDir, true);
							}
							string wkFullDir = Path.GetFullPath(wkDirPath);
							if (Directory.Exists(wkFullDir))
							{
								Directory.Delete(wkFullDir, true);
							}

							// Only the first GUID entry with this Judge_No is removed from the
							// loaded order data.
							orderData.testPrntJudge.testprintGUID.RemoveAt(j);
							break;
						}
					}

					//テストプリント終了処理
					wholeData.ResultTestPrintImage[i].state = eWholeDataState.PRINT_COMPLETION_OF_OUT_MODULE;
					m_OrderLog.LogToMemory(3 , "state -> PRINT_INTERRUPT");

					break;
				}
			}

			//処理完了したメッセージで、プリント中になっているオーダーを解消する。

			EventMessageOrderID workMessage2 = new EventMessageOrderID();
			// The finish notice, timer re-arm and screen notice below are sent even when no entry
			// matched the job ID.
			workMessage2.MessageID = EvtMsg.TESTPRINT_FINISH_NOTICE;
			workMessage2.Order_ID = workMessage.Order_ID;
			// The message's Job_ID is cast to int to fit this event's field.
			workMessage2.Job_ID = (int)workMessage.Job_ID;

			m_OrderLog.LogToMemory(3, "テストプリント処理完了通知送信");
			EventMessageTestPrint MsTimeOut_1 = new EventMessageTestPrint();
			MsTimeOut_1.MessageID = EvtMsg.TIMEOUT_TESTPRINT_ORDER;
			m_Timer.TimerStart(eTimerNumber.Timer_TIMEOUT_TESTPRINT_ORDER, 1000, MsTimeOut_1);
			// The timer is armed before the finish notice is queued.
			m_Queue.EnqueueEvent(workMessage2);


			//オーダーのプリントが完了したら、操作部に通知をする。
			ZENROTIX.Controller.Common.OpeScreenTestPrint messageOptScn;
			messageOptScn = new ZENROTIX.Controller.Common.OpeScreenTestPrint();
            messageOptScn.messageID = eOpeScrnMessage.TestPrintStatus;
			messageOptScn.Order_ID = workMessage.Order_ID;
            messageOptScn.IsRecv0xA005 = false;
            // Flags this screen notice as a job completion, the counterpart of the sheet notice.
            messageOptScn.IsRecv0xA006 = true;
			m_OpeScreen.EnqueueEvent(messageOptScn);
			m_OrderLog.LogToMemory(3, "     \t" + String.Format("[TESTPRINT]  EvtMsg.EVENT_3AF5  (0xA006)  Send 0x0500  Order_ID = {0},  Job_ID = {1}",
				workMessage.Order_ID,
				workMessage.Job_ID));
        }

        #region

        /// <summary>
        /// テスト印画未出力オーダーを探す．
        /// </summary>
        /// <param name="wholeData"></param>
        /// <param name="JudgeNo"></param>
        /// <returns></returns>
        private bool IsTestPrintUnmakeOrder(tWholeData wholeData, ref uint JudgeNo, ref string Order_ID, ref uint PieceID)
        {
            // Finds the first entry still waiting for image creation and returns its judge number,
            // order ID and piece ID through the ref parameters.
            try
            {
                // JudgeNo is reset to 0. Order_ID and PieceID keep the caller's values when
                // nothing is found.
                JudgeNo = 0;
                bool ret = false;
                if (wholeData.ResultTestPrintImage.Count > 0)
                {

                    for (int i = 0; i < wholeData.ResultTestPrintImage.Count; i++)
                    {
                        // Found entries move to UNIMAGE_MAKE_UNCOMPLETE, so the next call returns
                        // a different entry instead of the same one again.
                        if (wholeData.ResultTestPrintImage[i].state == eWholeDataState.IMAGE_MAKE_UNCOMPLETE)
                        {
                            JudgeNo = wholeData.ResultTestPrintImage[i].Judge_No;
                            ret = true;
				            m_OrderLog.LogToMemory(3 , "[TESTPRINT]  IsTestPrintUnmakeOrder()  JudgeNo : " + JudgeNo + "  OrderID : "  + wholeData.ResultTestPrintImage[i].Order_ID);
                            wholeData.ResultTestPrintImage[i].state = eWholeDataState.UNIMAGE_MAKE_UNCOMPLETE;
                            Order_ID = wholeData.ResultTestPrintImage[i].Order_ID;
                            PieceID = wholeData.ResultTestPrintImage[i].Piece_ID;
                            break;
                        }
                    }
                }
                return ret;
            }
            catch (Exception e2)
		    {
			    // Errors are logged with their stack trace, and the method reports that no order
			    // was found.
			    m_OrderLog.LogToMemory(0, "Exception : IsTestPrintUnmakeOrder()");
			    m_OrderLog.LogToMemory(0, e2.Message + " : " + e2.GetType());
				ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(m_OrderLog, e2.StackTrace);
                return false;
            }
        }

        #endregion
    }

    #endregion
}
