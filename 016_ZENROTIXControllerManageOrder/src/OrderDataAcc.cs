/*
 * Keeps one process-wide in-memory cache of order data, keyed by order ID and backed by a database
 * accessor. Loads fall back to the database and cache the data deserialized from XML, while saves
 * serialize the cached entry back to XML and write it with its stored creation date. Removal never
 * shrinks the list: a matched slot is blanked, with Order_ID emptied and the old ID moved to
 * deleteOrder_ID, so DeleteOrderData can still find it later. All methods except IsOrderUpped hold
 * a lock on orderDataTbl while they work. They catch and log exceptions, then return their default
 * result.
 */
using System;
using System.Collections.Generic;
using CCommon = ZENROTIX.Controller.Common.CCommonLog;
using ZENROTIX.Controller.Common.XMLACC;

namespace ZENROTIX.Controller.ManageOrder
{
	public class OrderDataAcc
	{
		/// <summary>
		/// Shared cache, and also the lock object for every method, so cache changes and database
		/// calls never interleave between threads.
		/// </summary>
		static private OrderDataTbl orderDataTbl = new OrderDataTbl();
		/// <summary>
		/// Database accessor, called in this class only while the lock on orderDataTbl is held.
		/// </summary>
		static private DB.manageOrder.manageOrderData mod = new DB.manageOrder.manageOrderData();

		/// <summary>
		/// Changes memory only, and SaveOrderData must be called to persist the change. If no entry
		/// has this ID, a new one is appended.
		/// </summary>
		static public void UpdateOrderData(string Order_ID, ZENROTIX.Controller.ManageOrder.tOrderData orderData)
		{
			lock (orderDataTbl)
			{
				try
				{
					bool flg = false;

					// The loop does not stop at the first match, so if duplicate entries share an
					// ID, all of them get the new data.
					for (int i = 0; i < orderDataTbl.item.Count; i++)
					{
						if (orderDataTbl.item[i].Order_ID == Order_ID)
						{
							orderDataTbl.item[i].orderData = orderData;
							flg = true;

							CCommon.ctrCommonLog.LogToMemory((int)eDiagPriority.LOW, "OrderDataAcc.UpdateOrderData()_1 : オーダーデータを登録する : " + orderDataTbl.item[i].orderData.orderData.Order_No_Disp);
						}
					}

					if (!flg)
					{
						OrderDataItem newItem = new OrderDataItem();
						newItem.Order_ID = Order_ID;
						newItem.orderData = orderData;

						orderDataTbl.item.Add(newItem);

						CCommon.ctrCommonLog.LogToMemory((int)eDiagPriority.LOW, "OrderDataAcc.UpdateOrderData()_1 : オーダーデータを登録する : " + orderData.orderData.Order_No_Disp);
					}
				}
				catch (Exception ex)
				{
					CCommon.ctrCommonLog.LogToMemory(0, "OrderDataAcc.UpdateOrderData(" + Order_ID + ") : " + ex.Message + " : " + ex.GetType());
					CCommon.putLogStackTrace(CCommon.ctrCommonLog, ex.StackTrace);
				}
			}


			return;
		}

