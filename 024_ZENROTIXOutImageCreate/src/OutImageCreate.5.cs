/*
 * Runs the worker side of output-image creation and a few helpers around it. Each worker thread
 * waits on its own semaphore, takes the request left in its ThreadMsg slot, and skips it if the
 * request's order ID is in deleteOrderIDs. Otherwise it hands the request to a creation routine
 * chosen by the request's exact runtime type. It then signals its AutoResetEvents entry and
 * returns one count to semaphoreThread. Input-abort notices are queued in m_AryInputAbortInf and
 * polled by a timer against the current PDF print state. The index-print media routine corrects
 * each print, may make a thumbnail, and posts one completion event with a result per media number.
 */
using System;
using System.IO;
using System.Threading;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics;
using System.Runtime.Remoting.Messaging;

using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.Controller.Common;


namespace ZENROTIX.OutImageCreate
{
	/// <summary>
	/// 出力画像作成クラス
	/// </summary>
	public partial class OutImageCreate
	{
		/// <summary>
		/// オーダー構造体からピース分割すべき機種IDを取得
		/// </summary>
		/// <param name="Request"></param>
		/// <returns></returns>
		private int GetUnitNo( object Request )
		{
			// Types are matched with GetType() ==, so a subclass of a listed type does not match
			// and falls through to -1. Any exception during the lookup, such as an empty list or
			// an out-of-range index, is logged at trace level and also becomes -1.
			try
			{
				T_CREATEIMAGE_INFO						Prm;
				ZENROTIX.Controller.Common.XMLACC.ALLPRNXML	allPrn;
				int											iPrnID;

				// For an image request the printer is found indirectly: the first dec_PrinterInf
				// entry indexes the printer list of the first all-printer structure. For example,
				// dec_PrinterInf[0] = 2 reads m_VPrinters_Info[2].m_VUnitNo[0].
				if( Request.GetType( ) == typeof( T_CREATEIMAGE_INFO ) )
				{
					Prm = (T_CREATEIMAGE_INFO)Request;
					allPrn = (ZENROTIX.Controller.Common.XMLACC.ALLPRNXML)Prm.structAllPrnInf[0];
					iPrnID = Prm.dec_PrinterInf[ 0 ];
					
					// 機種IDを返却
					return allPrn.m_VPrinters_Info[ iPrnID ].m_VUnitNo[0];
				}

				// 価格情報
				if( Request.GetType( ) == typeof( T_PRICESHEET4ORDER_INFO ) )
				{
					// The three price-sheet request kinds carry their printer info directly in the
					// request's common settings, so no index lookup is needed.
					T_PRICESHEET4ORDER_INFO Prm12	= (T_PRICESHEET4ORDER_INFO)Request;
					
					// 機種IDを返却
					return Prm12.RequestInfo.CommonSetting.PrinterInfo.m_VUnitNo[ 0 ];
				}

				if( Request.GetType( ) == typeof( T_PRICESHEET4MEDIACOPY_INFO ) )
				{
					T_PRICESHEET4MEDIACOPY_INFO Prm12 = (T_PRICESHEET4MEDIACOPY_INFO)Request;

					// 機種IDを返却
					return Prm12.RequestInfo.CommonSetting.PrinterInfo.m_VUnitNo[ 0 ];
				}

				if( Request.GetType( ) == typeof( T_PRICESHEET4FLURALMEDIAOUT_INFO ) )
				{
					T_PRICESHEET4FLURALMEDIAOUT_INFO Prm12 = (T_PRICESHEET4FLURALMEDIAOUT_INFO)Request;

					// 機種IDを返却
					return Prm12.RequestInfo.CommonSetting.PrinterInfo.m_VUnitNo[ 0 ];
				}

				// Any other request type has no unit number here.
				return -1;
			}
			catch( Exception exp )
			{
				CCommonLog.outimageCreateLog.LogToMemory( (uint)ZENROTIX.COMMON.LOG.TalmevexCommonLogMemory.LOG_LEVEL_TRC, string.Format( "GetUnitNo() : {0} : {1}", exp.Message, exp.GetType( ).ToString( ) ) );
				CCommonLog.putLogStackTrace( CCommonLog.outimageCreateLog, exp.StackTrace );
				return -1;
			}
		}


		/// <summary>
		/// 出力画像作成
		/// </summary>
		/// <param name="ir"></param>
		private void ThreadJudg( System.IAsyncResult ir )
		{
			// Async completion callback for a ProcessingThread delegate started with BeginInvoke.
			// The cast to AsyncResult recovers the delegate instance, and EndInvoke completes the
			// call. Any exception the worker threw is rethrown here.
			AsyncResult		ar = (AsyncResult)ir;
			ProcessingThread	pt = (ProcessingThread)ar.AsyncDelegate;
			pt.EndInvoke( ir );
		}

		/// <summary>
		/// 出力画像作成(リトライ機能付き)
		/// </summary>
		/// <param name="ir"></param>
		private void ThreadJudg2( System.IAsyncResult ir )
		{
			// Same completion step for the ProcessingThread2 delegate.
			AsyncResult		ar = (AsyncResult)ir;
			ProcessingThread2 pt = (ProcessingThread2)ar.AsyncDelegate;
			pt.EndInvoke( ir );
		}




