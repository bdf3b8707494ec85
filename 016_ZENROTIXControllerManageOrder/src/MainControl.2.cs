/*
 * Startup and housekeeping helpers for the controller's main class. They create any missing
 * PostgreSQL tables and indexes, check free space and drive type on the install and image drives,
 * drop printer entries whose IP address duplicates a printer that has units, and build
 * duplicate-free display lists on an order. createNewTable2 first waits for the database to accept
 * a connection, reads the existing table and index names once, and then creates each missing
 * object in a fixed order. It stops with false at the first table that fails. The disk checks
 * share GetMinFreeSpace, GetShortfallCapacity and ToRoundUp, so a short drive yields a readable
 * amount such as "512MByte". The static order helpers change only the lists inside the tOrderData
 * or the output lists they are given.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using Microsoft.VisualBasic.Devices;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.DB;
using ZENROTIX.WIN32API;
using ZENROTIX.Controller.Common.XMLACC;
using TalmevexException = ZENROTIX.Controller.Common.TalmevexException;


namespace ZENROTIX.Controller.ManageOrder
{
    //---------------------------------------------------------------------------
    //---------------------------------------------------------------------------
    //---------------------------------------------------------------------------
    //メインロジック
    //	ザ・オペレーション機能:MainControl
    //					ミドルウェア管理クラス
    //---------------------------------------------------------------------------
    //---------------------------------------------------------------------------
    //---------------------------------------------------------------------------
    public partial class MainControl
    {
        //DBのテーブルなどを作成する
        private bool createNewTable2()
        {

            //
            //現在のコンピュータの情報を取得
            //    ※ご使用のコンピュータ情報を取りたい場合は
            //       Microsoft.VisualBasic.Devicesを参照に追加して使用する
            //
            ComputerInfo myComputer = new ComputerInfo();
            // Physical memory is read only to choose the wait between failed connection attempts.
            // Above 2145406976 bytes the wait is 2 seconds; at or below it the wait is 4 seconds.
            ulong totalPhysicalMemory = myComputer.TotalPhysicalMemory;
            // The step markers go to the in-memory order log. step1 is written before connecting
            // and step2 only after a connection opens, so the last marker present shows whether
            // startup stopped while waiting for the database.
            writeBootLog((Int32)eTalmevexLogLevel.DEBUG, "tablechk_step1");

            //DBに接続使用して
            //    ※USER IDやパスワードは限られた人しかわかりません。
            //これでＤＢに接続成功すれば・・・
            manageDB iDB = new manageDB();
            // roopCount counts failed Open attempts; it is not incremented on the attempt that
            // succeeds.
            Int32 roopCount = 0;
            iDB.Connect("localhost", "5432", "db_talmevexCtrl", "UNICODE", "postgres", "<DB_PASSWORD>");
            // Open is retried with a sleep after each failure. When the attempt made with
            // roopCount 10 fails, the count becomes 11 and the loop ends. That allows at most 11
            // attempts, a worst-case wait of 22 s (11 × 2 s) or 44 s (11 × 4 s).
            do
            {
                if (manageDB.eTalmevexDbRes.RES_OK == iDB.Open())
                {
                    // On success roopCount is at most 10, so the check below lets the method go on
                    // to the table checks.
                    break;
                }
                else
                {
                    //DBサーバ起動まで待つ
                    if (totalPhysicalMemory > 2145406976ul) //物理メモリ容量
                    {
                        System.Threading.Thread.Sleep(2000);//DBサーバー起動待ちスリープ時間２秒
                    }
                    else
                    {
                        System.Threading.Thread.Sleep(4000);//DBサーバー起動待ちスリープ時間４秒
                    }
                }

                roopCount++;

                //１０回まで
            } while (roopCount <= 10);//DBサーバ再起動確認回数
            //DBサーバ接続不可
            if (roopCount > 10)//DBサーバ再起動確認回数
            {

                // Returns false before the table list is read, so no table or index is created
                // when the database never opens.
                return false;
            }

            writeBootLog((Int32)eTalmevexLogLevel.DEBUG, "tablechk_step2");

            // The names are read once, and tables created below are not added back to these lists.
            // Every check below therefore tests the state at connect time. The lookup lowercases
            // the name being sought, so it matches only lowercase entries.
            List<String> tableNames, indexNames;
            iDB.GetTableList(out tableNames, out indexNames);//テーブル一覧取得

            // DB存在確認
            // tbl_order_info
            if (!IsTableExists("tbl_order_info", tableNames))
            {

                // 標準テーブル
                string SQL = "CREATE TABLE tbl_order_info(" +
                    "Order_ID text," +
                    "Order_No_Disp text," +
                    "IP_ADRESS inet," +
                    "Name text," +
                    "xmlData text," +
                    "createDate timestamp," +
                    "updateDate timestamp" +
                    ")" +
                        ";";
                // Every table block handles the result the same way: RES_OK and RES_NG_EXIST_TABLE
                // both count as success. Any other result returns false at once, and every later
                // table and index is left uncreated until the next start.
                manageDB.eTalmevexDbRes dbResult = iDB.ExecuteNonQuery(SQL);

                //成功していればOKする
                switch (dbResult)
                {
                    case manageDB.eTalmevexDbRes.RES_OK:
                    case manageDB.eTalmevexDbRes.RES_NG_EXIST_TABLE:
                        break;
                    default:
                        return false;
                }
            }

            // tbl_order_info_wgpos
            if (!IsTableExists("tbl_order_info_wgpos", tableNames))
            {

                // 標準テーブル
                string SQL = "CREATE TABLE tbl_order_info_wgpos(" +
                    "Order_ID text," +
                    "Order_No_Disp text," +
                    "Host text," +
                    "ReferenceNumber text" +
                    ")" +
                        ";";
                // Unlike the other tables, tbl_order_info_wgpos has no IP_ADRESS, xmlData or
                // timestamp columns. It holds Host and ReferenceNumber next to the two order keys.
                manageDB.eTalmevexDbRes dbResult = iDB.ExecuteNonQuery(SQL);

                //成功していればOKする
                switch (dbResult)
                {
                    case manageDB.eTalmevexDbRes.RES_OK:
                    case manageDB.eTalmevexDbRes.RES_NG_EXIST_TABLE:
                        break;
                    default:
                        return false;
                }
            }

            // tbl_print_ch_settings
            if (!IsTableExists("tbl_print_ch_settings", tableNames))
            {

                // 標準テーブル
                string SQL = "CREATE TABLE tbl_print_ch_settings(" +
                    "Order_ID text," +
                    "Order_No_Disp text," +
                    "IP_ADRESS inet," +
               "xmlData text," +
               "createDate timestamp," +
               "updateDate timestamp" +
               ")" +
                   ";";
                // tbl_print_ch_settings uses the common layout: the two order keys, an inet
                // address, the XML text and create/update timestamps.
                manageDB.eTalmevexDbRes dbResult = iDB.ExecuteNonQuery(SQL);

                //成功していればOKする
                switch (dbResult)
                {
                    case manageDB.eTalmevexDbRes.RES_OK:
                    case manageDB.eTalmevexDbRes.RES_NG_EXIST_TABLE:
                        break;
                    default:
                        return false;
                }
            }

            // tbl_customer_Info
            if (!IsTableExists("tbl_customer_Info", tableNames))
            {

                // 標準テーブル
                string SQL = "CREATE TABLE tbl_customer_Info(" +
                    "Order_ID text," +
                    "Order_No_Disp text," +
                    "IP_ADRESS inet," +
               "xmlData text," +
               "createDate timestamp," +
               "updateDate timestamp" +
               ")" +
                   ";";
                // PostgreSQL folds unquoted identifiers to lower case, so this statement creates
                // tbl_customer_info. IsTableExists lowercases "tbl_customer_Info" before
                // comparing, so the check matches that table on later starts.
                manageDB.eTalmevexDbRes dbResult = iDB.ExecuteNonQuery(SQL);

                //成功していればOKする
                switch (dbResult)
                {
                    case manageDB.eTalmevexDbRes.RES_OK:
                    case manageDB.eTalmevexDbRes.RES_NG_EXIST_TABLE:
                        break;
                    default:
                        return false;
                }
            }

            // DB存在確認
            // tbl_pricelist_info
            if (!IsTableExists("tbl_pricelist_info", tableNames))
            {

                // 標準テーブル
                string SQL = "CREATE TABLE tbl_pricelist_info(" +
                    "Order_ID text," +
                    "Order_No_Disp text," +
                    "IP_ADRESS inet," +
               "xmlData text," +
               "createDate timestamp," +
               "updateDate timestamp" +
               ")" +
                   ";";

                // Same common layout as the other per-order tables; a failure here stops before
                // tbl_piece_info and its index.
                manageDB.eTalmevexDbRes dbResult = iDB.ExecuteNonQuery(SQL);
                //成功していればOKする
                switch (dbResult)
                {
                    case manageDB.eTalmevexDbRes.RES_OK:
                    case manageDB.eTalmevexDbRes.RES_NG_EXIST_TABLE:
                        break;
                    default:
                        return false;
                }
            }

            // DB存在確認
            // tbl_piece_info
            if (!IsTableExists("tbl_piece_info", tableNames))
            {

                // 標準テーブル
                string SQL = "CREATE TABLE tbl_piece_info(" +
                    "Order_ID text," +
                    "Order_No_Disp text," +
                    "Piece_ID INT4," +
                    "IP_ADRESS inet," +
               "xmlData text," +
               "createDate timestamp," +
               "updateDate timestamp" +
               ")" +
                   ";";
                // Adds Piece_ID to the common layout. The index created next covers (order_id,
                // piece_id), so this table must exist first, which the order of the blocks
                // ensures.
                manageDB.eTalmevexDbRes dbResult = iDB.ExecuteNonQuery(SQL);

                //成功していればOKする
                switch (dbResult)
                {
                    case manageDB.eTalmevexDbRes.RES_OK:
                    case manageDB.eTalmevexDbRes.RES_NG_EXIST_TABLE:
                        break;
                    default:
                        return false;
                }
            }

            // DB存在確認
            // idx_piece_info
            if (!IsTableExists("idx_piece_info", indexNames))
            {
                // The result of each index statement is ignored, so a failed index never makes the
                // method return false. It is simply tried again on the next start, because the
                // name is still missing from indexNames.
                string SQL = "create index idx_piece_info on tbl_piece_info(order_id,piece_id)";
                iDB.ExecuteNonQuery(SQL);
            }

            // DB存在確認
            // tbl_frame_info
            if (!IsTableExists("tbl_frame_info", tableNames))
            {

                // 標準テーブル
                string SQL = "CREATE TABLE tbl_frame_info(" +
                    "Order_ID text," +
                    "Order_No_Disp text," +
                    "Piece_ID INT4," +
                    "Frame_No INT4," +
                    "IP_ADRESS inet," +
               "xmlData text," +
               "createDate timestamp," +
               "updateDate timestamp" +
               ")" +
                   ";";
                // Adds Piece_ID and Frame_No. The following index covers all three keys.
                manageDB.eTalmevexDbRes dbResult = iDB.ExecuteNonQuery(SQL);

                //成功していればOKする
                switch (dbResult)
                {
                    case manageDB.eTalmevexDbRes.RES_OK:
                    case manageDB.eTalmevexDbRes.RES_NG_EXIST_TABLE:
                        break;
                    default:
                        return false;
                }
            }

            // DB存在確認
            // idx_Frame_info
            if (!IsTableExists("idx_Frame_info", indexNames))
            {
                // "idx_Frame_info" is lowercased to idx_frame_info for the lookup, which matches
                // the lowercase name PostgreSQL stores for this unquoted identifier.
                string SQL = "create index idx_Frame_info on tbl_frame_info(order_id,piece_id,frame_no)";
                iDB.ExecuteNonQuery(SQL);
            }

            // DB存在確認
            // tbl_scanning_info
            if (!IsTableExists("tbl_scanning_info", tableNames))
            {
                // 標準テーブル
                string SQL = "CREATE TABLE tbl_scanning_info(" +
                    "Order_ID text," +
                    "Order_No_Disp text," +
                    "Piece_ID INT4," +
                    "IP_ADRESS inet," +
                "xmlData text," +
                "createDate timestamp," +
                "updateDate timestamp" +
                ")" +
                    ";";
                // Same piece-level layout as tbl_piece_info, with no index of its own.
                manageDB.eTalmevexDbRes dbResult = iDB.ExecuteNonQuery(SQL);

                //成功していればOKする
                switch (dbResult)
                {
                    case manageDB.eTalmevexDbRes.RES_OK:
                    case manageDB.eTalmevexDbRes.RES_NG_EXIST_TABLE:
                        break;
                    default:
                        return false;
                }
            }

            // DB存在確認
            // tbl_APSFilm_Mag_Info
            if (!IsTableExists("tbl_APSFilm_Mag_Info", tableNames))
            {
                // 標準テーブル
                string SQL = "CREATE TABLE tbl_APSFilm_Mag_Info(" +
                    "Order_ID text," +
                    "Order_No_Disp text," +
                    "Piece_ID INT4," +
                    "IP_ADRESS inet," +
                "xmlData text," +
                "createDate timestamp," +
                "updateDate timestamp" +
                ")" +
                    ";";
                // The unquoted mixed-case name is stored as tbl_apsfilm_mag_info, which is what
                // the lowercased lookup above compares against.
                manageDB.eTalmevexDbRes dbResult = iDB.ExecuteNonQuery(SQL);

                //成功していればOKする
                switch (dbResult)
                {
                    case manageDB.eTalmevexDbRes.RES_OK:
                    case manageDB.eTalmevexDbRes.RES_NG_EXIST_TABLE:
                        break;
                    default:
                        return false;
                }
            }

            // DB存在確認
            // tbl_print_info
            if (!IsTableExists("tbl_print_info", tableNames))
            {

                // 標準テーブル
                string SQL = "CREATE TABLE tbl_print_info(" +
                    "Order_ID text," +
                    "Order_No_Disp text," +
                    "Piece_ID INT4," +
                    "Judge_No INT4," +
                    "ReplyNum INT4," +
                    "ReplyAllNum INT4," +
                    "IP_ADRESS inet," +
                 "xmlData text," +
                 "createDate timestamp," +
                 "updateDate timestamp" +
                 ")" +
                     ";";
                // Adds Judge_No, ReplyNum and ReplyAllNum to the piece-level layout. These are
                // three INT4 columns with no index.
                manageDB.eTalmevexDbRes dbResult = iDB.ExecuteNonQuery(SQL);

                //成功していればOKする
                switch (dbResult)
                {
                    case manageDB.eTalmevexDbRes.RES_OK:
                    case manageDB.eTalmevexDbRes.RES_NG_EXIST_TABLE:
                        break;
                    default:
                        return false;
                }
            }

            // DB存在確認
            // tbl_dpof_info
            if (!IsTableExists("tbl_dpof_info", tableNames))
            {

                // 標準テーブル
                string SQL = "CREATE TABLE tbl_dpof_info(" +
                    "Order_ID text," +
                    "Order_No_Disp text," +
                    "Piece_ID INT4," +
                    "IP_ADRESS inet," +
                 "xmlData text," +
                 "createDate timestamp," +
                 "updateDate timestamp" +
                 ")" +
                     ";";
                // Piece-level layout again; a failure here leaves tbl_ics and everything after it
                // uncreated.
                manageDB.eTalmevexDbRes dbResult = iDB.ExecuteNonQuery(SQL);

                //成功していればOKする
                switch (dbResult)
                {
                    case manageDB.eTalmevexDbRes.RES_OK:
                    case manageDB.eTalmevexDbRes.RES_NG_EXIST_TABLE:
                        break;
                    default:
                        return false;
                }
            }

            // DB存在確認
            // tbl_ics
            if (!IsTableExists("tbl_ics", tableNames))
            {

                // 標準テーブル
                string SQL = "CREATE TABLE tbl_ics(" +
                    "Order_ID text," +
                    "Order_No_Disp text," +
                    "Piece_ID INT4," +
                    "Frame_No INT4," +
                    "IP_ADRESS inet," +
               "xmlData text," +
               "createDate timestamp," +
               "updateDate timestamp" +
               ")" +
                   ";";
                // Frame-level layout (Piece_ID and Frame_No), indexed on the three keys by idx_ics
                // below.
                manageDB.eTalmevexDbRes dbResult = iDB.ExecuteNonQuery(SQL);

                //成功していればOKする
                switch (dbResult)
                {
                    case manageDB.eTalmevexDbRes.RES_OK:
                    case manageDB.eTalmevexDbRes.RES_NG_EXIST_TABLE:
                        break;
                    default:
                        return false;
                }
            }

            // DB存在確認
            // idx_ics
            if (!IsTableExists("idx_ics", indexNames))
            {
                // Index on the three keys of tbl_ics. Like the other indexes, its result is not
                // checked.
                string SQL = "create index idx_ics on tbl_ics(order_id,piece_id,frame_no)";
                iDB.ExecuteNonQuery(SQL);
            }

            // DB存在確認
            // tbl_configxml
            if (!IsTableExists("tbl_configxml", tableNames))
            {

                // 標準テーブル
                string SQL = "CREATE TABLE tbl_configxml(" +
                    "Order_ID text," +
                    "Order_No_Disp text," +
                    "IP_ADRESS inet," +
                "xmlData text," +
                "createDate timestamp," +
                "updateDate timestamp" +
                ")" +
                    ";";
                // Order-level common layout with no piece or frame key.
                manageDB.eTalmevexDbRes dbResult = iDB.ExecuteNonQuery(SQL);

                //成功していればOKする
                switch (dbResult)
                {
                    case manageDB.eTalmevexDbRes.RES_OK:
                    case manageDB.eTalmevexDbRes.RES_NG_EXIST_TABLE:
                        break;
                    default:
                        return false;
                }
            }

            // tbl_Print_OutImage_Info
            if (!IsTableExists("tbl_print_outimage_info", tableNames))
            {

                // 標準テーブル
                string SQL = "CREATE TABLE tbl_print_outimage_info(" +
                    "Order_ID text," +
                    "Order_No_Disp text," +
                    "JOB_ID INT4," +
                    "Print_No INT4," +
                    "IP_ADRESS inet," +
                    "xmlData text," +
                    "createDate timestamp," +
                    "updateDate timestamp" +
                    ")" +
                    ";";
                // Keyed by order, JOB_ID and Print_No instead of a piece number. The lookup name
                // is already lowercase, matching the created table.
                manageDB.eTalmevexDbRes dbResult = iDB.ExecuteNonQuery(SQL);

                //成功していればOKする
                switch (dbResult)
                {
                    case manageDB.eTalmevexDbRes.RES_OK:
                    case manageDB.eTalmevexDbRes.RES_NG_EXIST_TABLE:
                        break;
                    default:
                        return false;
                }
            }

            // tbl_SaveImage_Outimage_Info
            if (!IsTableExists("tbl_saveimage_outimage_info", tableNames))
            {

                // 標準テーブル
                string SQL = "CREATE TABLE tbl_saveimage_outimage_info(" +
                    "Order_ID text," +
                    "Order_No_Disp text," +
                    "JOB_ID INT4," +
                    "Media_No INT4," +
                    "IP_ADRESS inet," +
                    "xmlData text," +
                    "createDate timestamp," +
                    "updateDate timestamp" +
                    ")" +
                    ";";
                // Keyed by order, JOB_ID and Media_No. Two indexes follow, one on all three keys
                // and one on order_id alone.
                manageDB.eTalmevexDbRes dbResult = iDB.ExecuteNonQuery(SQL);

                //成功していればOKする
                switch (dbResult)
                {
                    case manageDB.eTalmevexDbRes.RES_OK:
                    case manageDB.eTalmevexDbRes.RES_NG_EXIST_TABLE:
                        break;
                    default:
                        return false;
                }
            }

            // DB存在確認
            // idx_SaveImage_Outimage_Info
            if (!IsTableExists("idx_SaveImage_Outimage_Info", indexNames))
            {
                // Composite index for lookups by order, job and media number.
                string SQL = "create index idx_SaveImage_Outimage_Info on tbl_saveimage_outimage_info(order_id,job_id,media_no)";
                iDB.ExecuteNonQuery(SQL);
            }

            // DB存在確認
            // idx_SaveImage_Outimage_Info2
            if (!IsTableExists("idx_SaveImage_Outimage_Info2", indexNames))
            {
                // Separate single-column index for lookups by order_id only.
                string SQL = "create index idx_SaveImage_Outimage_Info2 on tbl_saveimage_outimage_info(order_id)";
                iDB.ExecuteNonQuery(SQL);
            }

            // tbl_Print_OutImage_LabelIndex_Info
            if (!IsTableExists("tbl_print_outimage_labelindex_info", tableNames))
            {

                // 標準テーブル
                string SQL = "CREATE TABLE tbl_print_outimage_labelindex_info(" +
                    "Order_ID text," +
                    "Order_No_Disp text," +
                    "JOB_ID INT4," +
                    "Print_No INT4," +
                    "IP_ADRESS inet," +
                    "xmlData text," +
                    "createDate timestamp," +
                    "updateDate timestamp" +
                    ")" +
                    ";";
                // Same job/print keyed layout as tbl_print_outimage_info.
                manageDB.eTalmevexDbRes dbResult = iDB.ExecuteNonQuery(SQL);

                //成功していればOKする
                switch (dbResult)
                {
                    case manageDB.eTalmevexDbRes.RES_OK:
                    case manageDB.eTalmevexDbRes.RES_NG_EXIST_TABLE:
                        break;
                    default:
                        return false;
                }
            }

            // DB存在確認
            // order_counter
            if (!IsTableExists("tbl_order_counter", tableNames))
            {

                // 標準テーブル
                string SQL = "CREATE TABLE tbl_order_counter(" +
                    "KeyValue text," +
                    "Order_No_Disp text," +
                    "Piece_ID INT4," +
                    "EachKind text," +
                    "Kind text," +
                    "counter int4," +
                    "Filler1 text," +
                    "Filler2 text," +
                    "Filler3 INT4," +
                    "Filler4 INT4," +
                    "IP_ADRESS inet," +
                    "xmlData text," +
                    "createDate timestamp," +
                    "updateDate timestamp" +
                    ")" +
                    ";";
                // The counter table has the widest layout: KeyValue in place of Order_ID, EachKind
                // and Kind labels, an int4 counter and four Filler columns. Its three indexes
                // below widen step by step over keyvalue, eachkind and kind.
                manageDB.eTalmevexDbRes dbResult = iDB.ExecuteNonQuery(SQL);

                //成功していればOKする
                switch (dbResult)
                {
                    case manageDB.eTalmevexDbRes.RES_OK:
                    case manageDB.eTalmevexDbRes.RES_NG_EXIST_TABLE:
                        break;
                    default:
                        return false;
                }
            }

            // DB存在確認
            // idx_order_counter1
            if (!IsTableExists("idx_order_counter1", indexNames))
            {
                // Index on keyvalue alone.
                string SQL = "create index idx_order_counter1 on tbl_order_counter(keyvalue);";
                iDB.ExecuteNonQuery(SQL);
            }

            // DB存在確認
            // idx_order_counter2
            if (!IsTableExists("idx_order_counter2", indexNames))
            {
                // Index on keyvalue plus eachkind.
                string SQL = "create index idx_order_counter2 on tbl_order_counter(keyvalue,eachkind);";
                iDB.ExecuteNonQuery(SQL);
            }

            // DB存在確認
            // idx_order_counter3
            if (!IsTableExists("idx_order_counter3", indexNames))
            {
                // Index on all three label columns.
                string SQL = "create index idx_order_counter3 on tbl_order_counter(keyvalue,eachkind,kind);";
                iDB.ExecuteNonQuery(SQL);
            }

            // DB存在確認
            // tbl_orderdata
            if (!IsTableExists("tbl_orderdata", tableNames))
            {

                // 標準テーブル
                string SQL = "CREATE TABLE tbl_orderdata(" +
                    "Order_ID text," +
                    "Order_No_Disp text," +
                    "imageSize INT8," +
                    "Filler1 text," +
                    "Filler2 text," +
                    "Filler3 INT4," +
                    "Filler4 INT4," +
                    "IP_ADRESS inet," +
                    "xmlData text," +
                    "createDate timestamp," +
                    "updateDate timestamp" +
                    ")" +
                    ";";
                // imageSize is INT8, so it holds values beyond the INT4 range used for the other
                // numeric columns.
                manageDB.eTalmevexDbRes dbResult = iDB.ExecuteNonQuery(SQL);

                //成功していればOKする
                switch (dbResult)
                {
                    case manageDB.eTalmevexDbRes.RES_OK:
                    case manageDB.eTalmevexDbRes.RES_NG_EXIST_TABLE:
                        break;
                    default:
                        return false;
                }
            }

            // DB存在確認
            // idx_orderdata
            if (!IsTableExists("idx_orderdata", indexNames))
            {
                // Index on order_id only. This block and the next table are still reached if this
                // index fails.
                string SQL = "create index idx_orderdata on tbl_orderdata(order_id);";
                iDB.ExecuteNonQuery(SQL);
            }

            // tbl_Print_OutImage_LabelIndex_Info_Disp
            if (!IsTableExists("tbl_print_outimage_labelindex_info_disp", tableNames))
            {

                // 標準テーブル
                string SQL = "CREATE TABLE tbl_print_outimage_labelindex_info_disp(" +
                    "Order_ID text," +
                    "Order_No_Disp text," +
                    "JOB_ID INT4," +
                    "Print_No INT4," +
                    "IP_ADRESS inet," +
                    "xmlData text," +
                    "createDate timestamp," +
                    "updateDate timestamp" +
                    ")" +
                    ";";
                // Last table. Reaching the end without an early return closes the connection and
                // returns true.
                manageDB.eTalmevexDbRes dbResult = iDB.ExecuteNonQuery(SQL);

                //成功していればOKする
                switch (dbResult)
                {
                    case manageDB.eTalmevexDbRes.RES_OK:
                    case manageDB.eTalmevexDbRes.RES_NG_EXIST_TABLE:
                        break;
                    default:
                        return false;
                }
            }

            // DB切断
            iDB.Close();

            //終わり
            return true;
        }

        // テーブル名存在確認
        private Boolean IsTableExists(string tableName, List<string> tableNames)
        {

            // Only the sought name is lowercased; list entries are compared exactly as stored,
            // with ordinal ==. For example, "idx_Frame_info" becomes "idx_frame_info" and matches
            // only that spelling in the list.
            string strChkTableName = tableName.ToLower();

            // 存在チェック
            for (int i = 0; i < tableNames.Count; i++)
            {
                if (strChkTableName == tableNames[i])
                {
                    return true;
                }
            }

            // No match, or an empty list, returns false, so on an empty database every block above
            // runs its CREATE.
            return false;
        }
        //ザ・オペ起動時チェック用
        //HDの空きチェック
        //*********************************************************************************
        //機能： HDの空きチェック
        //引数：
        //戻り値： true/false
        //***********************************************************************************
        private Boolean checkHDFreeSpace()
        {
            // Stays true unless the user declines at the low-space alert. Drive-type problems
            // throw instead of changing this value.
            Boolean bCheckHDFreeSpace = true;
            // Filled by whichever space check fails, most recently the image drive check when both
            // run.
            string stShortfallSp = string.Empty;
            //イメージファイル合計サイズを取得
            CDiskManagement.m_TotalFileSize = OrderDataAcc.SelectOrderDataImageSum();
            //
            //容量確認(ローカルディスク）
            do
            {
                // Reset on every pass of the retry loop, so after the user frees space and chooses
                // to retry, both drives are judged again from scratch.
                Boolean lFlag = false;
                //
                //インストールフォルダ（ローカルディスク）のチェック
                string PlpPath = CRegAcc.getInstallPath();

                //*    スプリットでPATHを分割し判定行う
                //*    引数(0):ドライブ名
                string[] PlpPath2 = PlpPath.Split('\\');

                // Splitting on backslash makes element 0 the drive, e.g. "C:" from "C:\X\Y". An
                // IOException raised while reading the drive is rethrown as
                // talmevexDriveNotFixedException; other exception types pass through unchanged.
                try
                {
                    System.IO.DriveInfo drv;                  // ドライブ情報

                    // The install drive is checked against the configured HDCheckSize through
                    // IsDrvFSpaceLarge2. A short drive only sets the flag, and the drive type is
                    // still checked next.
                    if (!IsDrvFSpaceLarge2(PlpPath2[0], out drv, ref stShortfallSp))
                    {
                        lFlag = true;
                    }
                    // A drive that is not Fixed, such as removable or network, aborts the startup
                    // check with an exception instead of returning false.
                    if (drv.DriveType != System.IO.DriveType.Fixed)
                    {
                        throw new TalmevexException.talmevexDriveNotFixedException(PlpPath2[0]);
                    }
                }
                catch (System.IO.IOException)
                {
                    throw new TalmevexException.talmevexDriveNotFixedException(PlpPath2[0]);
                }

                //
                //イメージファイルフォルダ（ローカルディスク）のチェック
                //*    スプリットでPATHを分割し判定行う
                //*    引数(0):ドライブ名
                string PlpImage = CCommonConfigXml.getImageFolderPath();
                // The image folder path is split the same way, giving its drive name as element 0.
                string[] PlpImage2 = PlpImage.Split('\\');

                try
                {
                    // The image drive is checked only when the install drive passed and the two
                    // drive names differ ignoring case. For example, "C:" against "c:" is skipped,
                    // because the install-drive check already covered it. "D:" is checked against
                    // the sysParam minimum from IsDrvFSpaceLarge.
                    System.IO.DriveInfo drvImage;                  // ドライブ情報

                    //JLPと異なるドライブの時は判定チェック行う
                    if ((!lFlag) && (PlpPath2[0].ToUpper() != PlpImage2[0].ToUpper()))
                    {
                        if (!IsDrvFSpaceLarge(PlpImage2[0], out drvImage, ref stShortfallSp))
                        {
                            lFlag = true;
                        }
                        // IsDrvFSpaceLarge returns a null driveInfo when reading the drive throws.
                        // That case is reported the same way as a non-fixed drive.
                        if (drvImage != null)
                        {
                            if (drvImage.DriveType != System.IO.DriveType.Fixed)
                            {
                                throw new TalmevexException.talmevexDriveNotFixedException(PlpImage2[0]);
                            }
                        }
                        else
                        {
                            throw new TalmevexException.talmevexDriveNotFixedException(PlpImage2[0]);
                        }
                    }
                }
                catch (System.IO.IOException)
                {
                    throw new TalmevexException.talmevexDriveNotFixedException(PlpImage2[0]);
                }
                // On a shortfall, alert 15002 is shown and this thread waits for its answer. A
                // false answer ends the loop with false; any other answer repeats both checks.
                // When no drive is short, the loop exits with true.
                if (lFlag)
                {
                    //空き容量不足アラートを表示
                    CtrlCommon.DispErrorAttention(15002u, 0u);
                    // WaitOne blocks the calling thread with no timeout until the alert side
                    // releases the semaphore. ErrAttn15002SemaphoreResult must already hold the
                    // answer at that point.
                    commonGlobal.ErrAttn15002Semaphore.WaitOne();
                    if (commonGlobal.ErrAttn15002SemaphoreResult == false)
                    {
                        bCheckHDFreeSpace = false;
                        break;
                    }
                }
                else
                {
                    break;
                }

            } while (true);

            // False only when the user declined at the alert; all other failures leave by
            // exception.
            return bCheckHDFreeSpace;
        }

        // 機能説明
        //   ipaddress重複がないかチェックする

        // 引数
        //   なし

        // 戻り値
        //   なし

        // 備考
        public void ipadressDuplicationCheck()
        {
            //SmartLabの場合はスルーする。
            if (RunningMode.IsEZLabMode() == true)
            {
                // In this running mode the printer list is neither read nor rewritten.
                return;
            }
            //SmartManagerの場合はスルーする。
            if (RunningMode.IsEZSMMode() == true)
            {
                return;
            }
            // apcmXml is filled from the all-printer information file, and outputPrintMasterFlag
            // records whether anything was removed and must be saved.
            ALLPRNXML apcmXml;
            bool outputPrintMasterFlag = false;

            // APCM情報(全プリンタ情報)読込
            XmlAccess.XMLFile2Struct(CRegAcc.getAllPrinterInfoPath(), out apcmXml);
            // After each removal both loops are left and the scan restarts from index 0, because
            // RemoveAt shifts the later entries. The do-while ends after a full pass removes
            // nothing.
            bool loop;
            do
            {
                loop = false;

                // プリンタ
                for (int i = 0; i < apcmXml.m_VPrinters_Info.Count; i++)
                {
                    // プリンタインフォがユニット情報を持たない場合(削除対象判定)
                    if (apcmXml.m_VPrinters_Info[i].m_VUnitNo.Count == 0)
                    {
                        bool findFlag = false;
                        // プリンタインフォからユニット情報を持つインフォを参照して
                        // IPアドレスの比較を行い、ユニットを持たないプリンタインフォを削除
                        for (int j = 0; j < apcmXml.m_VPrinters_Info.Count; ++j)
                        {
                            // Only the first IP address of each entry is compared, so every entry
                            // needs at least one address. Since entry i has no units, j == i never
                            // matches. Entries whose m_FIF_Kind is 4 are never removed. Example: A
                            // (no units, kind 1) and B (2 units) share an address, so A is removed
                            // and the next pass finds nothing more.
                            if (apcmXml.m_VPrinters_Info[i].m_VIPAddress[0] == apcmXml.m_VPrinters_Info[j].m_VIPAddress[0] &&
                                apcmXml.m_VPrinters_Info[j].m_VUnitNo.Count > 0 && apcmXml.m_VPrinters_Info[i].m_FIF_Kind != 4)
                            {
                                apcmXml.m_VPrinters_Info.RemoveAt(i);
                                outputPrintMasterFlag = true;
                                loop = true;
                                findFlag = true;
                                break;
                            }
                        }

                        if (findFlag == true)
                        {
                            break;
                        }
                    }
                }
            } while (loop);

            // プリンタ情報のIPアドレス重複があった場合は情報を変更する
            if (outputPrintMasterFlag == true)
            {
                // The printer file is rewritten only when at least one entry was removed;
                // otherwise it is left as read.
                ALLPRNXMLMan.set(apcmXml);
            }

        }

        // 機能説明
        //   非表示になるプリンタと用紙を引き受けた注文オーダーを一時リストに追加する

        // 引数
        //   tOrderData orderData       - 注文オーダー
        //   int        printInfoNo     - プリンタ情報(APCMの各プリンタ機)
        //   int        paperInfoNo     - 用紙情報(各プリンタの用紙)
        //   ALLPRNXML  apcmXmlStruct   - プリンタ構成情報
        // 戻り値
        //   なし
        public static void AddDispPrinterAndPaper(ref tOrderData orderData, Int32 printInfoNo, Int32 paperInfoNo, ALLPRNXML apcmXmlStruct)
        {
            // Looks up the first custom machine-type name of the printer and the paper name by
            // index. Any exception, such as an index out of range, is logged to outimageCreateLog
            // and swallowed, leaving the order unchanged.
            try
            {
                string printerName = apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VCustom_MachineTypeName[0];
                string paperName = apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VPaper_Info[paperInfoNo].m_FPaperName;
                // Passes the two names to the string overload, which does the duplicate check and
                // the add.
                AddDispPrinterAndPaper(ref orderData, printerName, paperName);
            }
            catch (Exception ex)
            {
                CCommonLog.outimageCreateLog.LogToMemory((Int32)eTalmevexLogLevel.INF, "AddDispPrinterAndPaper() : " +
                    "talmevexOrderStateMachineException : " + ex.Message + " : " + ex.GetType());
                CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, ex.StackTrace);
            }

        }

        // 機能説明
        //   表示するプリンタと用紙の重複がないかをチェックし、重複がない場合は注文オーダーに追加する

        // 引数
        //   tOrderData orderData       - 注文オーダー
        //   TString    printerName     - プリンタ名
        //   TString    paperName       - 用紙名
        //
        // 戻り値
        //   なし
        public static void AddDispPrinterAndPaper(ref tOrderData orderData, string printerName, string paperName)
        {
            // Reused for the paper list after being reset below, so the printer result does not
            // leak into the paper check.
            bool findFlag = false;

            // An empty name is skipped, and printer and paper are handled independently. Example:
            // Output ["P1"] and paper ["A"]; a call with ("P1", "B") leaves Output unchanged and
            // makes paper ["A", "B"].
            if (printerName != string.Empty)
            {
                for (int i = 0; i < orderData.dispData.Output.Count; ++i)
                {
                    if (orderData.dispData.Output[i] == printerName)
                    {
                        findFlag = true;
                        break;
                    }
                }

                if (findFlag == false)       // 重複なし
                {
                    // New names go to the end, so the list keeps first-seen order.
                    orderData.dispData.Output.Add(printerName);
                }
            }
            if (paperName != string.Empty)
            {
                findFlag = false;
                for (int i = 0; i < orderData.dispData.paper.Count; ++i)
                {
                    if (orderData.dispData.paper[i] == paperName)
                    {
                        findFlag = true;
                        break;
                    }
                }

                if (findFlag == false)       // 重複なし
                {
                    orderData.dispData.paper.Add(paperName);
                }
            }
        }

        //機能説明
        //  表示するIPアドレスの重複がないかをチェックし、重複がない場合は注文オーダーへ追加する

        //引数
        //  tOrderData orderData       - 注文オーダー
        //  String     ipAddress       - IPアドレス
        //
        //戻り値
        //  なし
        public static void AddDispIpAddress(ref tOrderData orderData, String ipAddress)
        {
            // An empty list takes the direct add; a non-empty list is scanned first. Either way an
            // address is added only if absent. Unlike the printer overload there is no
            // empty-string skip, so an empty address is also stored once.
            if (orderData.dispData.ipAddress.Count > 0)
            {
                Boolean findFlag = false;
                //ipアドレス重複チェック
                for (int i = 0; i < orderData.dispData.ipAddress.Count; ++i)
                {
                    if (orderData.dispData.ipAddress[i] == ipAddress)
                    {
                        findFlag = true;
                        break;
                    }
                }

                if (findFlag == false)       // 重複なし
                {
                    orderData.dispData.ipAddress.Add(ipAddress);
                }
            }
            else
            {
                orderData.dispData.ipAddress.Add(ipAddress);
            }
        }
        //
        // 機能説明
        //   画像合成の状態から、OrderIDとその状態を分けて取得する。

        // 引数
        //   tWholeData wholeData             - wholeData
        //   Array      Order_IDs              - OrderIDリスト(注文IDリスト)
        //   Array      status                 - 画像合成が完了したかどうか(プリントの合成中かどうか？)

        // 戻り値
        //   なし
        public static void MakePrintOutImageList(tWholeData wholeData, out List<string> Order_IDs, out List<bool> status)
        {

            // Fresh lists are created on every call. They stay parallel, so index i in both lists
            // describes printOutImage[i].
            Order_IDs = new List<string>();
            status = new List<bool>();

            for (int i = 0; i < wholeData.printOutImage.Count; ++i)
            {
                // Order IDs are not de-duplicated; an order with several print entries appears
                // once per entry, each with its own status.
                Order_IDs.Add(wholeData.printOutImage[i].Order_ID);
                //合成が終わったかをチェック
                if (wholeData.printOutImage[i].state == eWholeDataState.WHOLEDATA_OUTIMAGE_PRINT_END)
                {
                    // Only WHOLEDATA_OUTIMAGE_PRINT_END counts as finished; every other state is
                    // reported as false.
                    status.Add(true);
                }
                else
                {
                    status.Add(false);
                }
            }
        }

        // 機能説明
        //   画像合成の状態から、OrderIDと合成状態を分けて取得する。

        // 引数
        //   tWholeData wholeData              - wholeData
        //   Array      Order_IDs              - OrderIDリスト
        //   Array      status                 - 画像合成が完了したかどうか

        // 戻り値
        //   なし
        public static void MakeMediaOutImageList(tWholeData wholeData, out List<string> Order_IDs, out List<bool> status)
        {
            // Same parallel-list rule as MakePrintOutImageList, built from mediaOutImage instead.
            Order_IDs = new List<string>();
            status = new List<bool>();

            for (int i = 0; i < wholeData.mediaOutImage.Count; ++i)
            {
                Order_IDs.Add(wholeData.mediaOutImage[i].Order_ID);
                //合成が終わったかをチェック
                if (wholeData.mediaOutImage[i].state == eWholeDataState.WHOLEDATA_OUTIMAGE_SAVE_END)
                {
                    // Only WHOLEDATA_OUTIMAGE_SAVE_END counts as finished for media output.
                    status.Add(true);
                }
                else
                {
                    status.Add(false);
                }
            }
        }

        //  writeBootLogメソッド
        //	機　能： ザ・オペレーション起動時のログ出力
        //	引　数： int		logLevel      ログレベル
        //          string		message       書き出す文字列
        //	戻り値： なし

        private void writeBootLog(Int32 logLevel, string mes)
        {
            // Writes to the in-memory order log; createNewTable2 uses it for its step markers.
            m_OrderLog.LogToMemory(logLevel, mes);
        }

        // 機能説明
        //   指定されたドライブの空き容量が既定値を超えているかをチェックする

        // 引数
        //   checkDrive                       - ドライブ名
        //   driveInfo                        - ドライブ情報
        //   stShortfallSp                    - 不足容量
        // 戻り値
        //   true/false
        public static Boolean IsDrvFSpaceLarge(string checkDrive, out System.IO.DriveInfo driveInfo, ref string stShortfallSp)
        {
            // The try covers building DriveInfo and reading its free space. The configured minimum
            // in GB is cast to long before multiplying, so 3 becomes 3 × 1024³ = 3221225472 bytes
            // without unsigned overflow. Free space equal to the minimum already counts as short.
            try
            {
                //指定されたドライブの情報を取得
                driveInfo = new System.IO.DriveInfo(checkDrive);

                //設定された下限容量を算出する （GB単位で設定）
                long FreeSpaceMin = (long)GetMinFreeSpace() * 1024 * 1024 * 1024;

                //ドライブの空き容量と比較して条件を満たした場合
                if (driveInfo.AvailableFreeSpace <= FreeSpaceMin)
                {
                    //不足容量を取得
                    stShortfallSp = GetShortfallCapacity(driveInfo.AvailableFreeSpace, FreeSpaceMin);
                    //ログ出力
                    CCommonLog.ctrCommonLog.LogToMemory((Int32)eTalmevexLogLevel.ERR,
                                                        String.Format("IsDrvFSpaceLarge()  checkDrive : {0},  DriveFreeSpace : {1},  MinFreeSpace : {2}, ShortfallCapacity : {3}",
                                                                        checkDrive, driveInfo.AvailableFreeSpace, FreeSpaceMin, stShortfallSp));
                    // On a shortfall, driveInfo is set and stShortfallSp holds the formatted gap.
                    // Callers read the string only after a false result.
                    return false;
                }
            }
            catch (Exception ex)
            {
                CCommonLog.ctrCommonLog.LogToMemory((Int32)eTalmevexLogLevel.INF, String.Format("IsDrvFSpaceLarge()  Exception"));
                CCommonLog.ctrCommonLog.LogToMemory((Int32)eTalmevexLogLevel.INF, String.Format("Message : {0}", ex.Message));
                CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, ex.StackTrace);
                // On any exception, driveInfo is null and the method still returns true. Callers
                // must therefore check for null before reading DriveType.
                driveInfo = null;
            }

            //主処理成功終了
            return true;
        }
        // 機能説明
        //   設定されたHDチェック容量を指定されたドライブの空き容量が超えているかをチェックする関数
        //プロパティ上の空き容量と異なる容量を元にでアラートが表示されるための
        //対策関数を作成


        // 引数
        //   checkDrive                       - ドライブ名
        //   driveInfo                        - ドライブ情報
        //   stShortfallSp                    - 不足容量
        // 戻り値
        //   true/false
        public static Boolean IsDrvFSpaceLarge2(string checkDrive, out System.IO.DriveInfo driveInfo, ref string stShortfallSp)
        {
            // Same check as IsDrvFSpaceLarge, except the minimum in GB comes from
            // CCommonCtrlConfig.contConfig.Debug.HDCheckSize instead of sysParam. checkHDFreeSpace
            // uses it for the install drive.
            try
            {
                //指定されたドライブの情報を取得
                driveInfo = new System.IO.DriveInfo(checkDrive);

                //設定されたHDチェック容量（GB単位）から下限容量を算出する
                Int64 FreeSpaceMin = CCommonCtrlConfig.contConfig.Debug.HDCheckSize * 1024L * 1024L * 1024L;

                //'ドライブの空き容量と比較して条件を満たした場合
                if (driveInfo.AvailableFreeSpace <= FreeSpaceMin)
                {
                    //不足容量を取得
                    stShortfallSp = GetShortfallCapacity(driveInfo.AvailableFreeSpace, FreeSpaceMin);
                    //ログ出力
                    CCommonLog.ctrCommonLog.LogToMemory((Int32)eTalmevexLogLevel.ERR,
                                                        String.Format("IsDrvFSpaceLarge()  checkDrive : {0},  DriveFreeSpace : {1},  MinFreeSpace : {2}, ShortfallCapacity : {3}",
                                                                        checkDrive, driveInfo.AvailableFreeSpace, FreeSpaceMin, stShortfallSp));
                    // False means available space is at or below HDCheckSize GB; the shortfall
                    // string is set before returning.
                    return false;
                }
            }
            catch (Exception e)
            {
                CCommonLog.ctrCommonLog.LogToMemory((Int32)eTalmevexLogLevel.INF, String.Format("IsDrvFSpaceLarge()  Exception"));
                CCommonLog.ctrCommonLog.LogToMemory((Int32)eTalmevexLogLevel.INF, String.Format("Message : {0}", e.Message));
                CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, e.StackTrace);
                // As in IsDrvFSpaceLarge, an exception yields a null driveInfo and a true result.
                driveInfo = null;
            }

            //主処理成功終了
            return true;

        }

        //機能説明
        //  不足容量を取得する関数

        //引数
        //  compFreeSpace   - 比較空き容量
        //  freeSpace       - ドライブの空き容量
        //
        //戻り値
        //  不足容量
        private static string GetShortfallCapacity(Int64 compFreeSpace, Int64 freeSpace)
        {
            string shortfallCapacity;

            try
            {
                //差分の容量を求める
                double disSp;
                // The absolute difference is taken, so the argument order does not matter. Callers
                // pass (available, minimum) or (image size, maximum).
                if (freeSpace > compFreeSpace)
                {
                    disSp = freeSpace - compFreeSpace;
                }
                else
                {
                    disSp = compFreeSpace - freeSpace;
                }

                //割り当てられている容量が多いので細かく判定を行う
                double kbyte = (double)disSp / 1024 / 1024 / 1024;
                double mbyte = (double)disSp / 1024 / 1024;
                double gbyte = (double)disSp / 1024;

                // kbyte divides by 1024 three times and is labelled GByte, mbyte by 1024 twice
                // (MByte), and gbyte once (KByte). The first value of at least 1 picks the unit.
                // Example: a gap of 536870912 gives 0.5, then 512, so the result is "512MByte".
                if (kbyte >= 1)
                {
                    // ToString("") is the general format in the current culture, so the decimal
                    // separator follows the machine's culture. Example: a gap of 1610612736 gives
                    // "1.5GByte" in a culture that uses a point.
                    shortfallCapacity = (ToRoundUp(kbyte, 2)).ToString("") + "GByte";
                }
                else if (mbyte >= 1)
                {
                    shortfallCapacity = (ToRoundUp(mbyte, 2)).ToString("") + "MByte";
                }
                else if (gbyte >= 1)
                {
                    shortfallCapacity = (ToRoundUp(gbyte, 2)).ToString("") + "KByte";
                }
                else
                {
                    // Gaps under 1024 bytes are shown in bytes. Available space exactly equal to
                    // the minimum gives a gap of 0 and "0Byte".
                    shortfallCapacity = (ToRoundUp(disSp, 2)).ToString("") + "Byte";
                }
            }
            catch (Exception ex)
            {
                CCommonLog.ctrCommonLog.LogToMemory((Int32)eTalmevexLogLevel.INF, String.Format("GetShortfallCapacity()  Exception"));
                CCommonLog.ctrCommonLog.LogToMemory((Int32)eTalmevexLogLevel.INF, String.Format("Message : {0}", ex.Message));
                CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, ex.StackTrace);
                // On an exception the caller receives an empty string rather than a size.
                shortfallCapacity = String.Empty;
            }

            return shortfallCapacity;
        }

        //機能説明
        //小数点以下を切り上げる
        public static double ToRoundUp(double dValue, int iDigits)
        {
            // Zero is returned as given.
            if (dValue == 0.0)
            {
                return dValue;
            }
            // Scales by 10^iDigits, takes the ceiling and scales back. Example: (1.234, 2) gives
            // 123.4, then 124, then 1.24. Negative values move toward zero: -1.234 becomes -1.23.
            double tmpDigits = Math.Pow(10, (double)iDigits);
            return Math.Ceiling(dValue * tmpDigits) / tmpDigits;
        }

        // 機能説明
        //   引数で指定された容量を指定されたドライブの空き容量が超えているかをチェックする関数

        // 引数
        //   maxImgSize             - 最大のイメージサイズのピースサイズ
        //   imgSize                - 出力イメージサイズ
        //   stShortfallSp          - 不足容量
        //   drive                  - ドライブ
        // 戻り値
        //   true/false
        public static Boolean IsOverImgSize(Int64 maxImgSize, Int64 imgSize, ref string stShortfallSp, ref string drive)
        {
            // The image size is checked first and the image drive second. drive is written only
            // when the drive check fails, so an unchanged drive value means the size limit caused
            // a false result.
            try
            {
                //引数で取得した容量チェック
                if (imgSize > maxImgSize)
                {
                    //imgSizeのほうが離れれば
                    stShortfallSp = GetShortfallCapacity(imgSize, maxImgSize);
                    //ログ出力
                    CCommonLog.ctrCommonLog.LogToMemory((Int32)eTalmevexLogLevel.DEBUG,
                                                        String.Format("IsOverImgSize()  imgSize : {0},  maxImgSize : {1},  ShortfallCapacity : {2}",
                                                                        imgSize, maxImgSize, stShortfallSp));
                    // The shortfall here is the excess over the limit. Example: 3145728 against
                    // 2097152 leaves 1048576, formatted as "1MByte".
                    return false;
                }

                //IMGが存在するドライブの空き容量をチェック
                string imagePath = CCommonConfigXml.getImageFolderPath();
                string[] PlpImage = imagePath.Split('\\');

                System.IO.DriveInfo drvInfo;
                // The image drive uses the sysParam minimum. If reading the drive throws inside
                // IsDrvFSpaceLarge, that call returns true and this check passes.
                if (!IsDrvFSpaceLarge(PlpImage[0], out drvInfo, ref stShortfallSp))
                {
                    drive = PlpImage[0];
                    //ログ出力
                    CCommonLog.ctrCommonLog.LogToMemory((Int32)eTalmevexLogLevel.DEBUG,
                                                        String.Format("IsOverImgSize()  Drive : {0},  ShortfallCapacity : {1}",
                                                                        drive, stShortfallSp));
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and the method falls through to return true.
                CCommonLog.ctrCommonLog.LogToMemory((Int32)eTalmevexLogLevel.INF, String.Format("IsOverImgSize()  Exception"));
                CCommonLog.ctrCommonLog.LogToMemory((Int32)eTalmevexLogLevel.INF, String.Format("Message : {0}", ex.Message));
                CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, ex.StackTrace);
            }

            //主処理成功終了
            return true;

        }

        // 機能説明
        //   ドライブの空き容量の下限値の取得

        // 引数
        //   なし
        // 戻り値
        //    返却値：空き容量の下限値(sysParam.iniに記載のGB単位)
        //
        public static uint GetMinFreeSpace()
        {

            //sysParam.iniの空き容量下限値の値が取得できなかったときは、既定値｢3GB｣を使用
            uint defaultValue = 3;
            // The fallback is 3 GB, used when the sysParam ini file does not exist or reading it
            // throws.
            uint MinFreeSpace = defaultValue;
            try
            {
                //sysParam.iniの空き容量下限値取得
                if (System.IO.File.Exists(CRegAcc.getSysParamIni()))
                {
                    // The default is also passed to the profile read, and the ini path is looked
                    // up again for the read itself.
                    MinFreeSpace = CTalmevexWin32API.GetPrivateProfileInt(HD_SECTION, HD_KEY, (int)defaultValue, CRegAcc.getSysParamIni());
                }

            }
            catch (Exception ea)
            {
                CCommonLog.ctrCommonLog.LogToMemory((Int32)eTalmevexLogLevel.INF, String.Format("GetMinFreeSpace()  Exception"));
                CCommonLog.ctrCommonLog.LogToMemory((Int32)eTalmevexLogLevel.INF, String.Format("Message : {0}", ea.Message));
                CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, ea.StackTrace);
            }

            return MinFreeSpace;
        }
        //
        // 機能説明
        //   JLPと画像フォルダの格納先ドライブが同一かチェック
        //
        //     同一 →True
        //     異なる→False
        //
        // 引数
        //   なし
        // 戻り値
        //   true/false
        public static Boolean IsSameDrive()
        {
            // Stays false unless both paths resolve to the same DriveInfo.Name. An exception also
            // leaves false, so the caller then treats the drives as different.
            Boolean isSameDrive = false;

            try
            {
                //JLPフォルダ
                string PlpPath = CRegAcc.getInstallPath();

                //イメージファイルフォルダ
                string imagePath = CCommonConfigXml.getImageFolderPath();

                //同一ドライブの場合
                if (new System.IO.DriveInfo(PlpPath).Name == new System.IO.DriveInfo(imagePath).Name)
                {
                    // The drive names are compared with exact string equality.
                    isSameDrive = true;
                }
            }
            catch (Exception eaa)
            {
                CCommonLog.ctrCommonLog.LogToMemory((Int32)eTalmevexLogLevel.INF, String.Format("IsSameDrive()  Exception"));
                CCommonLog.ctrCommonLog.LogToMemory((Int32)eTalmevexLogLevel.INF, String.Format("Message : {0}", eaa.Message));
                CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, eaa.StackTrace);
            }

            return isSameDrive;
        }


    }
}