		/// <summary>
		/// Returns the cached entry when one matches. Otherwise it reads the order from the
		/// database, caches it and returns it. When the read fails, the out value stays a fresh
		/// tOrderData and the result is false.
		/// </summary>
		static public bool LoadOrderData(string Order_ID, out tOrderData orderData)
		{
			bool ret = false;
			orderData = new tOrderData();

			lock (orderDataTbl)
			{
				try
				{
					bool flg = false;

					for (int i = 0; i < orderDataTbl.item.Count; i++)
					{
						if (orderDataTbl.item[i].Order_ID == Order_ID)
						{
							orderData = orderDataTbl.item[i].orderData;
							flg = true;

							ret = true;
						}
					}

					if (!flg)
					{
						string strOrderData;
						DateTime OrderCreationDateTime;

						// The creation date is kept on the new entry so that SaveOrderData can
						// write it back unchanged.
						if (mod.SelectOrderDataWithCreateDate(Order_ID, out strOrderData, out OrderCreationDateTime))
						{
							byte[] buffer = XmlAccess.XMLString2Mem(strOrderData);
							tOrderData tmpOrderData;
							XmlAccess.XMLMem2Struct<tOrderData>(buffer, out tmpOrderData);

							OrderDataItem newItem = new OrderDataItem();
							newItem.Order_ID = Order_ID;
							newItem.orderData = tmpOrderData;
							newItem.CreateDateTime = OrderCreationDateTime;

							orderDataTbl.item.Add(newItem);

							CCommon.ctrCommonLog.LogToMemory((int)eDiagPriority.LOW, "OrderDataAcc.LoadOrderData()_2 : オーダーデータを読み込む : " + newItem.orderData.orderData.Order_No_Disp);

							// This is the entry added just above, so callers share the cached
							// object rather than a separate copy.
							orderData = orderDataTbl.item[orderDataTbl.item.Count - 1].orderData;
							ret = true;
						}
						else
						{
							CCommon.ctrCommonLog.LogToMemory((int)eDiagPriority.LOW, "OrderDataAcc.LoadOrderData()_2 : 読み込みに失敗しました : " + Order_ID);
						}
					}
					else
					{
						// A blanked slot has a null orderData and an empty Order_ID. So calling
						// this method with string.Empty matches such a slot and ends here with
						// false.
						if (orderData == null)
						{
							CCommon.ctrCommonLog.LogToMemory((int)eDiagPriority.LOW, "OrderDataAcc.LoadOrderData()_3 : 読み込みに失敗しました : " + Order_ID);
							ret = false;
						}
					}
				}
				catch (Exception ex)
				{
					CCommon.ctrCommonLog.LogToMemory(0, "OrderDataAcc.LoadOrderData(" + Order_ID + ") : " + ex.Message + " : " + ex.GetType());
					CCommon.putLogStackTrace(CCommon.ctrCommonLog, ex.StackTrace);
				}
			}


			return ret;
		}



		/// <summary>
		/// Returns false when nothing is cached under this ID, because the database is written only
		/// from the cache. With duplicate entries, the result of the last write wins.
		/// </summary>
		static public bool SaveOrderData(string Order_ID)
		{
			bool ret = false;

			lock (orderDataTbl)
			{
				try
				{
					for (int i = 0; i < orderDataTbl.item.Count; i++)
					{
						if (orderDataTbl.item[i].Order_ID == Order_ID)
						{
							byte[] buffer;
							XmlAccess.XMLStruct2Mem<tOrderData>(orderDataTbl.item[i].orderData, out buffer);

							ret = mod.UpdateOrderDataWithCreateDate(Order_ID, buffer, orderDataTbl.item[i].CreateDateTime);
						}
					}
				}
				catch (Exception ex)
				{
					CCommon.ctrCommonLog.LogToMemory(0, "OrderDataAcc.SaveOrderData(" + Order_ID + ") : " + ex.Message + " : " + ex.GetType());
					CCommon.putLogStackTrace(CCommon.ctrCommonLog, ex.StackTrace);
				}
			}


			return ret;
		}



		/// <summary>
		/// Works in three stages. A live entry is blanked and its database row deleted. If there is
		/// none, a slot cleared earlier, found through deleteOrder_ID, triggers the row delete. If
		/// neither exists, the row delete is attempted anyway.
		/// </summary>
		static public void DeleteOrderData(string Order_ID)
		{
			lock (orderDataTbl)
			{
				bool flg = false;

				try
				{
					for (int i = 0; i < orderDataTbl.item.Count; i++)
					{
						if (orderDataTbl.item[i].Order_ID == Order_ID)
						{
							// Read before orderData is set to null, so the closing log line can
							// still show the order number.
							string orderNo = orderDataTbl.item[i].orderData.orderData.Order_No_Disp;

							CCommon.ctrCommonLog.LogToMemory((int)eDiagPriority.LOW, "DeleteOrderData Start : " + orderNo);

							orderDataTbl.item[i].orderData = null;
							orderDataTbl.item[i].deleteOrder_ID = orderDataTbl.item[i].Order_ID;
							orderDataTbl.item[i].Order_ID = string.Empty;
							orderDataTbl.item[i].ImageSize = 0;
							orderDataTbl.item[i].CreateDateTime = DateTime.MaxValue;
							orderDataTbl.item[i].UpdateDateTime = DateTime.MaxValue;

							// Uses the parameter, not the slot's Order_ID, because that field was
							// emptied on the line above.
							mod.DeleteOrderData(Order_ID);

							CCommon.ctrCommonLog.LogToMemory((int)eDiagPriority.LOW, "DeleteOrderData End : " + orderNo);

							flg = true;
						}
					}

					if (!flg)
					{
						for (int i = 0; i < orderDataTbl.item.Count; i++)
						{
							if (orderDataTbl.item[i].deleteOrder_ID == Order_ID)
							{
								//DBファイルからオーダーIDを削除
								CCommon.ctrCommonLog.LogToMemory((int)eDiagPriority.LOW, "DeleteOrderData from DB_1:" + Order_ID);
								mod.DeleteOrderData(Order_ID);

								// Resetting the marker stops a later call from matching this slot
								// again in the second stage.
								orderDataTbl.item[i].deleteOrder_ID = string.Empty;

								flg = true;
							}
						}
					}

					if (!flg)
					{
						//DBファイルからオーダーIDを削除
						CCommon.ctrCommonLog.LogToMemory((int)eDiagPriority.LOW, "DeleteOrderData from DB_2:" + Order_ID);
						mod.DeleteOrderData(Order_ID);
					}
				}
				catch (Exception ex)
				{
					CCommon.ctrCommonLog.LogToMemory(0, "OrderDataAcc.DeleteOrderData(" + Order_ID + ") : " + ex.Message + " : " + ex.GetType());
					CCommon.putLogStackTrace(CCommon.ctrCommonLog, ex.StackTrace);
				}
			}


			return;
		}

