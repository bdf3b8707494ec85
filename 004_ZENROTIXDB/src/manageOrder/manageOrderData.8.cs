/*
 * Reads order records from PostgreSQL tables through the shared m_DB wrapper and hands them back
 * as lists, dictionaries or structs. Most query methods build a SQL string, pass every text value
 * through EscapeSqlLiteral, run it with m_DB.Select into a DataTable and then dispose that table.
 * Many of them also turn each row's xmlData column into a struct through XmlAccess, first from
 * string to bytes and then from bytes to struct. A true result usually means the query ran, not
 * that rows were found; IsExistOrderNo, GetOrderIDByReferenceNo and one selectIccsToStructs
 * overload are among the methods that return false on an empty result. GetFrameAndAlbumOrderList
 * works differently: it walks tbl_print_ch_settings with a server-side cursor inside a transaction
 * on m_DB.Conn, and the nested iniFileHandler forwards INI reads and writes to CTalmevexWin32API.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Npgsql;
using System.Data;
using System.Xml.Serialization;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Collections.Concurrent;
using enmDB_Result = ZENROTIX.DB.manageDB.eTalmevexDbRes;

using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;

namespace ZENROTIX.DB.manageOrder
{
    public partial class manageOrderData
    {
        /// <summary>
        /// INI access for the template settings. The managed INI code of CTalmevexWin32API does
        /// the work (there is no KERNEL32 on Linux).
        /// </summary>
        public class iniFileHandler
        {
            /// <summary>
            /// Every argument, including the caller's StringBuilder, goes to CTalmevexWin32API
            /// unchanged, so defaults, buffer filling and the returned count all follow that
            /// implementation.
            /// </summary>
            public static uint GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, System.Text.StringBuilder lpReturnedString, uint nSize, string lpFileName)
            {
                return ZENROTIX.WIN32API.CTalmevexWin32API.GetPrivateProfileString(lpAppName, lpKeyName, lpDefault, lpReturnedString, nSize, lpFileName);
            }

            /// <summary>
            /// This is the ANSI entry point and fills a raw byte buffer, so the caller decodes the
            /// bytes with whatever code page it chooses.
            /// </summary>
            [System.Runtime.InteropServices.DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringA", CharSet = CharSet.Ansi)]
            public static extern uint GetPrivateProfileStringByByteArray(string lpAppName, string lpKeyName, string lpDefault, byte[] lpReturnedString, uint nSize, string lpFileName);

            /// <summary>
            /// This is also a pure pass-through; how nDefault is applied and how the int becomes
            /// the uint return value are both decided in CTalmevexWin32API.
            /// </summary>
            public static uint GetPrivateProfileInt(string lpAppName, string lpKeyName, int nDefault, string lpFileName)
            {
                return ZENROTIX.WIN32API.CTalmevexWin32API.GetPrivateProfileInt(lpAppName, lpKeyName, nDefault, lpFileName);
            }

            /// <summary>
            /// The write is forwarded as is, and the return value is passed straight back to the
            /// caller.
            /// </summary>
            public static uint WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFileName)
            {
                return ZENROTIX.WIN32API.CTalmevexWin32API.WritePrivateProfileString(lpAppName, lpKeyName, lpString, lpFileName);
            }
        }

        #region データベース検索

            /// <summary>
            /// SaveImage xmlデータを検索する
            /// </summary>
            /// <param name="IN:Order_ID"></param>
            /// <param name="OUT:SaveImage_Info"></param>
            /// <returns></returns>
            public bool selectSaveImageInfoAll(string Order_ID, out List<SaveImage_Info> saveImageInfos)
            {
                // The output list is created before the query runs, so a caller gets an empty list
                // rather than null when the query fails.
                saveImageInfos = new List<SaveImage_Info>();
                System.Data.DataTable Rt = new System.Data.DataTable();

                // The order by job_id, media_no decides the order of the returned list. Rows with
                // the same job_id come out grouped, sorted by media_no.
                string SQL = "select xmlData from tbl_saveimage_outimage_info where Order_ID = '" + EscapeSqlLiteral(Order_ID) + "' order by job_id,media_no;";
                if (m_DB.Select(SQL, ref Rt) == enmDB_Result.DBR_OK)
                {
                    if (Rt.Rows.Count > 0)
                    {
                        foreach (DataRow dr in Rt.Rows)
                        {
                            // Each row's XML text is turned into bytes and then deserialized. This
                            // method has no per-row catch, so a failure in XMLMem2Struct leaves
                            // the method as an exception.
                            byte[] memXml = XmlAccess.XMLString2Mem(dr[0].ToString());
                            SaveImage_Info saveImageInfoData;
                            XmlAccess.XMLMem2Struct(memXml, out saveImageInfoData);
                            saveImageInfos.Add(saveImageInfoData);
                        }
                    }
                    Rt.Dispose();
                    // True is returned even when no rows matched; in that case the list is empty.
                    return true;
                }
                Rt.Dispose();
                return false;
            }

        /// <summary>
        /// tblOrderdata　order_id検索
        /// </summary>
        /// <returns></returns>
        public string selectOrderdataOld()
        {
            System.Data.DataTable Rt = new System.Data.DataTable();
            string SQL;
            StringBuilder Rstring = new StringBuilder();
            // Sorting by createdate in ascending order puts the oldest order first. The loop below
            // keeps only that first row.
            SQL = "select order_id from tbl_orderdata order by createdate";
            if (m_DB.Select(SQL, ref Rt) == enmDB_Result.DBR_OK)
            {
                if (Rt.Rows.Count > 0)
                {
                    foreach (DataRow dr in Rt.Rows)
                    {
                        Rstring.Append(dr[0].ToString());
                        // The break stops after the first row, so at most one order_id is read.
                        break;
                    }
                }
            }
            if (Rstring.Length > 0)
            {
                Rt.Dispose();
                return Rstring.ToString();
            }
            Rt.Dispose();
            // An empty string comes back both when the query fails and when the table has no rows,
            // so the caller cannot tell these two cases apart.
            return string.Empty;
        }

        /// <summary>
        /// Print_Info　ALL検索
        /// </summary>
        /// <param name="Order_ID"></param>
        /// <param name="printInfos"></param>
        public bool selectPrintInfoAll(string Order_ID, ref List<string> printInfos)
        {
            string SQL;
            System.Data.DataTable Rt = new System.Data.DataTable();
            // Raw XML strings are added to the caller's list without deserializing them. The list
            // is not cleared first, so repeated calls add to what is already there.
            SQL = "select xmlData from tbl_print_info where Order_ID = '" + EscapeSqlLiteral(Order_ID) + "';";
            if (m_DB.Select(SQL, ref Rt) == enmDB_Result.DBR_OK)
            {
                if (Rt.Rows.Count > 0)
                {
                    foreach (DataRow dr in Rt.Rows)
                    {
                        printInfos.Add(dr[0].ToString());
                    }
                }
                Rt.Dispose();
                // True means the query succeeded; the number of strings added may be zero.
                return true;
            }
            Rt.Dispose();
            return false;
        }

        /// <summary>
        /// Piece_ID is a uint, so its decimal text holds only digits and is placed inside quotes
        /// without escaping. For example, Piece_ID 3 produces "Piece_ID = '3'".
        /// </summary>
        public bool selectPrintInfoAllFromPieceNo(string Order_ID,uint Piece_ID, ref List<string> printInfos)
        {
            string strPieceID = Piece_ID.ToString();

            string SQL;
            System.Data.DataTable Rt = new System.Data.DataTable();
            SQL = "select xmlData from tbl_print_info where Order_ID = '" + EscapeSqlLiteral(Order_ID) + "' and Piece_ID = '" + strPieceID  + "';";
            if (m_DB.Select(SQL, ref Rt) == enmDB_Result.DBR_OK)
            {
                if (Rt.Rows.Count > 0)
                {
                    foreach (DataRow dr in Rt.Rows)
                    {
                        printInfos.Add(dr[0].ToString());
                    }
                }
                Rt.Dispose();
                return true;
            }
            Rt.Dispose();
            return false;
        }


        public bool selectPrintInfoAllFromJudgeNo(string Order_ID, uint Piece_ID,uint Judge_No, ref List<string> printInfos)
        {
            string strPieceID = Piece_ID.ToString();
            string strJudgeNO = Judge_No.ToString();

            string SQL;
            System.Data.DataTable Rt = new System.Data.DataTable();
            // A row must match all three keys. Judge_No is formatted the same way as Piece_ID, so
            // 2 becomes '2'.
            SQL = "select xmlData from tbl_print_info where Order_ID = '" + EscapeSqlLiteral(Order_ID) + "' and Piece_ID = '" + strPieceID + "' and Judge_NO = '" + strJudgeNO + "';";
            if (m_DB.Select(SQL, ref Rt) == enmDB_Result.DBR_OK)
            {
                if (Rt.Rows.Count > 0)
                {
                    foreach (DataRow dr in Rt.Rows)
                    {
                        // As in selectPrintInfoAll, the rows are appended to whatever the caller's
                        // list already holds.
                        printInfos.Add(dr[0].ToString());
                    }
                }
                Rt.Dispose();
                return true;
            }
            Rt.Dispose();
            return false;
        }

        /// <summary>
        /// tblPrintCHSettings
        /// </summary>
        /// <returns></returns>
        public bool selectAll_PrintCh_Settings(out List<PrintCH_Settings> pch)
        {
            System.Data.DataTable Rt = new System.Data.DataTable();
            string SQL;
            bool chk = true;
            pch = new List<PrintCH_Settings>();

            // There is no order by clause, so the list comes back in whatever order the database
            // returns the rows.
            SQL = "select xmlData from tbl_print_ch_settings";
            if (m_DB.Select(SQL, ref Rt) == enmDB_Result.DBR_OK)
            {
                if (Rt.Rows.Count > 0)
                {

                    foreach (DataRow dr in Rt.Rows)
                    {
                        string s = dr[0].ToString();
                        byte[] memXml = XmlAccess.XMLString2Mem(s);
                        PrintCH_Settings pchs;
                        XmlAccess.XMLMem2Struct(memXml, out pchs);
                        pch.Add(pchs);
                    }
                }
            }
            else
            {
                // Only a failed query sets false; an empty table still returns true with an empty
                // list.
                chk = false;
            }
            Rt.Dispose();
            return chk;
        }


        /// <summary>
        /// Order_NoでOrder_IDを取得　１件
        /// </summary>
        /// <param name="strOrderNo"></param>
        /// <param name="Order_ID"></param>
        /// <returns>該当したか</returns>
        public bool IsExistOrderNo(string strOrderNo, ref string Order_ID)
        {
            bool Chk = false;
            System.Data.DataTable Rt = new System.Data.DataTable();
            // The lookup is by the displayed order number, order_no_disp, not by order_id.
            string SQL = "select order_id from tbl_order_info where order_no_disp ='" + EscapeSqlLiteral(strOrderNo) + "'";
            if (m_DB.Select(SQL, ref Rt) == enmDB_Result.DBR_OK)
            {
                if (Rt.Rows.Count > 0)
                {
                    // If several rows match, only the first order_id is used. When nothing
                    // matches, Order_ID keeps the value the caller passed in.
                    Order_ID = Rt.Rows[0][0].ToString();
                    Chk = true;
                }
            }
            Rt.Dispose();
            return Chk;
        }



        /// <summary>
        /// tblIccs
        /// </summary>
        /// <param name="Order_ID"></param>
        /// <returns></returns>
        public bool selectIccsToStructs(string Order_ID, uint Piece_ID, ref List<ICCS> iccs, ref List<uint> Frame_Nos)
        {
            string strPieceID = Piece_ID.ToString();
            System.Data.DataTable Rt = new System.Data.DataTable();
            string SQL;
            // Rows are limited to one piece and sorted by Frame_no, so the two output lists come
            // back in frame order.
            SQL = "select xmlData,frame_no from tbl_ics where Order_ID = '" + EscapeSqlLiteral(Order_ID) + "' and Piece_ID = '" + strPieceID + "' order by Frame_no;";
            if (m_DB.Select(SQL, ref Rt) == enmDB_Result.DBR_OK)
            {
                if (Rt.Rows.Count > 0)
                {
                    foreach (DataRow dr in Rt.Rows)
                    {
                        byte[] memXml = XmlAccess.XMLString2Mem(dr[0].ToString());
                        ICCS iccsData;
                        XmlAccess.XMLMem2Struct<ICCS>(memXml, out iccsData);
                        iccs.Add(iccsData);
                        // Frame_Nos grows in step with iccs, so index i in both lists describes
                        // the same row. frame_no must read as non-negative integer text, or
                        // uint.Parse throws.
                        Frame_Nos.Add(uint.Parse(dr[1].ToString()));
                    }
                }
                Rt.Dispose();
                return true;
            }
            Rt.Dispose();
            return false;
        }

        /// <summary>
        /// tbl_iccsを全て取得
        /// </summary>
        /// <param name="Order_ID"></param>
        /// <param name="Piece_IDs"></param>
        /// <param name="Frame_Nos"></param>
        /// <param name="iccs"></param>
        /// <returns></returns>
        public bool selectIccsToStructs(string Order_ID,ref List<uint> Piece_IDs, ref List<uint> Frame_Nos, ref List<ICCS> iccs)
        {
            System.Data.DataTable Rt = new System.Data.DataTable();
            string SQL;
            // This overload returns every piece of the order, but sorts only by Frame_no. With
            // piece 1 holding frames 1 and 2 and piece 2 holding frame 1, the rows come out as
            // frame 1 (in database order between the two pieces) and then piece 1 frame 2.
            SQL = "select xmlData,piece_id,frame_no from tbl_ics where Order_ID = '" + EscapeSqlLiteral(Order_ID) + "' order by Frame_no;";
            if (m_DB.Select(SQL, ref Rt) == enmDB_Result.DBR_OK)
            {
                if (Rt.Rows.Count > 0)
                {
                    foreach (DataRow dr in Rt.Rows)
                    {
                        byte[] memXml = XmlAccess.XMLString2Mem(dr[0].ToString());
                        ICCS iccsData;
                        XmlAccess.XMLMem2Struct<ICCS>(memXml, out iccsData);
                        iccs.Add(iccsData);
                        Piece_IDs.Add(uint.Parse(dr[1].ToString()));
                        // Piece_IDs, Frame_Nos and iccs are parallel lists filled from the same
                        // row. The caller's lists are appended to, not replaced.
                        Frame_Nos.Add(uint.Parse(dr[2].ToString()));
                    }
                }
                Rt.Dispose();
                return true;
            }

            Rt.Dispose();
            return false;
        }

        public bool selectIccsToStructs(string Order_ID, ref List<ICCS> iccs)
        {
            bool Chk = true;
            System.Data.DataTable Rt = new System.Data.DataTable();
            string SQL;
            // Here the rows are sorted by Piece_ID and then Frame_no, so all frames of one piece
            // are contiguous.
            SQL = "select xmlData from tbl_ics where Order_ID = '" + EscapeSqlLiteral(Order_ID) + "' order by Piece_ID,Frame_no;";
            if (m_DB.Select(SQL, ref Rt) == enmDB_Result.DBR_OK)
            {
                if (Rt.Rows.Count > 0)
                {
                    foreach (DataRow dr in Rt.Rows)
                    {
                        byte[] memXml = XmlAccess.XMLString2Mem(dr[0].ToString());
                        ICCS iccsData;
                        XmlAccess.XMLMem2Struct<ICCS>(memXml, out iccsData);
                        iccs.Add(iccsData);
                    }
                }
                else
                {
                    // Unlike the other overloads, this one returns false on zero rows as well as
                    // on a failed query.
                    Chk = false;
                }
            }
            else
            {
                Chk = false;
            }

            Rt.Dispose();
            return Chk;
        }

        /// <summary>
        /// tblPrintInfo
        /// </summary>
        /// <returns></returns>
        public bool selectPrintInfosWithPieceID(string Order_ID, out List<Print_Info> printInfoDatas, out List<uint> Piece_IDs)
        {
            System.Data.DataTable Rt = new System.Data.DataTable();
            printInfoDatas = new List<Print_Info>();
            Piece_IDs = new List<uint>();
            string SQL;
            // Sorting by piece_id and then judge_no keeps Piece_IDs[i] paired with
            // printInfoDatas[i]. Both lists are new, so earlier contents never mix in.
            SQL = "select xmlData,piece_id from tbl_print_info where Order_ID = '" + EscapeSqlLiteral(Order_ID) + "' order by piece_id,judge_no;";
            if (m_DB.Select(SQL, ref Rt) == enmDB_Result.DBR_OK)
            {
                if (Rt.Rows.Count > 0)
                {
                    foreach (DataRow dr in Rt.Rows)
                    {
                        byte[] memXml = XmlAccess.XMLString2Mem(dr[0].ToString());
                        Print_Info printInfoData;
                        XmlAccess.XMLMem2Struct<Print_Info>(memXml, out printInfoData);
                        printInfoDatas.Add(printInfoData);
                        Piece_IDs.Add(uint.Parse(dr[1].ToString()));
                    }
                }
                Rt.Dispose();
                return true;
            }
            Rt.Dispose();
            return false;
        }

        /// <summary>
        /// tblPrintCHSettings
        /// For manageOrderAll
        /// </summary>
        /// <param name="Order_IDs"></param>
        /// <param name="printCHs"></param>
        /// <returns></returns>
        public bool selectAllPrintChSettings(out List<string> Order_IDs, out List<PrintCH_Settings> printCHs)
        {
            // Order_IDs[i] is the order that owns printCHs[i]. Both lists are filled from the same
            // row in the same loop pass.
            Order_IDs = new List<string>();
            printCHs = new List<PrintCH_Settings>();
            System.Data.DataTable Rt = new System.Data.DataTable();
            string SQL = "select order_id,xmlData from tbl_print_ch_settings";
            if (m_DB.Select(SQL, ref Rt) == enmDB_Result.DBR_OK)
            {
                if (Rt.Rows.Count > 0)
                {
                    foreach (DataRow dr in Rt.Rows)
                    {
                        Order_IDs.Add(dr[0].ToString());
                        byte[] memXml = XmlAccess.XMLString2Mem(dr[1].ToString());
                        PrintCH_Settings pchs;
                        XmlAccess.XMLMem2Struct(memXml, out pchs);
                        printCHs.Add(pchs);
                    }
                }
                Rt.Dispose();
                return true;
            }
            Rt.Dispose();
            return false;
        }

        /// <summary>
        /// tblPrintCHSettings
        /// For manageOrderAll
        /// </summary>
        /// <param name="printCHs"></param>
        /// <returns></returns>
        public bool selectAllPrintChSettings(out Dictionary<string, PrintCH_Settings> printCHs)
        {
            // The try/finally disposes Rt on every exit, including the early returns and any
            // exception.
            DataTable Rt = new DataTable();
            try
            {
                // The dictionary is keyed by order_id.
                printCHs = new Dictionary<string, PrintCH_Settings>();
                string SQL = "select order_id,xmlData from tbl_print_ch_settings";

                if (m_DB.Select(SQL, ref Rt) != enmDB_Result.DBR_OK)
                {
                    return false;
                }
                if (Rt.Rows.Count == 0)
                {
                    // An empty table counts as success, and the caller gets an empty dictionary.
                    return true;
                }
                foreach (DataRow dr in Rt.Rows)
                {
                    // Each row has its own catch. If one row fails to deserialize, it is logged
                    // and skipped while the loop goes on.
                    try
                    {
                        byte[] memXml = XmlAccess.XMLString2Mem(dr[1].ToString());
                        PrintCH_Settings pchs;
                        XmlAccess.XMLMem2Struct<PrintCH_Settings>(memXml, out pchs);
                        // Dictionary.Add throws on a duplicate order_id. The catch below then logs
                        // it, and only the first entry for that key is kept.
                        printCHs.Add(dr[0].ToString(), pchs);
                    }
                    catch (Exception e)
                    { 
                        CCommonLog.dbLog.LogToMemory(0, string.Format("Exception : {0} : {1}", e.Message, e.GetType().ToString()));
                        CCommonLog.putLogStackTrace(CCommonLog.dbLog, e.StackTrace);
                    }
                }
                // True is returned even when some rows were skipped, so the dictionary can hold
                // fewer entries than the table has rows.
                return true;
            }
            finally
            {
                Rt.Dispose();
            }
        }

        public bool GetOrderIDByReferenceNo(string strHost, string strReferenceNo, ref List<string> listOrder_ID)
        {
            bool Chk = false;
            System.Data.DataTable Rt = new System.Data.DataTable();
            // Both Host and ReferenceNumber must match, and both values are escaped because they
            // are text from the caller.
            string SQL = "select order_id from tbl_order_info_wgpos where Host='" + EscapeSqlLiteral(strHost) + "' and ReferenceNumber ='" + EscapeSqlLiteral(strReferenceNo) + "'";
            if (m_DB.Select(SQL, ref Rt) == enmDB_Result.DBR_OK)
            {
                for(int i = 0;i< Rt.Rows.Count;i++)
                {
                    listOrder_ID.Add(Rt.Rows[i][0].ToString());
                    // Chk becomes true only once a row is added, so the result means at least one
                    // order was found. The IDs are appended to the caller's list.
                    Chk = true;
                }
            }
            Rt.Dispose();
            return Chk;
        }

        /// <summary>
        /// tbl_orderdataをロードし、全order_idを取得する
        /// </summary>
        /// <param name="Order_IDs"></param>
        /// <returns></returns>
        public bool selectOrderDataAllOrderID(out List<string> Order_IDs)
        {
            Order_IDs = new List<string>();
            DataTable Rt = new DataTable();
            StringBuilder Rstring = new StringBuilder();
            string SQL;

            // There is no order by clause, so the IDs come back in the order the database returns
            // them.
            SQL = "select Order_ID from tbl_orderdata;";
            if (m_DB.Select(SQL, ref Rt) == enmDB_Result.DBR_OK)
            {
                if (Rt.Rows.Count > 0)
                {
                    foreach (DataRow dr in Rt.Rows)
                    {
                        Order_IDs.Add(dr[0].ToString());
                    }
                }
                Rt.Dispose();
                return true;
            }

            Rt.Dispose();
            return false;
        }

        /// <summary>
        /// print_Outimage_labelindex_info Order_ID,job_id,print_no
        /// </summary>
        /// <param name="Order_ID"></param>
        /// <param name="Job_ID"></param>
        /// <param name="Print_No"></param>
        /// <param name="printInfoData"></param>
        /// <returns>該当したか</returns>
        public bool IsPrintInfoOutImageLabelIndexExist(string Order_ID, uint Job_ID, uint Print_No, ref Print_Info printInfoData)
        {
            bool chk = false;
            System.Data.DataTable Rt = new System.Data.DataTable();
            StringBuilder Rstring = new StringBuilder();
            // job_id and print_no are compared as unquoted numbers, while order_ID is a quoted and
            // escaped literal.
            string SQL = "select xmldata from tbl_print_outimage_labelindex_info" +
                        " where order_ID='" + EscapeSqlLiteral(Order_ID) + "'" +
                        " and job_id=" + Job_ID.ToString() + " and print_no=" + Print_No.ToString();
            if (m_DB.Select(SQL, ref Rt) == enmDB_Result.DBR_OK)
            {
                if (Rt.Rows.Count > 0)
                {
                    foreach (DataRow dr in Rt.Rows)
                    {
                        // Only whether a row exists is checked: the first row sets true and the
                        // loop stops.
                        chk = true;
                        break;
                    }
                }
            }
            else
            {
                Rt.Dispose();
                // A failed query returns false, the same result as when no row matched.
                return false;
            }
            return chk;
        }




        public bool selectConfigXmlToStruct(String Order_ID,out CONFIGXML configData)
        {
            System.Data.DataTable Rt = new System.Data.DataTable();
            string SQL;
            StringBuilder Rstring = new StringBuilder();
            // Only the first row is used. Its XML text is gathered into Rstring so the code below
            // can tell "no row" apart from "row found".
            SQL = "select xmldata from tbl_configxml where order_ID='" + EscapeSqlLiteral(Order_ID) + "'";
            if (m_DB.Select(SQL, ref Rt) == enmDB_Result.DBR_OK)
            {
                if (Rt.Rows.Count > 0)
                {
                    foreach (DataRow dr in Rt.Rows)
                    {
                        Rstring.Append(dr[0].ToString());
                        break;
                    }
                }
            }
            else
            {
                // On a failed query, configData is set to a default CONFIGXML before returning
                // false, because an out parameter must be assigned.
                configData = new CONFIGXML();
                Rt.Dispose();
                return false;
            }

            if (Rstring.Length > 0)
            {
                // This method encodes the text as UTF-8 bytes directly instead of calling
                // XmlAccess.XMLString2Mem as the other methods do.
                byte[] XMLdata = System.Text.Encoding.UTF8.GetBytes(Rstring.ToString());
                ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLMem2Struct(XMLdata, out configData);
            }
            else
            {
                // When there is no row, or the row is empty, configData is a default CONFIGXML and
                // the method still returns true.
                configData = new CONFIGXML();
            }

            Rt.Dispose();
            return true;
        }


        /// <summary>
        /// This field is static, so one value is shared by all manageOrderData instances in the
        /// process.
        /// </summary>
        private static string m_IpAdress = String.Empty;
        private static object m_IpAdressLockObject = new object();

        /// <summary>
        /// フレームプリント・アルバムプリントのオーダー一覧を取得する
        /// </summary>
        /// <param name="deleteTmplateBKFolderInfo">オーダーIDとフレーム設定ファイルパスの一覧</param>
        public bool GetFrameAndAlbumOrderList(out  DeleteTmplateBKFolderInfo deleteTmplateBKFolderInfo)
        {
            // The result object is created first, so a caller gets an empty list when no channel
            // qualifies.
            deleteTmplateBKFolderInfo = new DeleteTmplateBKFolderInfo();
            // In PostgreSQL, a cursor made with DECLARE and no WITH HOLD exists only inside a
            // transaction. Without this transaction the declare fails.
            using (Npgsql.NpgsqlTransaction transaction = m_DB.Conn.BeginTransaction())
            {
                // The cursor named te lives on the server. ExecuteNonQuery runs only the declare
                // statement and returns no rows.
                using (NpgsqlCommand command = new NpgsqlCommand("declare te cursor for select order_id,xmldata from tbl_print_ch_settings;", m_DB.Conn))
                {
                    command.ExecuteNonQuery();
                    // The same command is reused to fetch one row per pass. Only the current row's
                    // data is held in memory at a time.
                    command.CommandText = "fetch next in te;";
                    bool cursor_end_ = false;
                    while(!cursor_end_)
                    {
                        // Each pass opens a new reader for a single "fetch next" and disposes it
                        // before the row is used: the connection runs one command at a time, and
                        // the selectPiece_InfoToStruct call below is another command.
                        string orderID = null;
                        string xmlData = null;
                        using (NpgsqlDataReader reader = command.ExecuteReader() as NpgsqlDataReader)
                        {
                            if( reader.Read())
                            {
                                // Both columns are read with GetString, so each must hold non-null
                                // text.
                                orderID = reader.GetString(0);
                                xmlData = reader.GetString(1);
                            }
                            else
                            {
                                cursor_end_ = true;
                            }
                        }
                        if (!cursor_end_)
                        {
                            PrintCH_Settings pchs;
                            byte[] memXml = XmlAccess.XMLString2Mem(xmlData);
                            ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLMem2Struct<PrintCH_Settings>(memXml, out pchs);
                            memXml = null;
                            // An order counts only when its print type is frame (a normal channel
                            // with frame settings) or album and it lists at least one frame setting
                            // file path. Channels of other types, or with an empty path list, are
                            // skipped.
                            bool isPrintFrameChannel = (pchs.m_FPrinttype == (uint)ePCH_PrintType.PCH_PRTYPE_NORMAL) && (pchs.m_FPrint_Setting.m_VFrameSettingFilePath.Count > 0);
                            bool isPrintAlbumChannel = (pchs.m_FPrinttype == (uint)ePCH_PrintType.PCH_PRTYPE_ALBUM) && (pchs.m_FPrint_Setting.m_VFrameSettingFilePath.Count > 0);
                            if ( isPrintFrameChannel || isPrintAlbumChannel )
                            {
                                Piece_Info pieceInfo = new Piece_Info();
                                string orderIDtemp;
                                // Only piece 1 of each qualifying order is read, and only the
                                // first frame setting file path of that piece is recorded. An
                                // order whose piece lookup fails or lists no paths is left out.
                                if (selectPiece_InfoToStruct(orderID, (uint) 1, out orderIDtemp, ref pieceInfo) && pieceInfo.m_VFrameSettingFilePath.Count > 0)
                                {
                                    deleteTmplateBKFolderInfo.addItemList(orderID, pieceInfo.m_VFrameSettingFilePath[0]);
                                }
                            }
                        }
                    }
                    ;
                }
                // Committing ends the transaction, and PostgreSQL closes the cursor with it. If an
                // exception happens earlier, disposing the transaction without a commit rolls it
                // back.
                transaction.Commit();

            }
            // After the loop ends normally the result is true, so callers learn of a failure only
            // through an exception.
            return true;
        }

        /// <summary>
        /// SQL文字列リテラル用にシングルクォートをエスケープする
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            // Each single quote is doubled so the value stays inside a SQL string literal; for
            // example O'Neil becomes O''Neil. Null stays null, and the callers' string
            // concatenation then turns it into an empty literal ''.
            return value == null ? null : value.Replace("'", "''");
        }

        #endregion
    }
}