		/// <summary>
		/// 出力画像作成処理  ※非同期呼出し処理
		/// </summary>
		/// <param name="ThreadID"></param>
		private void ProcessPicture2( int ThreadID )
		{
			// スレッド名称がない場合のみ新たに命名する
			if ( System.Threading.Thread.CurrentThread.Name == null )
			{
				// Thread.Name can be set only once per thread, and a second assignment throws.
				// That is why an existing name is kept.
				System.Threading.Thread.CurrentThread.Name = "OutImageCreateSubThread" + ThreadID.ToString();
			}

			// Each pass consumes one semaphoreMsg signal for this slot and handles whatever is in
			// ThreadMsg[ThreadID]. The loop ends only when this slot's EndThreadFlag is set.
			while( this.EndThreadFlag[ThreadID] == false )
			{
				try
				{
					// Blocks until work, or a wake-up, is posted to this worker's slot.
					semaphoreMsg[ThreadID].WaitOne( );
				}
				catch( InvalidOperationException exp )
				{
					CCommonLog.putLogStackTrace( CCommonLog.outimageCreateLog, exp.StackTrace );
					// continue goes straight back to the loop test. This pass does not clear the
					// slot and does not release semaphoreThread.
					continue;
				}
				catch( AbandonedMutexException amuix )
				{
					// The thread marks EndFlag, flushes the log and shows an error attention. It
					// then blocks on a freshly created named semaphore with count 0 until
					// something releases it. After that it falls through to normal message
					// handling.
					CCommonLog.outimageCreateLog.LogToMemory( (uint)ZENROTIX.COMMON.LOG.TalmevexCommonLogMemory.LOG_LEVEL_ERR, "Already thread end" + amuix.Message + " : " + amuix.GetType( ).ToString( ) );
					CCommonLog.putLogStackTrace( CCommonLog.outimageCreateLog, amuix.StackTrace );
					CCommonLog.outimageCreateLog.FileOut( );
					this.EndFlag = true;
					commonGlobal.ErrAttn15010Semaphore[6] = new Semaphore( 0, 10, "ErrAttn15010Semaphore_6" );
					CtrlCommon.DispErrorAttention( 15010, 6 );
					commonGlobal.ErrAttn15010Semaphore[6].WaitOne( );
				}
				// A null slot skips processing entirely, but the slot is still cleared and
				// semaphoreThread is still released below.
				if ( ThreadMsg[ThreadID] != null )
				{
					CCommonLog.outimageCreateLog.LogToMemory( (uint)ZENROTIX.COMMON.LOG.TalmevexCommonLogMemory.LOG_LEVEL_TRC, string.Format( " AutoResetEvents[ThreadID].Reset()") );
					// The event stays unsignaled while this request is handled, including when it
					// is skipped as deleted. It is set again only after ProcessPicture returns.
					AutoResetEvents[ThreadID].Reset();
					// 入力中断対応
					bool bOut = true;
					// deleteOrderIDs is scanned under m_lockObject so that code taking the same
					// lock cannot change the list mid-scan.
					lock ( m_lockObject )
					{
						try
						{
							if ( deleteOrderIDs.Count > 0 )
							{
								for ( int i = 0; i < deleteOrderIDs.Count; i++)
								{
									// Only these six request kinds yield an order ID. Any other
									// kind leaves it empty, never matches, and is always
									// processed.
									string orderID = string.Empty;
									if ( ThreadMsg[ThreadID].GetType( ) == typeof( M_CREATEIMAGE_INFO ) )
									{
										M_CREATEIMAGE_INFO MOrderStruct = (M_CREATEIMAGE_INFO)ThreadMsg[ThreadID];
										orderID = MOrderStruct.Order_ID;
									}
									else if ( ThreadMsg[ThreadID].GetType( ) == typeof( M_CREATE_PRINTIMAGE_INFO ) )
									{
										M_CREATE_PRINTIMAGE_INFO PrintRsStruct = (M_CREATE_PRINTIMAGE_INFO)ThreadMsg[ThreadID];
										orderID = PrintRsStruct.Order_ID;
									}
									else if ( ThreadMsg[ThreadID].GetType( ) == typeof( T_CREATEIMAGE_INFO ) )
									{
										T_CREATEIMAGE_INFO PrintStruct = (T_CREATEIMAGE_INFO)ThreadMsg[ThreadID];
										orderID = PrintStruct.Order_ID;
									}
									else if ( ThreadMsg[ThreadID].GetType( ) == typeof( T_PRICESHEET4ORDER_INFO ) )
									{
										T_PRICESHEET4ORDER_INFO	out1 = (T_PRICESHEET4ORDER_INFO)		ThreadMsg[ThreadID];
										orderID = out1.Order_ID;
									}
									else if ( ThreadMsg[ThreadID].GetType( ) == typeof( T_PRICESHEET4MEDIACOPY_INFO ) )
									{
										T_PRICESHEET4MEDIACOPY_INFO	out2 = (T_PRICESHEET4MEDIACOPY_INFO)	ThreadMsg[ThreadID];
										orderID = out2.Order_ID;
									}
									else if ( ThreadMsg[ThreadID].GetType( ) == typeof( T_PRICESHEET4FLURALMEDIAOUT_INFO ) )
									{
										T_PRICESHEET4FLURALMEDIAOUT_INFO out4 = (T_PRICESHEET4FLURALMEDIAOUT_INFO) ThreadMsg[ThreadID];
										orderID = out4.Order_ID;
									}
									// An empty order ID is never compared, so an empty entry in
									// deleteOrderIDs cannot cancel a request.
									if ( orderID != string.Empty)
									{
										if ( orderID == deleteOrderIDs[i] )
										{
											CCommonLog.outimageCreateLog.LogToMemory( (uint)ZENROTIX.COMMON.LOG.TalmevexCommonLogMemory.LOG_LEVEL_TRC, string.Format( "ProcessPicture2() : DeleteOrder={0}", orderID ) );
											bOut = false;
											// One match is enough to suppress the request, so the
											// scan stops at the first one.
											break;
										}
									}
								}
							}
						}
						catch ( Exception exp )
						{
							// If the scan throws before a match, bOut stays true and the request
							// is processed as normal.
							CCommonLog.outimageCreateLog.LogToMemory( (uint)ZENROTIX.COMMON.LOG.TalmevexCommonLogMemory.LOG_LEVEL_TRC, string.Format( "ProcessPicture2() Exception : {0} : {1}", exp.Message, exp.GetType( ).ToString( ) ) );
							CCommonLog.putLogStackTrace( CCommonLog.outimageCreateLog, exp.StackTrace );
						}
					}
					if ( bOut == true )
					{
						// ProcessPicture's return value is not used here.
						ProcessPicture( ThreadMsg[ThreadID], ThreadID, m_NumCpuParallelFlg[ThreadID] );
					}
					CCommonLog.outimageCreateLog.LogToMemory( (uint)ZENROTIX.COMMON.LOG.TalmevexCommonLogMemory.LOG_LEVEL_TRC, string.Format(" AutoResetEvents[ThreadID].Set()") );
					AutoResetEvents[ThreadID].Set();
				}
				
				// The slot is cleared on every completed pass so the next posted message starts
				// from an empty slot.
				ThreadMsg[ThreadID] = null;
				
				// One count is returned to semaphoreThread, which all worker slots share, once per
				// completed pass.
				semaphoreThread.Release( 1 );
			}
		}

