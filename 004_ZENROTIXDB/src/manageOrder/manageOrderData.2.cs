/*
 * Reads and writes per-order records in a PostgreSQL store through the shared m_DB helper; most
 * tables hold one serialized XML document per row in an xmlData column. Every update method
 * follows one path: the structure is turned into bytes with XmlAccess.XMLStruct2Mem, decoded as
 * UTF-8, passed through m_DB.addYen, and written by an update keyed on order ID plus the table's
 * other key columns, stamping updatedate with 'now'. Order ID and order-number strings go through
 * escapeSqlText before being quoted. The reorder-settings reader instead loads three stored
 * structures for one order and derives a settings record from them, while the order-data methods
 * select first and then choose between update and insert.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Microsoft.VisualBasic;
using Npgsql;

namespace ZENROTIX.DB.manageOrder
{
    public partial class manageOrderData
    {
        /// <summary>
        /// Builds reorder settings for a DVD ISO order from its stored Order_Info, PrintCH_Settings
        /// and Piece_Info. It returns false after logging as soon as one load fails, leaving
        /// ReorderSettings untouched, and true once the record is filled. Because ReorderSettings
        /// is passed by ref, fields assigned only conditionally here (media repeat counts, service
        /// name, Priority) keep whatever the caller put there when their source data is missing.
        /// </summary>
        public bool GetDVDISOReorderSettings(string Order_ID, ref ZENROTIX.Controller.Common.T_REORDER_REGIST_SETTINGS ReorderSettings)
        {
            ZENROTIX.Controller.Common.XMLACC.Order_Info orderInfoData;
            // printCHData is created here because the select method fills it by ref rather than
            // handing back a new instance.
            ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings printCHData = new ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings();
            List<ZENROTIX.Controller.Common.XMLACC.Piece_Info> pieceInfoData;
            if (!selectOrder_InfoToStruct(Order_ID, out orderInfoData))
            {
                // Each load failure is logged as a warning in memory and reported to the caller
                // only through the false return.
                ZENROTIX.Controller.Common.CCommonLog.opeLog.LogToMemory(ZENROTIX.Controller.Common.CCommonLog.enumLogLevel.LogLevel_Warning,
                    "[AVINCI DVD] GetDVDISOReorderSettings() Order_Info Select Error");
                return false;
            }
            if (!selectPrintCH_SettingsToStruct(Order_ID,ref printCHData))
            {
                ZENROTIX.Controller.Common.CCommonLog.opeLog.LogToMemory(ZENROTIX.Controller.Common.CCommonLog.enumLogLevel.LogLevel_Warning,
                    "[AVINCI DVD] GetDVDISOReorderSettings() PrintCH_Settings Select Error");
                return false;
            }
            // This check fails only when the select reports failure and the out list is also
            // empty; a failed select that still yields at least one piece carries on.
            if ((!selectPiece_InfosToStruct(Order_ID, out pieceInfoData, false)) && (0 >= pieceInfoData.Count))
            {
                ZENROTIX.Controller.Common.CCommonLog.opeLog.LogToMemory(ZENROTIX.Controller.Common.CCommonLog.enumLogLevel.LogLevel_Warning,
                    "[AVINCI DVD] GetDVDISOReorderSettings() Piece_Info Select Error");
                return false;
            }
            // For this kind of reorder, print, index and label output are switched off with zero
            // repeats, and only media output is switched on.
            ReorderSettings.bIndex_Org = false;
            ReorderSettings.bPrint = false;
            ReorderSettings.bPrintRept = false;
            ReorderSettings.nPrintRept = 0;
            ReorderSettings.bIndex_Org = false;
            ReorderSettings.bIndex = false;
            ReorderSettings.nIndexRept = 0;
            ReorderSettings.bMedia_Org = false;
            ReorderSettings.bMedia = true;
            // The three media fields come from the first media-out entry and the first element of
            // each of its lists; each is guarded separately, so an empty list skips just that
            // field. Example: if m_VOutMediaRept holds [2] and m_VOutMediaReptDone is empty,
            // nMediaRept and nMediaRept_Org become 2 and nMediaReptDone keeps its prior value.
            if ((0 < orderInfoData.m_VMediaOut_Info.Count) && (0 < orderInfoData.m_VMediaOut_Info[0].m_VOutMediaRept.Count))
            {
                ReorderSettings.nMediaRept = (orderInfoData.m_VMediaOut_Info[0]).m_VOutMediaRept[0];
                ReorderSettings.nMediaRept_Org = ReorderSettings.nMediaRept;
            }
            if ((0 < orderInfoData.m_VMediaOut_Info.Count) && (0 < orderInfoData.m_VMediaOut_Info[0].m_VOutMediaReptDone.Count))
            {
                ReorderSettings.nMediaReptDone = (orderInfoData.m_VMediaOut_Info[0]).m_VOutMediaReptDone[0];
            }
            if ((0 < orderInfoData.m_VMediaOut_Info.Count) && (0 < orderInfoData.m_VMediaOut_Info[0].m_VOutMediaServiceName.Count))
            {
                ReorderSettings.strServiceName = (orderInfoData.m_VMediaOut_Info[0]).m_VOutMediaServiceName[0];
            }
            ReorderSettings.bMediaLaunch = false;
            ReorderSettings.bLabel_Org = false;
            ReorderSettings.bLabel = false;
            ReorderSettings.nLabelRept = 0;
            ReorderSettings.bPriceSheet_Org = false;
            // The price-sheet flag is set only when a first pricing-sheet setting exists and its
            // output switch equals exactly 1; any other value, or no entry at all, leaves it
            // false.
            if ((0 < printCHData.m_VPricingSheetPrintSetting.Count) && (1 == (printCHData.m_VPricingSheetPrintSetting[0]).m_FOutPricingSheetSw))
            {
                ReorderSettings.bPriceSheet_Org = true;
            }
            // The print channel number is copied straight from the stored print-channel settings.
            ReorderSettings.nPrintChNo = printCHData.m_FPrintChNo;
            ReorderSettings.JudgeMode = ZENROTIX.Controller.Common.eAcquireItemJudgeMode.eJUDGE_NORMAL;
            // Maps the stored priority type to the reorder priority: 0 gives AVI, 1 JPRO, 2
            // LANGUAGE, 3 DVD and 4 DVD2. Any other value matches no case, so Priority keeps its
            // incoming value.
            switch (printCHData.m_FPrint_Setting.m_FOcPriorityType)
            {
                case 0:
                    ReorderSettings.Priority = ZENROTIX.Controller.Common.eReorderPriority.eREORDERPRI_AVI;
                    break;
                case 1:
                    ReorderSettings.Priority = ZENROTIX.Controller.Common.eReorderPriority.eREORDERPRI_JPRO;
                    break;
                case 2:
                    ReorderSettings.Priority = ZENROTIX.Controller.Common.eReorderPriority.eREORDERPRI_LANGUAGE;
                    break;
                case 3:
                    ReorderSettings.Priority = ZENROTIX.Controller.Common.eReorderPriority.eREORDERPRI_DVD;
                    break;
                case 4:
                    ReorderSettings.Priority = ZENROTIX.Controller.Common.eReorderPriority.eREORDERPRI_DVD2;
                    break;
            }
            // No picking-out settings are derived on this path; the field is cleared to null.
            ReorderSettings.m_pickingOutSettings = null;
            return true;
        }

        /// <summary>
        /// SQL文字列リテラル用に単一引用符をエスケープ
        /// </summary>
        /// <param name="value">値</param>
        /// <returns>エスケープ済みの値</returns>
        private static string escapeSqlText(string value)
        {
            // Doubles every single quote so the value can sit inside a quoted SQL literal, for
            // example O'Neil becomes O''Neil. Null is returned as null, which string concatenation
            // then treats as an empty string.
            return value == null ? null : value.Replace("'", "''");
        }

        #region DB関係処理 テーブル削除

        /// <summary>
        /// テーブル削除
        /// </summary>
        /// <param name="tableName">テーブル名</param>
        public bool deleteTable(string Order_ID, string tableName)
        {
            string query = "delete from " + tableName + " where order_id='" + escapeSqlText(Order_ID) + "';";
            // The trace is written only when deleting from tbl_orderdata: the built text reads
            // "delete from tbl_orderdata where ...", and the trailing space in the search string
            // keeps names such as tbl_orderdata_x from matching.
            if (query.Contains("tbl_orderdata "))
            {
                ZENROTIX.Controller.Common.CCommonLog.dbLog.LogToMemory(ZENROTIX.Controller.Common.CCommonLog.enumLogLevel.LogLevel_TraceMessage,
                    "deleteTable() : クエリー : " + query);
            }
            // The result of ExecuteNonQuery is cast to int and compared with 0, the same code this
            // class treats as success for its select calls, so true means the call reported 0.
            int ret = (int)m_DB.ExecuteNonQuery(query);

            return ret == 0;
        }
        /// <summary>
        /// Deletes the order's row from tbl_orderdata through deleteTable and passes its result
        /// back.
        /// </summary>
        public bool DeleteOrderData(string Order_ID)
        {
            return deleteTable(Order_ID, "tbl_orderdata");
        }
        #endregion //DB関係処理 テーブル削除

        #region DB関係処理 印刷情報更新・登録
        /// <summary>
        /// 印刷情報をDB登録
        /// </summary>
        /// <param name="Order_ID">オーダーID</param>
        /// <param name="Order_No_Disp">オーダーNo.</param>
        /// <param name="Piece_ID">ピースID</param>
        /// <param name="Judge_No">部分伝票番号</param>
        /// <param name="ReplyNum">リプライオーダー回数</param>
        /// <param name="ReplyAllNum">リプライオーダー合計回数回数</param>
        /// <param name="printXmlStruct">印刷指示情報</param>
        public void UpdatePrint_Info(string Order_ID, string Order_No_Disp, uint Piece_ID, int Judge_No, uint ReplyNum, uint ReplyAllNum, ZENROTIX.Controller.Common.XMLACC.Print_Info printXmlStruct)
        {
            Byte[] contentBuffer;

            // XML 再生成。
            ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLStruct2Mem<ZENROTIX.Controller.Common.XMLACC.Print_Info>(printXmlStruct, out contentBuffer);

            // The row is matched on all six key columns plus ip_adress, so only the print entry
            // registered under the address getIpAddress returns is replaced. Numeric keys are
            // written as quoted text, which PostgreSQL converts to the column type.
            StringBuilder query = new StringBuilder();
            // The XML text goes through m_DB.addYen, not escapeSqlText, before it is placed
            // between quotes.
            query.Append("update tbl_print_info set xmlData = '" + m_DB.addYen(Encoding.UTF8.GetString(contentBuffer)) + "',");
            query.Append("updatedate = 'now' where ");
            query.Append("order_id = '" + escapeSqlText(Order_ID) + "' and ");
            query.Append("order_no_disp = '" + escapeSqlText(Order_No_Disp) + "' and ");
            query.Append("piece_id = '" + Piece_ID.ToString() + "' and ");
            query.Append("judge_no = '" + Judge_No.ToString() + "' and ");
            query.Append("replyNum = '" + ReplyNum.ToString() + "' and ");
            query.Append("replyAllNum = '" + ReplyAllNum.ToString() + "' and ");
            query.Append("ip_adress = inet'" + getIpAddress() + "'");

            // The affected-row count is not checked, so when no row matches nothing is written and
            // the caller is not told.
            m_DB.ExecuteNonQuery(query.ToString());

            // 11.20.バイト配列を解放。
            contentBuffer = null;
        }
        /// <summary>
        /// 印刷情報をDB登録 (機能拡張分)
        /// </summary>
        /// <param name="Order_ID">オーダーID</param>
        /// <param name="Job_ID">ジョブ番号</param>
        /// <param name="Print_No">ジョブ内部分伝票番号</param>
        /// <param name="printXmlStruct">印刷指示情報</param>
        public void UpdatePrint_Info_OutImage(string Order_ID, uint Job_ID, uint Print_No, ZENROTIX.Controller.Common.XMLACC.Print_Info printXmlStruct)
        {
            Byte[] contentBuffer;

            // XML 再生成。
            ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLStruct2Mem<ZENROTIX.Controller.Common.XMLACC.Print_Info>(printXmlStruct, out contentBuffer);

            // Unlike UpdatePrint_Info, this table is keyed by order, job and print number only,
            // with no address condition, so a matching row is updated whichever machine wrote it.
            StringBuilder query = new StringBuilder();
            query.Append("update tbl_print_outimage_info set xmlData = '" + m_DB.addYen(Encoding.UTF8.GetString(contentBuffer)) + "',");
            query.Append("updatedate = 'now' where ");
            query.Append("order_id = '" + escapeSqlText(Order_ID) + "' and ");
            query.Append("job_id = '" + Job_ID.ToString() + "' and ");
            query.Append("print_no = '" + Print_No.ToString() + "'");
            m_DB.ExecuteNonQuery(query.ToString());

            // 11.20.バイト配列を解放。
            contentBuffer = null;
        }
        /// <summary>
        /// 印刷情報をDB登録 (LabelIndex専用)
        /// </summary>
        /// <param name="Order_ID">オーダーID</param>
        /// <param name="Job_ID">ジョブ番号</param>
        /// <param name="Print_No">ジョブ内部分伝票番号</param>
        /// <param name="printXmlStruct">印刷指示情報</param>
        public void UpdatePrintOutImageLabelIndexInfo(string Order_ID, UInt32 Job_ID, UInt32 Print_No, ZENROTIX.Controller.Common.XMLACC.Print_Info printXmlStruct)
        {
            Byte[] contentBuffer;

            // XML 再生成。
            ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLStruct2Mem<ZENROTIX.Controller.Common.XMLACC.Print_Info>(printXmlStruct, out contentBuffer);

            StringBuilder query = new StringBuilder();
            // Same shape as UpdatePrint_Info_OutImage but aimed at the label-index table, keyed by
            // order, job and print number.
            query.Append("update tbl_print_outimage_labelindex_info set xmlData = '" + m_DB.addYen(Encoding.UTF8.GetString(contentBuffer)) + "',");
            query.Append("updatedate = 'now' where ");
            query.Append("order_id = '" + escapeSqlText(Order_ID) + "' and ");
            query.Append("job_id = '" + Job_ID.ToString() + "' and ");
            query.Append("print_no = '" + Print_No.ToString() + "'");
            m_DB.ExecuteNonQuery(query.ToString());

            // 11.20.バイト配列を解放。
            contentBuffer = null;
        }
        /// <summary>
        /// ピース情報をDB登録
        /// </summary>
        /// <param name="Order_ID">オーダーID</param>
        /// <param name="Order_No_Disp">オーダーNo.</param>
        /// <param name="Piece_ID">ピースID</param>
        /// <param name="pieceXmlStruct">プリント情報</param>
        public void UpdatePiece_Info(string Order_ID, string Order_No_Disp, uint Piece_ID, ZENROTIX.Controller.Common.XMLACC.Piece_Info pieceXmlStruct)
        {
            Byte[] contentBuffer;

            // XML 再生成。
            ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLStruct2Mem<ZENROTIX.Controller.Common.XMLACC.Piece_Info>(pieceXmlStruct, out contentBuffer);

            StringBuilder query = new StringBuilder();
            // Piece rows are keyed by order ID, display order number and piece ID, and limited to
            // rows carrying this machine's address.
            query.Append("update tbl_piece_info set xmlData = '" + m_DB.addYen(Encoding.UTF8.GetString(contentBuffer)) + "',");
            query.Append("updatedate = 'now' where ");
            query.Append("order_id = '" + escapeSqlText(Order_ID) + "' and ");
            query.Append("order_no_disp = '" + escapeSqlText(Order_No_Disp) + "' and ");
            query.Append("piece_id = '" + Piece_ID.ToString() + "' and ");
            query.Append("ip_adress = inet'" + getIpAddress() + "'");


            m_DB.ExecuteNonQuery(query.ToString());

            // 11.20.バイト配列を解放。
            contentBuffer = null;
        }
        /// <summary>
        /// ピース情報をDB登録 (機能拡張分2)
        /// </summary>
        /// <param name="Order_ID">オーダーID</param>
        /// <param name="Job_ID">ジョブ番号</param>
        /// <param name="Media_No">ジョブ内部分伝票番号</param>
        /// <param name="saveImageInfo">付属物情報</param>
        public void UpdateSaveImage_Info_OutImage(string Order_ID, uint Job_ID, int Media_No, ZENROTIX.Controller.Common.XMLACC.SaveImage_Info saveImageInfo)
        {
            Byte[] contentBuffer;

            // XML 再生成。
            ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLStruct2Mem<ZENROTIX.Controller.Common.XMLACC.SaveImage_Info>(saveImageInfo, out contentBuffer);

            StringBuilder query = new StringBuilder();
            // Saved-image rows are keyed by order, job and media number plus this machine's
            // address; Media_No is a signed int, so a negative value is written as is, for example
            // '-1'.
            query.Append("update tbl_saveimage_outimage_info set xmlData = '" + m_DB.addYen(Encoding.UTF8.GetString(contentBuffer)) + "',");
            query.Append("updatedate = 'now' where ");
            query.Append("order_id = '" + escapeSqlText(Order_ID) + "' and ");
            query.Append("job_id = '" + Job_ID.ToString() + "' and ");
            query.Append("media_no = '" + Media_No.ToString() + "' and ");
            query.Append("ip_adress = inet'" + getIpAddress() + "'");

            m_DB.ExecuteNonQuery(query.ToString());

            // 11.20.バイト配列を解放。
            contentBuffer = null;
        }
        /// <summary>
        /// オーダー情報をDB登録
        /// </summary>
        public void UpdateOrder_Info(string Order_ID, ZENROTIX.Controller.Common.XMLACC.Order_Info orderInfoData)
        {
            Byte[] contentBuffer;

            // XML 再生成。
            ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLStruct2Mem<ZENROTIX.Controller.Common.XMLACC.Order_Info>(orderInfoData, out contentBuffer);

            StringBuilder query = new StringBuilder();
            // Order information is one row per order, so order_id alone selects the row whose XML
            // is replaced.
            query.Append("update tbl_order_info set xmlData = '" + m_DB.addYen(Encoding.UTF8.GetString(contentBuffer)) + "',");
            query.Append("updatedate = 'now' where ");
            query.Append("order_id = '" + escapeSqlText(Order_ID) + "'");

            m_DB.ExecuteNonQuery(query.ToString());
            // 11.20.バイト配列を解放。
            contentBuffer = null;
        }
        /// <summary>
        /// プリント情報をDB登録
        /// </summary>
        public void UpdatePrintCH_Settings(string Order_ID, ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings printCHData)
        {
            Byte[] contentBuffer;

            // XML 再生成。
            ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLStruct2Mem<ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings>(printCHData, out contentBuffer);

            StringBuilder query = new StringBuilder();
            // Print-channel settings are likewise one row per order and matched by order_id alone.
            query.Append("update tbl_print_ch_settings set xmlData = '" + m_DB.addYen(Encoding.UTF8.GetString(contentBuffer)) + "',");
            query.Append("updatedate = 'now' where ");
            query.Append("order_id = '" + escapeSqlText(Order_ID) + "'");
            m_DB.ExecuteNonQuery(query.ToString());

            // 11.20.バイト配列を解放。
            contentBuffer = null;
        }
        /// <summary>
        /// フレーム情報配列更新
        /// </summary>
        /// <param name="Order_ID">オーダーID</param>
        /// <param name="Piece_ID">ピースID</param>
        /// <param name="Frame_No">フレームNo.</param>
        /// <param name="frameInfoData">フレーム情報</param>
        public void UpdateFrame_Info(string Order_ID, uint Piece_ID, uint Frame_No, ZENROTIX.Controller.Common.XMLACC.Frame_Info frameInfoData)
        {
            Byte[] contentBuffer;

            // XML 再生成。
            ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLStruct2Mem<ZENROTIX.Controller.Common.XMLACC.Frame_Info>(frameInfoData, out contentBuffer);

            StringBuilder query = new StringBuilder();
            // Frame rows are keyed by order, piece and frame number, with no display order number
            // and no address condition.
            query.Append("update tbl_frame_info set xmlData = '" + m_DB.addYen(Encoding.UTF8.GetString(contentBuffer)) + "',");
            query.Append("updatedate = 'now' where ");
            query.Append("order_id = '" + escapeSqlText(Order_ID) + "' and ");
            query.Append("piece_id = '" + Piece_ID.ToString() + "' and ");
            query.Append("frame_no = '" + Frame_No.ToString() + "';");

            m_DB.ExecuteNonQuery(query.ToString());

            // 11.20.バイト配列を解放。
            contentBuffer = null;
        }
        /// <summary>
        /// ICCSデータの更新
        /// </summary>
        /// <param name="Order_ID">オーダーID</param>
        /// <param name="Piece_ID">ピースID</param>
        /// <param name="Frame_No">フレームNo.</param>
        /// <param name="iccsData">ICCSデータ</param>
        public void UpdateICCS(string Order_ID, uint Piece_ID, uint Frame_No, ZENROTIX.Controller.Common.XMLACC.ICCS iccsData)
        {
            Byte[] contentBuffer;
            // XML 再生成。
            ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLStruct2Mem<ZENROTIX.Controller.Common.XMLACC.ICCS>(iccsData, out contentBuffer);

            StringBuilder query = new StringBuilder();
            // The ICCS document lives in tbl_ics under the same order, piece and frame key that
            // frame information uses.
            query.Append("update tbl_ics set xmlData = '" + m_DB.addYen(Encoding.UTF8.GetString(contentBuffer)) + "',");
            query.Append("updatedate = 'now' where ");
            query.Append("order_id = '" + escapeSqlText(Order_ID) + "' and ");
            query.Append("piece_id = '" + Piece_ID.ToString() + "' and ");
            query.Append("frame_no = '" + Frame_No.ToString() + "';");

            m_DB.ExecuteNonQuery(query.ToString());

            // 11.20.バイト配列を解放。
            contentBuffer = null;
        }

        /// <summary>
        /// CONFIGXMLデータの更新
        /// </summary>
        /// <param name="Order_ID">オーダーID</param>
        /// <param name="configData">CONFIG XMLクラス</param>
        public void UpdateCONFIGXML_Settings(string Order_ID, ZENROTIX.Controller.Common.XMLACC.CONFIGXML configData)
        {
            Byte[] contentBuffer;

            // XML 再生成。
            ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLStruct2Mem<ZENROTIX.Controller.Common.XMLACC.CONFIGXML>(configData, out contentBuffer);

            StringBuilder query = new StringBuilder();
            // The configuration XML is one row per order, matched by order_id alone.
            query.Append("update tbl_configxml set xmlData = '" + m_DB.addYen(Encoding.UTF8.GetString(contentBuffer)) + "',");
            query.Append("updatedate = 'now' where ");
            query.Append("order_id = '" + escapeSqlText(Order_ID) + "'");

            m_DB.ExecuteNonQuery(query.ToString());

            // 11.20.バイト配列を解放。
            contentBuffer = null;
        }
        /// <summary>
        /// オーダーデータの登録 日付指定
        /// </summary>
        /// <param name="Order_ID">オーダーID</param>
        /// <param name="bytes">オーダーデータ</param>
        /// <param name="createDate">作成日</param>
        public bool UpdateOrderDataWithCreateDate(string Order_ID, Byte[] bytes, DateTime createDate)
        {
            // Select-then-write: first checks whether tbl_orderdata already holds a row for this
            // order.
            DataTable dt = new DataTable();
            string query = "select xmlData from tbl_orderdata where order_id='" + escapeSqlText(Order_ID) + "';";

            try
            {
                // Writing happens only when the select returns 0; any other code skips both
                // branches, and the method returns false without logging.
                if ((int)m_DB.Select(query, ref dt) == 0)
                {
                    if (dt.Rows.Count > 0)
                    {
                        // An existing row has only xmlData replaced; every other column, including
                        // the timestamps, stays as it was.
                        query = "update tbl_orderdata set xmlData='"
                            + m_DB.addYen(Encoding.UTF8.GetString(bytes))
                            + "' where order_id='" + escapeSqlText(Order_ID) + "';";
                        m_DB.ExecuteNonQuery(query);
                    }
                    else
                    {
                        // A new row is inserted by position, so the values must follow the table's
                        // column order: order ID, placeholder '-' text and 0 values, this
                        // machine's address, the XML text, then 'now' for both timestamps.
                        StringBuilder query2 = new StringBuilder();
                        query2.Append("insert into tbl_orderdata values(");
                        query2.Append("'" + escapeSqlText(Order_ID) + "',");
                        query2.Append("'-'" + ",");
                        query2.Append("0,");
                        query2.Append("'-'" + ",");
                        query2.Append("'-'" + ",");
                        query2.Append("0,");
                        query2.Append("0,");
                        query2.Append("inet'" + getIpAddress() + "',");
                        query2.Append("'" + m_DB.addYen(Encoding.UTF8.GetString(bytes)) + "',");
                        query2.Append("'now','now')");

                        m_DB.ExecuteNonQuery(query2.ToString());
                    }
                    dt.Dispose();
                    // True is returned once the select succeeded, without checking the result of
                    // the update or insert.
                    return true;
                }
                // The DataTable is disposed on each way out: after a write, after a nonzero select
                // code, and in the exception handler.
                dt.Dispose();
            }
            catch (Exception e)
            {
                // Any exception is logged at severe level with its stack trace, the log is written
                // out through FileOut, and the method then returns false.
                ZENROTIX.Controller.Common.CCommonLog.dbLog.LogToMemory(ZENROTIX.Controller.Common.CCommonLog.enumLogLevel.LogLevel_Severe, 
                    "UpdateOrderData() : " + e.Message + " : " + e.GetType().ToString());
                ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(ZENROTIX.Controller.Common.CCommonLog.dbLog, e.StackTrace);
                ZENROTIX.Controller.Common.CCommonLog.dbLog.FileOut();
                dt.Dispose();
            }
            return false;
        }
        /// <summary>
        /// オーダーデータの登録 イメージサンプルサイズ
        /// </summary>
        /// <param name="Order_ID">オーダーID</param>
        /// <param name="imageSize">イメージサイズ</param>
        public void UpdateOrderDataImageSize(string Order_ID,long imageSize)
        {
            // Only an existing row gets imageSize set; when no row exists or the select returns
            // nonzero, nothing is written. Example: imageSize 1048576 yields imageSize=1048576,
            // unquoted, in the statement.
            DataTable dt = new DataTable();
            string query = "select xmlData from tbl_orderdata where order_id='" + escapeSqlText(Order_ID) + "';";

            if ((int)m_DB.Select(query, ref dt) == 0)
            {
                if (dt.Rows.Count > 0)
                {
                    query = "update tbl_orderdata set imageSize=" + imageSize.ToString() + " where order_id='" + escapeSqlText(Order_ID) + "';";
                    m_DB.ExecuteNonQuery(query);
                }                
            }
            dt.Dispose();
        }
        #endregion //DB関係処理 印刷情報更新
    }
}