		/// <summary>
		/// Drops the order from memory only, and the database row stays. Keeping the old ID in
		/// deleteOrder_ID lets a later DeleteOrderData find the slot.
		/// </summary>
		static public void ClearOrderData(string Order_ID)
		{
			string strOrderID = Order_ID;

			lock (orderDataTbl)
			{
				try
				{
					for (int i = 0; i < orderDataTbl.item.Count; i++)
					{
						if (orderDataTbl.item[i].Order_ID == strOrderID)
						{
							// Logs before blanking, because orderData.orderData cannot be read
							// once it is set to null.
							CCommon.ctrCommonLog.LogToMemory((int)eDiagPriority.LOW, "DeleteOrderData from Memory : " + orderDataTbl.item[i].orderData.orderData.Order_No_Disp);


							orderDataTbl.item[i].orderData = null;
							orderDataTbl.item[i].deleteOrder_ID = orderDataTbl.item[i].Order_ID;
							orderDataTbl.item[i].Order_ID = string.Empty;
							orderDataTbl.item[i].ImageSize = 0;
							orderDataTbl.item[i].CreateDateTime = DateTime.MaxValue;
							orderDataTbl.item[i].UpdateDateTime = DateTime.MaxValue;
						}
					}
				}
				catch (Exception ex)
				{
					CCommon.ctrCommonLog.LogToMemory(0, "OrderDataAcc.ClearOrderData(" + Order_ID + ") : " + ex.Message + " : " + ex.GetType());
					CCommon.putLogStackTrace(CCommon.ctrCommonLog, ex.StackTrace);
				}
			}


			return;
		}


		/// <summary>
		/// Applies the same blanking as ClearOrderData for each listed ID, in a single pass under
		/// one lock.
		/// </summary>
		static public void ClearOrderDatas(List<string> Order_IDs)
		{
			lock (orderDataTbl)
			{
				try
				{
					for (int i = 0; i < orderDataTbl.item.Count; i++)
					{
						for (int j = 0; j < Order_IDs.Count; j++)
						{
							if (orderDataTbl.item[i].Order_ID == Order_IDs[j])
							{
								CCommon.ctrCommonLog.LogToMemory((int)eDiagPriority.LOW, "DeleteOrderData from Memory (Multi) : " + orderDataTbl.item[i].orderData.orderData.Order_No_Disp);

								orderDataTbl.item[i].orderData = null;
								orderDataTbl.item[i].deleteOrder_ID = orderDataTbl.item[i].Order_ID;
								orderDataTbl.item[i].Order_ID = string.Empty;
								orderDataTbl.item[i].ImageSize = 0;
								orderDataTbl.item[i].CreateDateTime = DateTime.MaxValue;
								orderDataTbl.item[i].UpdateDateTime = DateTime.MaxValue;
							}
						}


					}
				}
				catch (Exception ex)
				{
					CCommon.ctrCommonLog.LogToMemory(0, "OrderDataAcc.ClearOrderDatas(" + Order_IDs.Count.ToString() + ") : " + ex.Message + " : " + ex.GetType());
					CCommon.putLogStackTrace(CCommon.ctrCommonLog, ex.StackTrace);
				}
			}

			return;
		}