		/// <summary>
		/// 出力画像作成処理
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="ThreadID"></param>
		/// <param name="NumCpuParallelFlg"></param>
		/// <returns></returns>
		private int ProcessPicture( object obj , int ThreadID, bool NumCpuParallelFlg )
		{
			// Dispatch uses exact type matches. Only print requests receive the parallel flag, and
			// all three price-sheet kinds share one routine. An unmatched type returns ThreadID
			// without doing any work.
			if( obj.GetType( ) == typeof( T_CREATEIMAGE_INFO ) )
			{
				return OutImageCreate_Print(  obj,  ThreadID, NumCpuParallelFlg );
			}
			else if( obj.GetType( ) == typeof( M_CREATEIMAGE_INFO ) )
			{
				return OutImageCreate_Media(  obj,  ThreadID );
			}
			else if( obj.GetType( ) == typeof( M_CREATE_PRINTIMAGE_INFO ) )
			{
				return OutImageCreate_PrnImgMedia( obj, ThreadID );
			}
			else if ( obj.GetType( ) == typeof( T_PRICESHEET4ORDER_INFO ) || obj.GetType( ) == typeof( T_PRICESHEET4MEDIACOPY_INFO ) || obj.GetType() == typeof(T_PRICESHEET4FLURALMEDIAOUT_INFO))
			{
				return OutImageCreate_Price( obj,ThreadID);
			}
			return ThreadID;
		}

		/// <summary>
		/// 画像の横幅と縦長を取得する
		/// </summary>
		/// <param name="filePath">画像ファイルのフルパス</param>
		/// <param name="bmpStruct">画像の横幅と縦長の情報を格納する構造体[返ってくる値]</param>
		/// <returns>成功したかどうか</returns>
		public static bool GetBitmapImgSize(string filePath, out BitmapInfoStruct bmpStruct)
		{
			// The out parameter is assigned first so it is defined on every return path, including
			// the exception path.
			bmpStruct = new BitmapInfoStruct();
			try
			{
				string FullPath = string.Empty;
				if ( Path.IsPathRooted(filePath) == false )
				{
					// Path.GetFullPath resolves a relative path against the process's current
					// directory.
					FullPath = Path.GetFullPath(filePath);
				}
				else
				{
					FullPath = filePath;
				}
				// A plug-in handle is opened and closed around this single size query.
				IntPtr plgInHdl = OutImagePlugIn.StartPlugInIf();
				Size PlgSize = OutImagePlugIn.GetImageSizebyPlugInIf(plgInHdl, FullPath);
				OutImagePlugIn.EndPlugInIf(plgInHdl);

				bmpStruct.bmpHeight = PlgSize.Height;
				bmpStruct.bmpWidth = PlgSize.Width;
				// -1 in either dimension means the plug-in could not size the image. The existence
				// check only adds a log line for a missing file, and the result is false either
				// way. Note that it tests the path as passed in, not FullPath.
				if ((bmpStruct.bmpHeight == -1) || (bmpStruct.bmpWidth == -1))
				{
					CCommonLog.outimageCreateLog.LogToMemory((uint)ZENROTIX.COMMON.LOG.TalmevexCommonLogMemory.LOG_LEVEL_ERR, "GetBitmapImgSize()  bmpStruct.bmpHeight == -1 bmpStruct.bmpWidth == -1");
					if (File.Exists(filePath) == false)
					{
						CCommonLog.outimageCreateLog.LogToMemory((uint)ZENROTIX.COMMON.LOG.TalmevexCommonLogMemory.LOG_LEVEL_ERR, string.Format("GetBitmapImgSize()  FileNotExists Path = {0}", filePath));
					}
					return false;
				}
				return true;
			}
			catch (Exception exp)
			{
				CCommonLog.outimageCreateLog.LogToMemory((uint)ZENROTIX.COMMON.LOG.TalmevexCommonLogMemory.LOG_LEVEL_ERR, "Exception : GetBitmapImgSize()");
				CCommonLog.outimageCreateLog.LogToMemory((uint)ZENROTIX.COMMON.LOG.TalmevexCommonLogMemory.LOG_LEVEL_ERR, exp.Message + " : " + exp.GetType().ToString());
				CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, exp.StackTrace);
				return false;
			}
		}

