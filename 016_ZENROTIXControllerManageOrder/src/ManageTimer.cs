/*
 * Runs a countdown for 25 timer slots on a background delegate started in the constructor. Every
 * half second it takes 500 ms off each positive slot, and when a slot reaches zero or below while
 * it still holds an event, it hands that event to the queue buffer. TimerStart, TimerStop and
 * IsTimerEnqueue read and write the same two arrays from caller threads, so every access to them
 * goes under one lock shared with the counting loop. The loop ends when m_EndFlag is set, and then
 * the callback given to the constructor runs.
 */
using System;
using System.Threading;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.Controller.Common;

namespace ZENROTIX.Controller.ManageOrder
{
	/// <summary>
	/// タイマー管理クラスです
	/// </summary>
	public class ManageTimer
	{
		#region 変数定義
		// タイマーを待っているイベントを格納する枠
		private object[] m_eventTbl = new object[25];

		// タイマーカウンター
		private int[] m_timerCount = new int[25];

		// キュー,タイマーカウンターのロック用オブジェクト
		private object m_lockObject = new object();

		// 処理終了フラグ
		public bool m_EndFlag = false;

		// キューバッファ
		private ManageQueue.ManageQueueBuffer m_queBuffer = null;

		/// <summary>
		/// デリゲートの定義
		/// </summary>
		public delegate void DelegateAsync();

		#endregion
	
		#region コンストラクタ
		/// <summary>
		/// コンストラクタです
		/// 処理終了フラグを用いて、処理を終了させます
		/// </summary>
		/// <param name="queueBuffer">キューへのポインタ</param>
		/// <param name="acb">非同期ｺｰﾙﾊﾞｯｸ</param>
		public ManageTimer(ManageQueue.ManageQueueBuffer queueBuffer, AsyncCallback acb)
		{
			// ポインタを保存する
			this.m_queBuffer = queueBuffer;

			// 非同期処理
			DelegateAsync daDelegate = new DelegateAsync(AsyncCountTimer);
			// The supplied callback runs when AsyncCountTimer returns, which happens only after
			// m_EndFlag becomes true or an exception escapes the loop.
			AsyncCallback Callback = acb;
			daDelegate.BeginInvoke(Callback, null);
		}
		#endregion
		
		#region 公開関数
		/// <summary>
		/// タイマー開始(指定した時間イベント発生)
		/// </summary>
		/// <param name="index">タイマー番号</param>
		/// <param name="time">タイマーの値[ms]</param>
		/// <param name="eventTimer">通知するイベント</param>
		/// <returns>ture:成功</returns>
		public bool TimerStart(eTimerNumber index,int time, object eventTimer)
		{
			bool ret = false;

			try
			{
				lock(m_lockObject) 
				{
					try
					{
						int i = (int)index;

						// キューとタイマー値を更新
						this.m_eventTbl[i] = eventTimer;
						// Example: a time of 1200 is enqueued on the third tick (700, 200, -300),
						// so about 1.5 s after the start; a time of 0 or below is never counted
						// down and never fires.
						this.m_timerCount[i] = (int)time;
						ret = true;
					}
					catch(Exception e)
					{
						CCommonLog.opeLog.LogToMemory(0, "TimerStart()_1 : " + e.Message + " : " + e.GetType());
						//20090817 Log出力
						CCommonLog.putLogStackTrace(CCommonLog.opeLog, e.StackTrace);
					}
				}
			}
			catch(Exception e)
			{
				CCommonLog.opeLog.LogToMemory(0, "TimerStart()_2 : " + e.Message + " : " + e.GetType());
				//20090817 Log出力
				CCommonLog.putLogStackTrace(CCommonLog.opeLog, e.StackTrace);
			}

			return ret;
		}

		/// <summary>
		/// タイマー終了
		/// </summary>
		/// <param name="Index">タイマー番号</param>
		/// <returns>ture:成功</returns>
		public bool TimerStop(eTimerNumber Index)
		{
			lock(m_lockObject) 
			{
				try
				{
					// Only the event is cleared; the count keeps running down, but the loop does
					// not enqueue anything for a null slot.
					m_eventTbl[(int)Index] = null;
				}
				catch(Exception e)
				{
					CCommonLog.opeLog.LogToMemory(0, "TimerStop() : " + e.Message + " : " + e.GetType());
					//20090817 Log出力
					CCommonLog.putLogStackTrace(CCommonLog.opeLog, e.StackTrace);
				}
			}

			return true;
		}

		/// <summary>
		/// タイマー値の判定
		/// </summary>
		/// <param name="Index">タイマー番号</param>
		/// <returns>ture:タイマー値が０</returns>
		public bool IsTimerEnqueue(eTimerNumber Index)
		{
			bool ret = true;
			lock(m_lockObject) 
			{
				try
				{
					// 指定時間が０なら起動いていない
					if(m_timerCount[(int)Index] != 0)
					{
						ret = false;
					}
				}
				catch(Exception e) 
				{
					CCommonLog.opeLog.LogToMemory(0, "IsTimerStart() : " + e.Message + " : " + e.GetType());
					//20090817 Log出力
					CCommonLog.putLogStackTrace(CCommonLog.opeLog, e.StackTrace);
				}
			}
			return ret;
		}
		#endregion

		#region ロジック(メインスレッド)

		/// <summary>
		/// タイマーカウントロジック
		/// </summary>
		public void AsyncCountTimer()
		{
			// スレッド名を変更
			if(Thread.CurrentThread.Name == null)
			{
				Thread.CurrentThread.Name="ManageOrderTimerThread";
			}

			try		{
				while(m_EndFlag != true) 
				{
					Thread.Sleep(500);

					// The lock is taken once per slot, so callers can start or stop timers between
					// slots of one sweep; the 500 subtracted matches the sleep and does not
					// include the time the sweep itself takes.
					for (int i = 0,max = 25; i < max; i++ ) 
					{
						lock(m_lockObject) 
						{
							try
							{
								// タイマー値を減算
								if(m_timerCount[i] > 0) 
								{
									m_timerCount[i] -= 500;

									// A slot fires once, because after this step its count is no
									// longer positive and later ticks leave it alone until
									// TimerStart sets a new value.
									if(m_timerCount[i] <= 0) 
									{
										if(m_eventTbl[i] != null) 
										{
											// タイムアウトしたらキューにエンキュー
											this.m_queBuffer.EnqueueEvent(m_eventTbl[i], true);
										}
									}
								}
							}
							catch(Exception e)
							{
								CCommonLog.opeLog.LogToMemory(0, "AsyncCountTimer()_1 : " + e.Message + " : " + e.GetType());
								//20090817 Log出力
								CCommonLog.putLogStackTrace(CCommonLog.opeLog, e.StackTrace);
							}
						}
					}
				}
			}
			catch(Exception e)
			{
				CCommonLog.opeLog.LogToMemory(0, "AsyncCountTimer()_2 : " + e.Message + " : " + e.GetType());
				//20090817 Log出力
				CCommonLog.putLogStackTrace(CCommonLog.opeLog, e.StackTrace);
			}
		}
		#endregion
	}
}