		/// <summary>
		/// Blanked slots are skipped by the empty-ID check. IDs come out in insertion order, and
		/// duplicate entries appear once each.
		/// </summary>
		static public void SelectOrderDataAll(out List<string> Order_IDs)
		{
			Order_IDs = new List<string>();

			lock (orderDataTbl)
			{
				try
				{
					for (int i = 0; i < orderDataTbl.item.Count; i++)
					{
						if (orderDataTbl.item[i].Order_ID != string.Empty)
						{
							Order_IDs.Add(orderDataTbl.item[i].Order_ID);
						}
					}
				}
				catch (Exception ex)
				{
					CCommon.ctrCommonLog.LogToMemory(0, "OrderDataAcc.SelectOrderDataAll() : " + ex.Message + " : " + ex.GetType());
					CCommon.putLogStackTrace(CCommon.ctrCommonLog, ex.StackTrace);
				}
			}


			return;
		}



		/// <summary>
		/// Answered by the database, not the cache, so orders only cleared from memory can still be
		/// returned. The result is an empty string if the query throws.
		/// </summary>
		static public string SelectOrderDataOldest()
		{
			string strOrderID = string.Empty;

			lock (orderDataTbl)
			{
				try
				{
					strOrderID = mod.selectOrderdataOld();
				}
				catch (Exception ex)
				{
					CCommon.ctrCommonLog.LogToMemory(0, "OrderDataAcc.SelectOrderDataOldest() : " + ex.Message + " : " + ex.GetType());
					CCommon.putLogStackTrace(CCommon.ctrCommonLog, ex.StackTrace);
				}
			}


			return strOrderID;
		}


		/// <summary>
		/// Changes nothing, not even the database, when the order is not cached.
		/// </summary>
		static public void UpdateOrderDataImageSize(string Order_ID, long imageSize)
		{
			lock (orderDataTbl)
			{
				try
				{
					for (int i = 0; i < orderDataTbl.item.Count; i++)
					{
						if (orderDataTbl.item[i].Order_ID == Order_ID)
						{
							orderDataTbl.item[i].ImageSize = imageSize;

							// Memory and database are updated together, so both hold the same size
							// for this order.
							mod.UpdateOrderDataImageSize(Order_ID, imageSize);
						}
					}
				}
				catch (Exception ex)
				{
					CCommon.ctrCommonLog.LogToMemory(0, "OrderDataAcc.UpdateOrderDataImageSize(" + Order_ID + ") : " + ex.Message + " : " + ex.GetType());
					CCommon.putLogStackTrace(CCommon.ctrCommonLog, ex.StackTrace);
				}
			}


			return;
		}


		/// <summary>
		/// Read from the database rather than from the cached ImageSize.
		/// </summary>
		static public long SelectOrderDataImageSize(string Order_ID)
		{
			long ret = 0;

			lock (orderDataTbl)
			{
				try
				{
					ret = mod.SelectOrderdataImage(Order_ID);

					// A negative value is logged and reported as 0. For example, -1 from the query
					// becomes 0, the same result an exception gives.
					if (ret < 0)
					{
						CCommon.ctrCommonLog.LogToMemory(0, "OrderDataAcc.SelectOrderDataImage() : OrderDataImageSize < 0 ");
						ret = 0;
					}
				}
				catch (Exception ex)
				{
					CCommon.ctrCommonLog.LogToMemory(0, "OrderDataAcc.SelectOrderDataImage() : " + ex.Message + " : " + ex.GetType());
					CCommon.putLogStackTrace(CCommon.ctrCommonLog, ex.StackTrace);
				}
			}


			return ret;
		}


		/// <summary>
		/// Sums over the database, so orders already cleared from memory still count.
		/// </summary>
		static public long SelectOrderDataImageSum()
		{
			long ret = 0;

			lock (orderDataTbl)
			{

				try
				{
					ret = mod.SelectOrderdataImageSum();

					if (ret < 0)
					{
						CCommon.ctrCommonLog.LogToMemory(0, "OrderDataAcc.SelectOrderDataImageSum() : OrderDataImageSize < 0 ");
						ret = 0;
					}
				}
				catch (Exception ex)
				{
					CCommon.ctrCommonLog.LogToMemory(0, string.Format("OrderDataAcc.SelectOrderDataImageSum() Exception : {0} : {1}", ex.Message, ex.GetType()));
					CCommon.putLogStackTrace(CCommon.ctrCommonLog, ex.StackTrace);
				}
			}

			return ret;
		}

		/// <summary>
		/// Returns true when the order cannot be loaded, so unknown orders count as completed.
		/// Loading may also pull the order from the database into the cache.
		/// </summary>
		static public bool IsOrderUpped(string strOrderID)
		{
			tOrderData orderData;
			
			if(!LoadOrderData(strOrderID, out orderData))
			{
				return true;
			}

			// A loaded order counts as completed only when its end mark equals COMPLETION.
			return orderData.acquireTblEndMark == eEndMark.COMPLETION;
		}
	}
}
