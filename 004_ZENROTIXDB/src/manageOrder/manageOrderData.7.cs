/*
 * Reads order-related records from database tables keyed by order ID. Most methods turn the
 * xmldata column into typed structures through XmlAccess; a few return raw text or scalar columns
 * instead. Every query is built by string concatenation: the order ID goes through EscapeSqlText
 * and is quoted, while numeric keys are appended with ToString and left unquoted. Each method
 * fills a fresh DataTable with m_DB.Select and treats a return of 0 as a successful query.
 * Single-record readers keep only the first row, while list readers convert every row in result
 * order. Methods differ in how their return value and out data tell a failed query apart from a
 * query that found nothing, so each caller must follow that method's own rule.
 */
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace ZENROTIX.DB.manageOrder
{
    public partial class manageOrderData
    {
        /// <summary>
        /// Doubles each single quote so the value can sit between single quotes in the SQL text
        /// without ending the literal early; for example ab'c becomes ab''c. A null value yields
        /// null, and string concatenation renders null as nothing, so a null order ID produces the
        /// condition order_ID=''.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Loads every piece record of the order into a list, sorted by piece_id when IsSort is
        /// true and in database order otherwise. Returns false only when the query itself fails,
        /// and the list is then empty. A query with no matching rows returns true with an empty
        /// list.
        /// </summary>
        public bool selectPiece_InfosToStruct(string Order_ID, out List<Piece_Info> pieceInfoDatas, bool IsSort)
        {
            DataTable dt = new DataTable();
            // The out list has to be assigned on every path, and starting it empty means a result
            // with no rows still hands back a usable list.
            pieceInfoDatas = new List<Piece_Info>();
            string sql;
            if (IsSort)
                sql = "select xmldata from tbl_piece_info where order_ID='" + EscapeSqlText(Order_ID) + "' order by piece_id";
            else
                sql = "select xmldata from tbl_piece_info where order_ID='" + EscapeSqlText(Order_ID) + "'";
            if (this.m_DB.Select(sql, ref dt) == 0)
            {
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        Piece_Info strObj;
                        // The first column of each row holds the XML text. It passes through
                        // XMLString2Mem and then XMLMem2Struct to fill a new Piece_Info, which is
                        // appended so the list keeps the row order of the query.
                        XmlAccess.XMLMem2Struct(XmlAccess.XMLString2Mem(row[0].ToString()), out strObj);
                        pieceInfoDatas.Add(strObj);
                    }
                }
            }
            else
            {
                // On failure the list is replaced by a new empty one, so callers get an empty list
                // rather than null alongside false.
                pieceInfoDatas = new List<Piece_Info>();
                dt.Dispose();
                return false;
            }
            dt.Dispose();
            return true;
        }

        /// <summary>
        /// Returns every frame record of the order in database order, with the same contract as the
        /// piece reader: false and an empty list only on a failed query, and true with a possibly
        /// empty list otherwise.
        /// </summary>
        public bool selectFrame_InfosToStruct(string Order_ID, out List<Frame_Info> frameInfoDatas)
        {
            DataTable dt = new DataTable();
            frameInfoDatas = new List<Frame_Info>();
            string sql = "select xmldata from tbl_frame_info where order_ID='" + EscapeSqlText(Order_ID) + "'";
            if (this.m_DB.Select(sql, ref dt) == 0)
            {
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        Frame_Info strObj;
                        XmlAccess.XMLMem2Struct(XmlAccess.XMLString2Mem(row[0].ToString()), out strObj);
                        frameInfoDatas.Add(strObj);
                    }
                }
            }
            else
            {
                frameInfoDatas = new List<Frame_Info>();
                dt.Dispose();
                return false;
            }
            dt.Dispose();
            return true;
        }

        /// <summary>
        /// Narrows the frame query to one piece and sorts it by frame_no. The uint piece ID is
        /// appended unquoted; for example, pieceID 3 ends the text with piece_ID=3 order by
        /// frame_no. Returns false with an empty list only when the query fails.
        /// </summary>
        public bool selectFrame_InfosToStruct(string Order_ID, uint pieceID, out List<Frame_Info> frameInfoDatas)
        {
            DataTable dt = new DataTable();
            frameInfoDatas = new List<Frame_Info>();
            string sql = "select xmldata from tbl_frame_info where order_ID='" + EscapeSqlText(Order_ID) + "' and piece_ID=" + pieceID.ToString() + " order by frame_no";
            if (this.m_DB.Select(sql, ref dt) == 0)
            {
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        Frame_Info strObj;
                        XmlAccess.XMLMem2Struct(XmlAccess.XMLString2Mem(row[0].ToString()), out strObj);
                        frameInfoDatas.Add(strObj);
                    }
                }
            }
            else
            {
                frameInfoDatas = new List<Frame_Info>();
                dt.Dispose();
                return false;
            }
            dt.Dispose();
            return true;
        }

        /// <summary>
        /// Reads the print settings of the order and uses only the first row if several match. On a
        /// failed query it returns false and leaves printCHData as the caller passed it. With no
        /// row, or with an empty xmldata value, it returns true and replaces printCHData with a new
        /// default PrintCH_Settings.
        /// </summary>
        public bool selectPrintCH_SettingsToStruct(string Order_ID, ref PrintCH_Settings printCHData)
        {
            DataTable dt = new DataTable();
            string sql = "select xmldata from tbl_print_ch_settings where order_ID='" + EscapeSqlText(Order_ID) + "'";
            StringBuilder stringBuilder = new StringBuilder();
            if (this.m_DB.Select(sql, ref dt) == 0)
            {
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        stringBuilder.Append(row[0].ToString());
                        // The break keeps only the first row's XML, so any further rows for the
                        // same order are ignored.
                        break;
                    }
                }
            }
            else
            {
                dt.Dispose();
                return false;
            }
            byte[] bytes;
            if (stringBuilder.Length > 0)
            {
                // The XML text is encoded as UTF-8 bytes, because XMLMem2Struct takes bytes rather
                // than a string.
                bytes = Encoding.UTF8.GetBytes(stringBuilder.ToString());
                XmlAccess.XMLMem2Struct(bytes, out printCHData);
            }
            else
                printCHData = new PrintCH_Settings();
            dt.Dispose();
            return true;
        }

        /// <summary>
        /// Performs the same read as the two-argument overload. When isEZSM is true, it also fills
        /// the custom machine type name of every paper type from the printer list whenever the
        /// first paper type has none.
        /// </summary>
        public bool selectPrintCH_SettingsToStruct(string Order_ID, ref PrintCH_Settings printCHData, bool isEZSM)
        {
            DataTable dt = new DataTable();
            string sql = "select xmldata from tbl_print_ch_settings where order_ID='" + EscapeSqlText(Order_ID) + "'";
            StringBuilder stringBuilder = new StringBuilder();
            if (this.m_DB.Select(sql, ref dt) == 0)
            {
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        stringBuilder.Append(row[0].ToString());
                        break;
                    }
                }
            }
            else
            {
                dt.Dispose();
                return false;
            }
            byte[] bytes;
            if (stringBuilder.Length > 0)
            {
                bytes = Encoding.UTF8.GetBytes(stringBuilder.ToString());
                XmlAccess.XMLMem2Struct(bytes, out printCHData);
            }
            else
                printCHData = new PrintCH_Settings();
            // The printer lookup runs only when isEZSM is set and the first paper type's custom
            // machine type name list is empty. Settings that already carry a name are returned
            // exactly as read.
            if (printCHData.m_FPaper_Setting.m_VPaper_Type[0].m_VCustom_MachineTypeName.Count == 0 && isEZSM)
            {
                string str1 = string.Empty;
                string str2 = string.Empty;
                // str1 becomes the first group name of the settings. It stays empty when either
                // the paper type list or the group name list is empty, and an empty str1 can then
                // only match a printer whose first group name is also empty.
                if (printCHData.m_FPaper_Setting.m_VPaper_Type.Count > 0 && printCHData.m_FPaper_Setting.m_VGroup_Name.Count > 0)
                    str1 = printCHData.m_FPaper_Setting.m_VGroup_Name[0];
                ALLPRNXML strObj;
                // The printer list is read from the path that CRegAcc.getAllPrinterInfoPath
                // returns into strObj, and the loop below scans it in order.
                UpdateAllPrinterInfo.ReadAllPrinterInfo(CRegAcc.getAllPrinterInfoPath(), out strObj);
                int index = 0;
                while (index < strObj.m_VPrinters_Info.Count)
                {
                    // A printer matches when its m_FIF_Kind is below 3, its first group name
                    // equals str1 and its first m_VIsMasterPrinter entry is 1. The first match
                    // supplies str2, and if nothing matches, str2 stays empty.
                    if (strObj.m_VPrinters_Info[index].m_FIF_Kind < 3 && str1 == strObj.m_VPrinters_Info[index].m_VGroupName[0] && strObj.m_VPrinters_Info[index].m_VIsMasterPrinter[0] == 1)
                    {
                        str2 = strObj.m_VPrinters_Info[index].m_VCustom_MachineTypeName[0];
                        break;
                    }
                    ++index;
                }
                int index1 = 0;
                // Each paper type gets a fresh one-element list holding str2, which replaces any
                // list it had before. For example, three paper types and str2 "X" leave each paper
                // type with exactly one entry, "X", even when no printer matched and the entry is
                // empty.
                while (index1 < printCHData.m_FPaper_Setting.m_VPaper_Type.Count)
                {
                    printCHData.m_FPaper_Setting.m_VPaper_Type[index1].m_VCustom_MachineTypeName = new List<string>();
                    printCHData.m_FPaper_Setting.m_VPaper_Type[index1].m_VCustom_MachineTypeName.Add(str2);
                    ++index1;
                }
            }
            dt.Dispose();
            return true;
        }

        /// <summary>
        /// Reads the order info from the first matching row. A failed query gives a default
        /// Order_Info and false. A missing or empty row is logged and gives a default Order_Info
        /// with true, so only a query failure is reported through the result.
        /// </summary>
        public bool selectOrder_InfoToStruct(string Order_ID, out Order_Info orderInfoData)
        {
            DataTable dt = new DataTable();
            string sql = "select xmldata from tbl_order_info where order_ID='" + EscapeSqlText(Order_ID) + "'";
            StringBuilder stringBuilder = new StringBuilder();
            if (this.m_DB.Select(sql, ref dt) == 0)
            {
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        stringBuilder.Append(row[0].ToString());
                        break;
                    }
                }
            }
            else
            {
                orderInfoData = new Order_Info();
                dt.Dispose();
                return false;
            }
            byte[] bytes;
            if (stringBuilder.Length > 0)
            {
                bytes = Encoding.UTF8.GetBytes(stringBuilder.ToString());
                XmlAccess.XMLMem2Struct(bytes, out orderInfoData);
            }
            else
            {
                // The log line carries the raw Order_ID, not the escaped form used in the query,
                // so it shows the value exactly as the caller passed it.
                CCommonLog.dbLog.LogToMemory(3, "manageDB.selectOrder_InfoToStruct() : order info was not found where order_ID = '" + Order_ID + "'");
                orderInfoData = new Order_Info();
            }
            dt.Dispose();
            return true;
        }

        /// <summary>
        /// Reads the customer info from the first matching row. A failed query returns false and
        /// leaves customerData unchanged. No row or empty XML returns true with a new default
        /// Customer_Info.
        /// </summary>
        public bool selectCustomer_InfoToStruct(string Order_ID, ref Customer_Info customerData)
        {
            DataTable dt = new DataTable();
            string sql = "select xmldata from tbl_customer_Info where order_ID='" + EscapeSqlText(Order_ID) + "'";
            StringBuilder stringBuilder = new StringBuilder();
            if (this.m_DB.Select(sql, ref dt) == 0)
            {
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        stringBuilder.Append(row[0].ToString());
                        break;
                    }
                }
            }
            else
            {
                dt.Dispose();
                return false;
            }
            byte[] bytes;
            if (stringBuilder.Length > 0)
            {
                bytes = Encoding.UTF8.GetBytes(stringBuilder.ToString());
                XmlAccess.XMLMem2Struct(bytes, out customerData);
            }
            else
                customerData = new Customer_Info();
            dt.Dispose();
            return true;
        }

        /// <summary>
        /// Reads the price list info from the first matching row, with the same contract as the
        /// customer reader: false only on a failed query, and a default PriceList_Info when nothing
        /// is stored.
        /// </summary>
        public bool selectPriceList_InfoToStruct(string Order_ID, ref PriceList_Info priceData)
        {
            DataTable dt = new DataTable();
            string sql = "select xmldata from tbl_pricelist_info where order_ID='" + EscapeSqlText(Order_ID) + "'";
            StringBuilder stringBuilder = new StringBuilder();
            if (this.m_DB.Select(sql, ref dt) == 0)
            {
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        stringBuilder.Append(row[0].ToString());
                        break;
                    }
                }
            }
            else
            {
                dt.Dispose();
                return false;
            }
            byte[] bytes;
            if (stringBuilder.Length > 0)
            {
                bytes = Encoding.UTF8.GetBytes(stringBuilder.ToString());
                XmlAccess.XMLMem2Struct(bytes, out priceData);
            }
            else
                priceData = new PriceList_Info();
            dt.Dispose();
            return true;
        }

        /// <summary>
        /// Returns the highest judge_no stored for the order and piece, or -1 when the query fails
        /// or finds nothing. For example, stored values 1, 2 and 5 give 5. With no rows, max yields
        /// a database null, and DBNull.ToString gives an empty string, so the builder stays empty
        /// and -1 is returned.
        /// </summary>
        public int SelectPrint_Info_MaxPrintNo(string Order_ID, uint judgeProcessingPieceID)
        {
            DataTable dt = new DataTable();
            string sql = "select max(judge_no) from tbl_print_info where order_ID='" + EscapeSqlText(Order_ID) + "' AND piece_id=" + judgeProcessingPieceID.ToString();
            StringBuilder stringBuilder = new StringBuilder();
            if (this.m_DB.Select(sql, ref dt) == 0 && dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    stringBuilder.Append(row[0].ToString());
                    break;
                }
            }
            if (stringBuilder.Length > 0)
            {
                dt.Dispose();
                // int.Parse reads the column's text form, which has to be an integer for the parse
                // to succeed.
                return int.Parse(stringBuilder.ToString());
            }
            dt.Dispose();
            return -1;
        }

        /// <summary>
        /// Returns the display order number of the first matching order row as text. It returns an
        /// empty string when the query fails, finds no row or the column holds a database null, so
        /// callers cannot tell these cases apart.
        /// </summary>
        public string GetOrderNoDisp(string Order_ID)
        {
            DataTable dt = new DataTable();
            string sql = "select order_no_disp from tbl_order_info where order_ID='" + EscapeSqlText(Order_ID) + "'";
            StringBuilder stringBuilder = new StringBuilder();
            if (this.m_DB.Select(sql, ref dt) == 0 && dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    stringBuilder.Append(row[0].ToString());
                    break;
                }
            }
            dt.Dispose();
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Looks up one print record by order, piece, judge number and both reply counters. Returns
        /// true only when a row with non-empty XML is found. With no row it also logs the case at
        /// level 0, resets printInfoData to a default Print_Info and returns false.
        /// </summary>
        public bool selectPrintInfoToStruct(string Order_ID, uint Piece_ID, int Judge_No, uint ReplyNum, uint ReplyAllNum, ref Print_Info printInfoData)
        {
            bool flag = true;
            DataTable dt = new DataTable();
            string sql = "select xmldata from tbl_print_info where order_ID='" + EscapeSqlText(Order_ID) + "' and piece_id=" + Piece_ID.ToString() + " and judge_no=" + Judge_No.ToString() + " and ReplyNum=" + ReplyNum.ToString() + " and ReplyAllNum=" + ReplyAllNum.ToString();
            StringBuilder stringBuilder = new StringBuilder();
            if (this.m_DB.Select(sql, ref dt) == 0)
            {
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        stringBuilder.Append(row[0].ToString());
                        break;
                    }
                }
                else
                    CCommonLog.dbLog.LogToMemory(0, "selectPrintInfoToStruct() Record=0");
                // A successful query that finds no row or empty XML counts as a failure here. That
                // differs from the settings and customer readers, which return true for missing
                // data.
                if (stringBuilder.Length > 0)
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(stringBuilder.ToString());
                    XmlAccess.XMLMem2Struct(bytes, out printInfoData);
                }
                else
                {
                    printInfoData = new Print_Info();
                    flag = false;
                }
            }
            else
                flag = false;
            dt.Dispose();
            return flag;
        }

        /// <summary>
        /// Reads one output-image print record by order, job ID and print number. Returns true only
        /// when the row exists with non-empty XML. In every other case it returns false and leaves
        /// printInfoData as the caller passed it.
        /// </summary>
        public bool selectPrintInfoOutImage(string Order_ID, uint Job_ID, uint Print_No, ref Print_Info printInfoData)
        {
            DataTable dt = new DataTable();
            string sql = "select xmldata from tbl_print_outimage_info where order_ID='" + EscapeSqlText(Order_ID) + "' and job_id=" + Job_ID.ToString() + " and print_no=" + Print_No.ToString();
            StringBuilder stringBuilder = new StringBuilder();
            if (this.m_DB.Select(sql, ref dt) == 0)
            {
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        stringBuilder.Append(row[0].ToString());
                        break;
                    }
                }
                if (stringBuilder.Length > 0)
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(stringBuilder.ToString());
                    XmlAccess.XMLMem2Struct(bytes, out printInfoData);
                    dt.Dispose();
                    return true;
                }
                dt.Dispose();
                return false;
            }
            else
                return false;
        }

        /// <summary>
        /// Collects every output-image print record of the order, ordered by job_id and then
        /// print_no, since order_id is fixed by the filter. There is no result flag, so a failed
        /// query and an order without records both leave an empty list.
        /// </summary>
        public void selectPrintInfoOutImageByOrder(string strOrderID, out List<Print_Info> printInfoDatas)
        {
            printInfoDatas = new List<Print_Info>();
            string sql = "select xmldata from tbl_print_outimage_info where order_ID='" + EscapeSqlText(strOrderID) + "' order by order_id,job_id,print_no;";
            DataTable dt = new DataTable();
            if (this.m_DB.Select(sql, ref dt) == 0 && dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    string xmlData = row[0].ToString();
                    byte[] bytes = Encoding.UTF8.GetBytes(xmlData);
                    // A default Print_Info is appended first and then overwritten at the last
                    // index by the converted struct. The list ends up holding one converted entry
                    // per row, in query order.
                    printInfoDatas.Add(new Print_Info());
                    Print_Info strObj;
                    XmlAccess.XMLMem2Struct(bytes, out strObj);
                    printInfoDatas[printInfoDatas.Count - 1] = strObj;
                }
            }
            dt.Dispose();
        }

        /// <summary>
        /// Reads the label-index counterpart of the output-image records for the order, in the same
        /// job_id and then print_no order. As with the plain output-image list, a failed query
        /// cannot be told apart from an empty one.
        /// </summary>
        public void selectPrintInfoOutImageLabelIndexByOrder(string strOrderID, out List<Print_Info> printInfoDatas)
        {
            printInfoDatas = new List<Print_Info>();
            string sql = "select xmldata from tbl_print_outimage_labelindex_info where order_ID='" + EscapeSqlText(strOrderID) + "' order by order_id,job_id,print_no;";
            DataTable dt = new DataTable();
            if (this.m_DB.Select(sql, ref dt) == 0 && dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    string xmlData = row[0].ToString();
                    byte[] bytes = Encoding.UTF8.GetBytes(xmlData);
                    Print_Info strObj;
                    XmlAccess.XMLMem2Struct(bytes, out strObj);
                    printInfoDatas.Add(strObj);
                }
            }
            dt.Dispose();
        }

        /// <summary>
        /// Reads one label-index print record by order, job ID and print number. Returns true only
        /// when the row exists with non-empty XML; otherwise it returns false and leaves
        /// printInfoData untouched.
        /// </summary>
        public bool selectPrintInfoOutImageLabelIndex(string Order_ID, uint Job_ID, uint Print_No, ref Print_Info printInfoData)
        {
            DataTable dt = new DataTable();
            string sql = "select xmldata from tbl_print_outimage_labelindex_info where order_ID='" + EscapeSqlText(Order_ID) + "' and job_id=" + Job_ID.ToString() + " and print_no=" + Print_No.ToString();
            StringBuilder stringBuilder = new StringBuilder();
            if (this.m_DB.Select(sql, ref dt) == 0)
            {
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        stringBuilder.Append(row[0].ToString());
                        break;
                    }
                }
                if (stringBuilder.Length > 0)
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(stringBuilder.ToString());
                    XmlAccess.XMLMem2Struct(bytes, out printInfoData);
                    dt.Dispose();
                    return true;
                }
                dt.Dispose();
                return false;
            }
            else
            {
                dt.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Appends the raw XML text of every label-index row of the order to the caller's list,
        /// which is not cleared first, so earlier entries stay in front. Returns true whenever the
        /// query succeeds, even if it adds nothing, and false only on a failed query.
        /// </summary>
        public bool selectPrintInfoAll4LabelIndex(string Order_ID, ref List<string> printInfos)
        {
            DataTable dt = new DataTable();
            string sql = "select xmlData from tbl_print_outimage_labelindex_info where Order_ID = '" + EscapeSqlText(Order_ID) + "';";
            if (this.m_DB.Select(sql, ref dt) == 0)
            {
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow row in dt.Rows)
                        printInfos.Add(row[0].ToString());
                }
                dt.Dispose();
                return true;
            }
            else
            {
                dt.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Fills three parallel lists from the order's label-index rows, sorted by job_id and then
        /// print_no, so index i in each list belongs to the same row. The lists are appended to
        /// rather than cleared. Job ID and print number are read by parsing each column's text with
        /// int.Parse.
        /// </summary>
        public void vSlctOrdrIdAndJobIdAndPrntNoFrmTblPrintOutimageLabelindexInfo(string strOrder_ID, ref List<string> listOrderIDs, ref List<int> listJobIDs, ref List<int> listPrintNumbers)
        {
            DataTable dt = new DataTable();
            string sql = "select order_id, job_id, print_no from tbl_print_outimage_labelindex_info where order_ID='" + EscapeSqlText(strOrder_ID) + "' order by job_id,print_no";
            if (this.m_DB.Select(sql, ref dt) == 0 && dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    listOrderIDs.Add(row[0].ToString());
                    listJobIDs.Add(int.Parse(row[1].ToString()));
                    listPrintNumbers.Add(int.Parse(row[2].ToString()));
                }
            }
            dt.Dispose();
        }

        /// <summary>
        /// Fetches the XML text together with max(print_no) for the order and job. Only the first
        /// returned row is used. With non-empty XML it fills printInfoData, sets Print_No to the
        /// maximum and returns true; otherwise Print_No is 0, printInfoData is unchanged and the
        /// result is false.
        /// </summary>
        public bool selectPrintInfoOutImageMax_PrintNo(string Order_ID, uint Job_ID, out uint Print_No, ref Print_Info printInfoData)
        {
            DataTable dt = new DataTable();
            string sql = "select xmldata,max(print_no) from tbl_print_outimage_info where order_ID='" + EscapeSqlText(Order_ID) + "' and job_id=" + Job_ID.ToString();
            StringBuilder stringBuilder = new StringBuilder();
            uint num = 0;
            if (m_DB.Select(sql, ref dt) == 0 && dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    stringBuilder.Append(row[0].ToString());
                    num = (uint)row[1];
                    break;
                }
            }
            bool flag;
            if (stringBuilder.Length > 0)
            {
                byte[] bytes = Encoding.UTF8.GetBytes(stringBuilder.ToString());
                XmlAccess.XMLMem2Struct(bytes, out printInfoData);
                Print_No = num;
                flag = true;
            }
            else
            {
                Print_No = 0U;
                flag = false;
            }
            dt.Dispose();
            return flag;
        }

        /// <summary>
        /// Reads the save-image record for the order, job ID and media number. It returns nothing,
        /// and a failed query, a missing row and empty XML all leave a new default SaveImage_Info,
        /// so callers cannot tell those cases from a stored default.
        /// </summary>
        public void selectSaveImageInfoOutImage(string Order_ID, uint Job_ID, uint Media_No, ref SaveImage_Info saveImageInfoData)
        {
            DataTable dt = new DataTable();
            string sql = "select xmldata from tbl_saveimage_outimage_info where order_ID='" + EscapeSqlText(Order_ID) + "' and job_id=" + Job_ID.ToString() + " and media_no=" + Media_No.ToString();
            StringBuilder stringBuilder = new StringBuilder();
            if (this.m_DB.Select(sql, ref dt) == 0 && dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    stringBuilder.Append(row[0].ToString());
                    break;
                }
            }
            if (stringBuilder.Length > 0)
            {
                byte[] bytes = Encoding.UTF8.GetBytes(stringBuilder.ToString());
                XmlAccess.XMLMem2Struct(bytes, out saveImageInfoData);
            }
            else
                saveImageInfoData = new SaveImage_Info();
            dt.Dispose();
        }

        /// <summary>
        /// Appends the raw XML of the first matching ICS row to the caller's builder, which is not
        /// cleared first. Returns true as soon as one row is appended, and false when the query
        /// fails or finds no row.
        /// </summary>
        public bool selectIccs(string Order_ID, uint Piece_ID, uint Frame_No, ref StringBuilder icsXmlStr)
        {
            DataTable dt = new DataTable();
            string sql = "select xmldata from tbl_ics where order_ID='" + EscapeSqlText(Order_ID) + "' and  Piece_ID=" + Piece_ID.ToString() + " and frame_no=" + Frame_No.ToString();
            bool flag = false;
            if (this.m_DB.Select(sql, ref dt) == 0 && dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    icsXmlStr.Append(row[0].ToString());
                    dt.Dispose();
                    return true;
                }
                flag = true;
            }
            dt.Dispose();
            return flag;
        }

        /// <summary>
        /// Fills iccsData from the first matching ICS row. When the query fails or finds nothing,
        /// iccsData is left exactly as the caller passed it, and no result tells the caller which
        /// case happened.
        /// </summary>
        public void selectIccsToStruct(string Order_ID, uint Piece_ID, uint Frame_No, ref ICCS iccsData)
        {
            DataTable dt = new DataTable();
            string sql = "select xmldata from tbl_ics where order_ID='" + EscapeSqlText(Order_ID) + "' and  Piece_ID=" + Piece_ID.ToString() + " and Frame_No=" + Frame_No.ToString();
            StringBuilder stringBuilder = new StringBuilder();
            if (this.m_DB.Select(sql, ref dt) == 0 && dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    stringBuilder.Append(row[0].ToString());
                    break;
                }
            }
            if (stringBuilder.Length > 0)
            {
                byte[] bytes = Encoding.UTF8.GetBytes(stringBuilder.ToString());
                XmlAccess.XMLMem2Struct(bytes, out iccsData);
            }
            dt.Dispose();
        }

        /// <summary>
        /// Reads the scanning info of one piece. A failed query gives a default Scanning_Info and
        /// false. A successful query returns true, with the converted struct when XML is present
        /// and null when it is not, so callers must check for null even after true.
        /// </summary>
        public bool selectScanningInfo(string Order_ID, uint Piece_ID, out Scanning_Info scnData)
        {
            DataTable dt = new DataTable();
            string sql = "select xmldata from tbl_scanning_info where order_ID='" + EscapeSqlText(Order_ID) + "' and  Piece_ID=" + Piece_ID.ToString();
            StringBuilder stringBuilder = new StringBuilder();
            if (this.m_DB.Select(sql, ref dt) == 0)
            {
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        stringBuilder.Append(row[0].ToString());
                        break;
                    }
                }
            }
            else
            {
                scnData = new Scanning_Info();
                dt.Dispose();
                return false;
            }
            byte[] bytes;
            if (stringBuilder.Length > 0)
            {
                bytes = Encoding.UTF8.GetBytes(stringBuilder.ToString());
                XmlAccess.XMLMem2Struct(bytes, out scnData);
                dt.Dispose();
                return true;
            }
            // Here true comes with a null object, unlike the failure path, which supplies a
            // default instance with false.
            scnData = null;
            dt.Dispose();
            return true;
        }

        /// <summary>
        /// Reads the APS film magazine info of one piece with the same contract as the scanning
        /// reader: a default object and false on a failed query, and true with either the converted
        /// struct or null.
        /// </summary>
        public bool selectAPSFilmMagInfo(string Order_ID, uint Piece_ID, out APSFilm_Mag_Info scnData)
        {
            DataTable dt = new DataTable();
            string sql = "select xmldata from tbl_APSFilm_Mag_Info where order_ID='" + EscapeSqlText(Order_ID) + "' and  Piece_ID=" + Piece_ID.ToString();
            StringBuilder stringBuilder = new StringBuilder();
            if (this.m_DB.Select(sql, ref dt) == 0)
            {
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        stringBuilder.Append(row[0].ToString());
                        break;
                    }
                }
                if (stringBuilder.Length > 0)
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(stringBuilder.ToString());
                    XmlAccess.XMLMem2Struct(bytes, out scnData);
                    dt.Dispose();
                    return true;
                }
                scnData = null;
                dt.Dispose();
                return true;
            }
            else
            {
                scnData = new APSFilm_Mag_Info();
                dt.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Reads the DPOF info of one piece. There is no result flag: dpofData is the converted
        /// struct when XML is found and null when the query fails or nothing is stored.
        /// </summary>
        public void selectDpofInfo(string Order_ID, uint Piece_ID, out DPOF_Info dpofData)
        {
            DataTable dt = new DataTable();
            string sql = "select xmldata from tbl_dpof_info where order_ID='" + EscapeSqlText(Order_ID) + "' and  Piece_ID=" + Piece_ID.ToString();
            StringBuilder stringBuilder = new StringBuilder();
            if (this.m_DB.Select(sql, ref dt) == 0 && dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    stringBuilder.Append(row[0].ToString());
                    break;
                }
            }
            if (stringBuilder.Length > 0)
            {
                byte[] bytes = Encoding.UTF8.GetBytes(stringBuilder.ToString());
                XmlAccess.XMLMem2Struct(bytes, out dpofData);
            }
            else
                dpofData = null;
            dt.Dispose();
        }

        /// <summary>
        /// Returns the order's raw XML text without converting it. The result is true only when a
        /// row with non-empty text exists; otherwise xmlData is an empty string and the result is
        /// false.
        /// </summary>
        public bool selectOrderdata(string Order_ID, out string xmlData)
        {
            DataTable dt = new DataTable();
            string sql = "select xmldata from tbl_orderdata where order_ID='" + EscapeSqlText(Order_ID) + "';";
            StringBuilder stringBuilder = new StringBuilder();
            if (this.m_DB.Select(sql, ref dt) == 0)
            {
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        stringBuilder.Append(row[0].ToString());
                        break;
                    }
                }
                if (stringBuilder.Length > 0)
                {
                    xmlData = stringBuilder.ToString();
                    dt.Dispose();
                    return true;
                }
                xmlData = string.Empty;
                dt.Dispose();
                return false;
            }
            else
            {
                xmlData = string.Empty;
                dt.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Returns the order's raw XML text together with its creation date. The result is true
        /// only when the first row carries non-empty XML, and in every false case xmlData is an
        /// empty string.
        /// </summary>
        public bool SelectOrderDataWithCreateDate(string Order_ID, out string xmlData, out DateTime createDate)
        {
            DataTable dt = new DataTable();
            string sql = "select xmldata,createDate from tbl_orderdata where order_ID='" + EscapeSqlText(Order_ID) + "';";
            StringBuilder stringBuilder = new StringBuilder();
            // Every out parameter must be set on each path. When no row is read, createDate keeps
            // this current time, so on a false result it is not a stored value.
            createDate = DateTime.Now;
            if (m_DB.Select(sql, ref dt) == 0)
            {
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        stringBuilder.Append(row[0].ToString());
                        // The date is parsed from the column's text form with DateTime.Parse,
                        // which uses the current culture, so the text has to match that culture's
                        // date format.
                        createDate = DateTime.Parse(row[1].ToString());
                        break;
                    }
                    if (stringBuilder.Length > 0)
                    {
                        xmlData = stringBuilder.ToString();
                        dt.Dispose();
                        return true;
                    }
                    xmlData = string.Empty;
                    dt.Dispose();
                    return false;
                }
                xmlData = string.Empty;
                dt.Dispose();
                return false;
            }
            else
            {
                xmlData = string.Empty;
                dt.Dispose();
                return false;
            }
        }
    }
}