		/// <summary>
		/// 
		/// 入力中断通知時（生産PC向け）
		/// 
		/// </summary>
		/// <param name="qsOrderID">オーダーID</param>
		/// <param name="qlstFrameAmount">ピース数</param>
		public void RepInputAbort( string qsOrderID, List<uint> qlstFrameAmount )
		{
			// An empty frame list or an empty order ID is logged as a warning and nothing is
			// queued.
			if ( qlstFrameAmount.Count <= 0  ||  qsOrderID == "" )
			{
				CCommonLog.outimageCreateLog.LogToMemory( (uint)ZENROTIX.COMMON.LOG.TalmevexCommonLogMemory.LOG_LEVEL_WRN,
															string.Format("[PDF] 入力中断通知受信であるが情報不正 : OrderID=[{0}], " + 
																			"ピース数=[{1}]", qsOrderID, qlstFrameAmount.Count ) );
				return;
			}

			// The frame numbers are copied one by one into the entry's own list. Later changes to
			// the caller's list therefore do not affect the queued entry.
			InputAbortData	cInpAbtDat = new InputAbortData();
			cInpAbtDat.m_sOrderID		= qsOrderID;
			for ( int iCnt = 0 ; iCnt < qlstFrameAmount.Count ; iCnt++ )
			{
				cInpAbtDat.m_lstuiFrameAmount.Add(qlstFrameAmount[iCnt]);
			}

			m_AryInputAbortInf.Add( cInpAbtDat );
			// Starts the polling timer if none exists; if one is already running, it keeps it.
			CallTimerCheckTargetPDFOrder();
		}
		/// <summary>
		/// 入力中断対象オーダーチェック
		/// </summary>
		/// <param name="state"></param>
		private void CheckTargetPDFOrder( object state )
		{
			try
			{
			// An empty list disposes the timer, but the method still continues. The later dispose
			// calls then do nothing, because DisposeTimerOfInputAbort nulls m_timer.
			if ( m_AryInputAbortInf.Count == 0 )
			{
				DisposeTimerOfInputAbort();
			}
			// While PDF conversion reports 1, this tick does nothing. The periodic timer keeps
			// running, so the check is retried on the next tick.
			if( m_cPrinterQueueAdmin.GetPDFConvertingFlg( ) == 1 )
			{
				CCommonLog.outimageCreateLog.LogToMemory( (uint)ZENROTIX.COMMON.LOG.TalmevexCommonLogMemory.LOG_LEVEL_WRN,
															string.Format("[CheckTargetPDFOrder] PDF変換処理中のためオーダーチェックタイマー処理をリターン" ) );
				return;
			}

			int iCnt;
			int iCnt2;
			int iDeleteCnt = 0;
			InputAbortData	cInpAbtDat;

			// The code looks for an entry whose order ID equals the current PDF print order and
			// one of whose frame numbers equals m_sActiveFrameNo. Example: entry {"A", [3, 5]},
			// current order "A", active frame 5. This matches at iCnt2 = 1, stores "A" and 5 as
			// the previous-abort values, and removes the entry.
			for ( iCnt = 0 ; iCnt < m_AryInputAbortInf.Count ; iCnt++ )
			{
				cInpAbtDat		= (InputAbortData)m_AryInputAbortInf[iCnt];
				for ( iCnt2 = 0; iCnt2 < cInpAbtDat.m_lstuiFrameAmount.Count; iCnt2++ )
				{
					if( cInpAbtDat.m_sOrderID == m_cPFDPrint.GetOrderID( ) && cInpAbtDat.m_lstuiFrameAmount[iCnt2] == m_sActiveFrameNo )
					{
						CCommonLog.outimageCreateLog.LogToMemory( (uint)ZENROTIX.COMMON.LOG.TalmevexCommonLogMemory.LOG_LEVEL_TRC, string.Format( "[CheckTargetPDFOrder] 入力中断通知リストから削除: OrderID=[{0}], 残=[{1}]", cInpAbtDat.m_sOrderID, m_AryInputAbortInf.Count - 1 ) );
						
						m_sPreInpAbortOrderID				= cInpAbtDat.m_sOrderID;
						m_uiPreInpAbortAmountNum			= cInpAbtDat.m_lstuiFrameAmount[iCnt2];
						// RemoveAt is followed by breaks out of both loops, so the index shift
						// caused by removal is never stepped over.
						m_AryInputAbortInf.RemoveAt( iCnt );
						iDeleteCnt = 1;
						break;
					}
				}
				if ( iDeleteCnt == 1 )
				{
					// The timer is disposed before PDF image creation is restarted. At most one
					// entry is handled per tick.
					DisposeTimerOfInputAbort();
					m_cPFDPrint.CreateOutImageFromPDFByAbort( );
					CreateOutImageFromPDF( );
					break;
				}
			}
			// A non-empty list starts a new timer if the one above was disposed. If the timer
			// still exists, the call leaves it as it is.
			if ( m_AryInputAbortInf.Count >= 1 )
			{
				CallTimerCheckTargetPDFOrder();
			}
			else
			{
				DisposeTimerOfInputAbort();
			}
			}
			catch ( Exception exp )
			{
				// Exceptions are logged at trace level only. A timer that still exists fires again
				// on its next period.
				CCommonLog.outimageCreateLog.LogToMemory( (uint)ZENROTIX.COMMON.LOG.TalmevexCommonLogMemory.LOG_LEVEL_TRC, string.Format( "CheckTargetPDFOrder() : {0} : {1}", exp.Message, exp.GetType( ).ToString( ) ) );
				CCommonLog.putLogStackTrace( CCommonLog.outimageCreateLog, exp.StackTrace );
			}
		}


		/// <summary>
		/// 入力中断対象オーダーチェック用のタイマーリソースを解放する
		/// </summary>
		private void DisposeTimerOfInputAbort()
		{
			// m_timer is nulled after disposal, so calls after the first do nothing until a new
			// timer is created.
			if ( m_timer != null )
			{
				m_timer.Dispose( );
				m_timer = null;
				CCommonLog.outimageCreateLog.LogToMemory( (uint)ZENROTIX.COMMON.LOG.TalmevexCommonLogMemory.LOG_LEVEL_WRN, 
															string.Format( "[PDF] 入力中断対象オーダーチェック用タイマー削除" ) );			
			}
		}

		/// <summary>
		/// 入力中断対象オーダーチェック用のタイマーを呼び出す
		/// </summary>
		private	void CallTimerCheckTargetPDFOrder()
		{
			// The callback delegate is created once and reused for every timer started later.
			if ( m_timerCallback == null )
			{
				m_timerCallback = new TimerCallback( CheckTargetPDFOrder );
			}
			if ( m_timer == null )
			{
				// System.Threading.Timer first calls back 250 ms after creation and then every
				// 1000 ms until it is disposed.
				m_timer = new Timer( m_timerCallback, null, 250, 1000 );
				CCommonLog.outimageCreateLog.LogToMemory( (uint)ZENROTIX.COMMON.LOG.TalmevexCommonLogMemory.LOG_LEVEL_TRC, 
															string.Format( "[PDF] 入力中断対象オーダーチェック用タイマー開始" ) );
			}
		}

		/// <summary>
		/// プリンタがLexta系のプリンタであるかを判定する
		/// </summary>
		/// <param name="prnInf"></param>
		/// <returns></returns>
		public static bool IsImettoPrinter( ZENROTIX.Controller.Common.XMLACC.Printers_Info prnInf )
		{
			// Only the first machine type name is checked. The check uses String.CompareTo, a
			// culture-sensitive, case-sensitive comparison, against a fixed name. An empty list
			// gives false, and only a true result is logged.
			bool ret = false;

			// Lexta系のみの判定
			if ( 0 < prnInf.m_VMachineTypeName.Count )
			{
				if ( prnInf.m_VMachineTypeName[ 0 ].CompareTo( "Lexta" ) == 0 )
				{
					ret = true;
				}
			}

			if ( ret )
			{
				CCommonLog.outimageCreateLog.LogToMemory( (uint)ZENROTIX.COMMON.LOG.TalmevexCommonLogMemory.LOG_LEVEL_WRN, string.Format( "IsImettoPrinter[{0}]", ret ) );
			}

			return ret;
		}



		/////////////////////////////////////////////////////////////////////////////
		#region インデックスプリント画像作成処理
		/// <summary>
		/// インデックスプリント画像作成処理
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="ThreadID"></param>
		/// <returns></returns>
		private int OutImageCreate_PrnImgMedia(  object obj, int ThreadID )
		{
			// Each print in objPrintInfo is handled by index. uiManageNo and uiResult hold, per
			// index, the media number and 0 for success or 1 for failure or abort. Both arrays are
			// then copied into the completion event.
			try
			{
			// 引数情報を構造体に格納
			M_CREATE_PRINTIMAGE_INFO	Prm = (M_CREATE_PRINTIMAGE_INFO)obj;
			uint[]						uiManageNo;
			uint[]						uiResult;
			int							iWidth = 0;
			int							iHeight = 0;

			CCommonLog.outimageCreateLog.LogToMemory( (uint)ZENROTIX.COMMON.LOG.TalmevexCommonLogMemory.LOG_LEVEL_TRC, 
					                      string.Format( "[PRINT IMAGE MEDIA][{0}]出力画像作成開始 : ThreadID={1} : OrderID={4}: JobID={2} : MediaNo={3}" ,
												Prm.Order_No_Disp,
												ThreadID,
												Prm.Job_ID.ToString( ),
												Prm.Media_No[0].ToString( ),
												Prm.Order_ID ) );

			// 管理番号入力用変数を配列分確保
			uiManageNo = new uint[Prm.Media_No.Length];
			uiResult = new uint[Prm.Media_No.Length];


			//出力シートが1シートでも出力すべき物がなければ終了する
			if (Prm.objPrintInfo.Length == 0)
			{
				// With no prints the method returns at once, and no completion event is posted.
				CCommonLog.outimageCreateLog.LogToMemory( (uint)ZENROTIX.COMMON.LOG.TalmevexCommonLogMemory.LOG_LEVEL_TRC, string.Format( "[PRINT IMAGE MEDIA]  出力画像作成完了 ThreadID = {0}", ThreadID ) );
				return ThreadID;
			}

			// プリント枚数分だけループ
			for ( int Cnt = 0; Cnt < Prm.objPrintInfo.Length; Cnt++ )
			{
					// 中断処理
					if ( AbortFlag == true )
					{
						// On abort, the current print and every later print get their media number
						// with result 1. The loop stops, but the completion event is still posted
						// below.
						for ( int Cnt2 = Cnt; Cnt2 < Prm.objPrintInfo.Length; Cnt2++ )
						{
							uiManageNo[Cnt2] = (uint)Prm.Media_No[Cnt2];
							uiResult[Cnt2] = 1;
						}
						CCommonLog.outimageCreateLog.LogToMemory( (uint)ZENROTIX.COMMON.LOG.TalmevexCommonLogMemory.LOG_LEVEL_WRN, "[PRINT IMAGE MEDIA]  AbortFlag On, 中止要求取得   Print Image Media (Media)" );
						break;
					}

					// Only prints with PrintRept > 0 are corrected. The others are recorded
					// straight away as result 0.
					if ( Prm.PrintRept[Cnt] > 0 )
					{
						// メモリコピー
						byte[] utf8PrprintInfo;
						// Print, piece and paper info are serialised to memory and read back. This
						// gives the correction steps separate working copies instead of the
						// request's own objects.
						ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLStruct2Mem((ZENROTIX.Controller.Common.XMLACC.Print_Info)Prm.objPrintInfo[Cnt], out utf8PrprintInfo);

						// 情報アップデート
						ZENROTIX.Controller.Common.XMLACC.Print_Info	PrprintInfo;
						ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLMem2Struct(utf8PrprintInfo, out PrprintInfo);

						// メモリコピー
						byte[] utf8Pieceinfo;
						ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLStruct2Mem(Prm.PieceInfo[Cnt], out utf8Pieceinfo);

						// 情報アップデート
						ZENROTIX.Controller.Common.XMLACC.Piece_Info	Pieceinfo;
						ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLMem2Struct(utf8Pieceinfo, out Pieceinfo);

						// メモリコピー
						byte[] utf8papinfo;
						ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLStruct2Mem(Prm.PaperInfo, out utf8papinfo);

						// 情報アップデート
						ZENROTIX.Controller.Common.XMLACC.Paper_Info		papinfo;
						ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLMem2Struct(utf8papinfo, out papinfo);

						// プラグインパラメータ取得
						int								iCorrectWidth = 0;
						int								iCorrectHeight = 0;
						ZENROTIX.Controller.Common.XMLACC.CONFIGXML						appConfig = (ZENROTIX.Controller.Common.XMLACC.CONFIGXML)Prm.ConfigStruct;

						Collect.GetFrameInfo(PrprintInfo);
						// The paper type comes from the first print size of the print's frame info
						// together with the print channel. SetRealPaperInfo returns paper info
						// that replaces papinfo for the correction calls.
						uint printType = Collect.GetNormalPrintPaperType(Collect.GetFrameInfo(PrprintInfo).m_VGui_Info[0].m_Vprintsize[0], Prm.printCH);

						uint iLogRet = 0;
						ZENROTIX.Controller.Common.XMLACC.Paper_Info RetryPapinfo;
						uint PaperType_OLE;
						//プリント情報チェック
						Collect.SetRealPaperInfo(printType, PrprintInfo, Prm.printCH, Prm.printerInfo, papinfo, Collect.EOutImageType.ePrintImgMO, out RetryPapinfo, out PaperType_OLE, out iLogRet);
						papinfo = RetryPapinfo;

						try
						{
							// 画像補正 インデックス
							if ( Collect.ExecCorrectPrintImageMedia(
															Prm,				// IN					T_CREATEIMAGE_INFO		引数情報
															PrprintInfo,		// IN					Print_Info				プリント情報
															Pieceinfo,		// IN					Piece_Info				Piece情報
															papinfo,		// IN					Paper_Info				ペーパー情報
															appConfig,	// IN					CONFIGXML				アプリケーションコンフィグ情報
															Prm.PProfileStruct, //iprofileconfig,	// IN					Logパス
															false,				// IN					サムネイル作成フラグ
															out iCorrectWidth,			// OUT					画像の横幅
															out iCorrectHeight,		// OUT					画像の高さ
															plgInHdl,			// IN					プラグインハンドル
															Prm.IsPictureCD,		// IN					PictrueCD指定フラグ
															(Prm.PictureCDVolume == "1" ? true : false) ) )		// IN	PictureCDサイズ1非対応フラグ
							{
								CCommonLog.outimageCreateLog.LogToMemory( (uint)ZENROTIX.COMMON.LOG.TalmevexCommonLogMemory.LOG_LEVEL_WRN, string.Format( "[PRINT IMAGE MEDIA]  [{0}] 画像補正正常終了(Media)  JOB_ID = {1}",
							Prm.Order_No_Disp,
							Prm.Job_ID	) );
								uiManageNo[Cnt] = (uint)Prm.Media_No[Cnt];
								uiResult[Cnt] = 0;
								// The correction's width is stored as iHeight and its height as
								// iWidth. For example, an output of 1800 by 1200 posts PrnImage_H
								// = 1800 and PrnImage_W = 1200. These variables are overwritten
								// for each print, so the event carries the last successful print's
								// size.
								iHeight = iCorrectWidth;
								iWidth = iCorrectHeight;
								//フルスキャンで出力する場合
								if ( Prm.OutImageForm == 3 )
								{
									ZENROTIX.Controller.Common.XMLACC.Print_Info ppInfo = (ZENROTIX.Controller.Common.XMLACC.Print_Info)Prm.objPrintInfo[Cnt];
									System.IO.File.Copy( ppInfo.m_VCreated_Image[0].m_VFrame_Info[0].m_FOriginal_Image_Source.m_FFile_Path, ppInfo.m_VCreated_Image[0].m_FCreated_Image_Path, true );
									iHeight = (int)ppInfo.m_VCreated_Image[0].m_VFrame_Info[0].m_FOriginal_Image_Source.m_VFullScan_Image_Size_H[0];
									iWidth = (int)ppInfo.m_VCreated_Image[0].m_VFrame_Info[0].m_FOriginal_Image_Source.m_VFullScan_Image_Size_W[0];
								}
								// A thumbnail is made only when a created image exists and it
								// lists at least two thumbnail paths. The second path is the one
								// used.
								if ( PrprintInfo.m_VCreated_Image.Count != 0 ) // インデックス/非インデックスにかかわらず、作成する
								{
									if ( PrprintInfo.m_VCreated_Image[0].m_VCreated_Thumbnail_Path.Count > 1 ) // インデックス/非インデックスにかかわらず、作成する
									{
										if ( Collect.ExecCorrectPrintImageMedia(
															Prm,				// IN					T_CREATEIMAGE_INFO		引数情報
															PrprintInfo,		// IN					Print_Info				プリント情報
															Pieceinfo,		// IN					Piece_Info				Piece情報
															papinfo,		// IN					Paper_Info				ペーパー情報
															appConfig,	// IN					CONFIGXML				アプリケーションコンフィグ情報
															Prm.PProfileStruct, //iprofileconfig,	// IN					Logパス
															true,				// IN					サムネイル作成フラグ
															out iCorrectWidth,			// OUT					画像の横幅
															out iCorrectHeight,		// OUT					画像の高さ
															plgInHdl,			// IN					プラグインハンドル
															false,			// IN					PictrueCD指定フラグ
															false ) )			// IN	PictureCDサイズ1非対応フラグ
										{
											CCommonLog.outimageCreateLog.LogToMemory( (uint)ZENROTIX.COMMON.LOG.TalmevexCommonLogMemory.LOG_LEVEL_WRN, string.Format("[PRINT IMAGE MEDIA]  サムネイル画像作成(Media)" ) );

											string	sThumbnailOrgFilePath		= PrprintInfo.m_VCreated_Image[0].m_VCreated_Thumbnail_Path[1];
											// The thumbnail is renamed with a .thm extension.
											// File.Move throws IOException when the target exists,
											// so the target is deleted and the move retried once.
											// A second failure propagates.
											PrprintInfo.m_VCreated_Image[0].m_VCreated_Thumbnail_Path[1]	= System.IO.Path.ChangeExtension( sThumbnailOrgFilePath, ".thm" );	// 拡張子を jpg → thm変換
											try
											{
												System.IO.File.Move( sThumbnailOrgFilePath, PrprintInfo.m_VCreated_Image[0].m_VCreated_Thumbnail_Path[1] );
											}
											catch( System.IO.IOException )
											{
												System.IO.File.Delete( PrprintInfo.m_VCreated_Image[0].m_VCreated_Thumbnail_Path[1] );
												System.IO.File.Move( sThumbnailOrgFilePath, PrprintInfo.m_VCreated_Image[0].m_VCreated_Thumbnail_Path[1] );
											}

											uiManageNo[Cnt] = (uint)Prm.Media_No[Cnt];
											uiResult[Cnt] = 0;
										}
									}
								}
							}
							else
							{
								// A correction that returns false marks this print as failed, with
								// its media number and result 1.
								CCommonLog.outimageCreateLog.LogToMemory( (uint)ZENROTIX.COMMON.LOG.TalmevexCommonLogMemory.LOG_LEVEL_ERR, "◆◆◆ [PRINT IMAGE MEDIA]  画像補正エラー(Media)" );
							
								uiManageNo[Cnt] = (uint)Prm.Media_No[Cnt];
								uiResult[Cnt] = 1;
							}
						}
						catch( ZENROTIX.Controller.Common.TalmevexException.talmevexCreateImageException createImgExp )
						{	// 画像作成スレッド例外発生時
							// A creation exception from the correction calls is handled here, so
							// it never reaches the outer catch. The thread logs, shows an error
							// attention and counts it under lock. It then blocks on attention
							// semaphore 7 until that semaphore is released, and only then records
							// the failure.
							CCommonLog.outimageCreateLog.LogToMemory( (uint)ZENROTIX.COMMON.LOG.TalmevexCommonLogMemory.LOG_LEVEL_ERR, "------------------------------------------------------------" );
							CCommonLog.outimageCreateLog.LogToMemory( (uint)ZENROTIX.COMMON.LOG.TalmevexCommonLogMemory.LOG_LEVEL_ERR, "OutImageCreate_PrnImgMedia() Exception " + createImgExp.Message + " : " + createImgExp.GetType( ).ToString( ) );
							CCommonLog.outimageCreateLog.LogToMemory( (uint)ZENROTIX.COMMON.LOG.TalmevexCommonLogMemory.LOG_LEVEL_ERR, "\t\t\t                    Order_ID=" + Prm.Order_ID.ToString( ) );
							CCommonLog.outimageCreateLog.LogToMemory( (uint)ZENROTIX.COMMON.LOG.TalmevexCommonLogMemory.LOG_LEVEL_ERR, "\t\t\t\t\t\t\t\tJob_ID=" + Prm.Job_ID.ToString( ) );
							CCommonLog.outimageCreateLog.LogToMemory( (uint)ZENROTIX.COMMON.LOG.TalmevexCommonLogMemory.LOG_LEVEL_ERR, "\t\t\t\t                Print_No=" + uiManageNo[Cnt].ToString( ) );
							CCommonLog.putLogStackTrace( CCommonLog.outimageCreateLog, createImgExp.StackTrace );
							CCommonLog.outimageCreateLog.LogToMemory( (uint)ZENROTIX.COMMON.LOG.TalmevexCommonLogMemory.LOG_LEVEL_ERR, "------------------------------------------------------------" );
							CCommonLog.outimageCreateLog.FileOut( );

							CtrlCommon.DispErrorAttention( 15010, 7 );
							lock (commonGlobal.ErrAttn15010_0007) { commonGlobal.ErrAttn15010_0007Count++; }
							commonGlobal.ErrAttn15010Semaphore[7].WaitOne( );

							// 処理不能のため元画像のみ表示するシートを出力する
							uiManageNo[Cnt] = (uint)Prm.Media_No[Cnt];
							uiResult[Cnt] = 1;
							// A continue-check event is queued only when the request has an order
							// ID.
							if( Prm.Order_ID != string.Empty )
							{
								EventMessageOrderID ergMsgID = new EventMessageOrderID( );
								ergMsgID.MessageID = EvtMsg.PROCESS_UserContinGOCheck;												// メッセージID格納
								ergMsgID.Order_ID = Prm.Order_ID;																	// オーダー格納
								queBuffer.EnqueueEvent( ergMsgID );																			// メッセージID、番号格納
							}
						}
					}
					else
					{
						// A print with no repeat count needs no correction and counts as success.
						uiManageNo[Cnt] = (uint)Prm.Media_No[Cnt];
						uiResult[Cnt] = 0;
					}
			}


			// EventMessage.csの処理完了内容に通知する
			TEvent30A8	taskEvent;
			// The completion event arrays are sized by Media_No and filled by print index from the
			// arrays built above. It is posted once per request, after the loop ends normally or
			// on abort.
			taskEvent					= new TEvent30A8( );
			taskEvent.MessageID			= EvtMsg.PROCESS_PRINTIMAGEMEDIA_END;
			taskEvent.Order_ID			= Prm.Order_ID;
			taskEvent.Job_ID			= Prm.Job_ID;
			taskEvent.Media_No			= new uint[Prm.Media_No.Length];
			taskEvent.result			= new uint[Prm.Media_No.Length];
			taskEvent.PrnImage_H		= iHeight;
			taskEvent.PrnImage_W		= iWidth;
			for ( int Cnt = 0; Cnt < Prm.objPrintInfo.Length; Cnt++ )
			{
				taskEvent.Media_No[Cnt]	= uiManageNo[Cnt];
				taskEvent.result[Cnt]	= uiResult[Cnt];
			}
			queBuffer.EnqueueEvent( taskEvent );


			CCommonLog.outimageCreateLog.LogToMemory( (uint)ZENROTIX.COMMON.LOG.TalmevexCommonLogMemory.LOG_LEVEL_TRC, 
					                      string.Format( "[PRINT IMAGE MEDIA][{0}]出力画像作成完了 ThreadID={1} : OrderID={4} : JobID={2} : MediaNo={3}" ,
												Prm.Order_No_Disp,
												ThreadID,
												Prm.Job_ID.ToString( ),
												Prm.Media_No[0].ToString( ),
												Prm.Order_ID ) );

			// 正常終了
			return ThreadID;
			}
			catch ( ZENROTIX.Controller.Common.TalmevexException.talmevexCreateImageException )
			{	// 画像作成スレッド例外発生時
				// This catches a creation exception thrown outside the per-print handler, for
				// example while working copies are prepared. It logs and rethrows, so no
				// completion event is posted. Other exception types are not caught here.
				CCommonLog.outimageCreateLog.LogToMemory( (uint)ZENROTIX.COMMON.LOG.TalmevexCommonLogMemory.LOG_LEVEL_ERR, string.Format( "◆◆◆ [PRINT IMAGE MEDIA]  画像作成スレッド例外  ThreadID = {0}", ThreadID ) );
				throw;
			}

		}
		#endregion

	}
}
