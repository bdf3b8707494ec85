extern alias ctl;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml;
using Npgsql;
using Xunit;
using ctl::ZENROTIX.Controller.Common;
using ctl::ZENROTIX.Controller.Common.XMLACC;
using ctl::ZENROTIX.Controller.ManageOrder;
using ctl::ZENROTIX.DB;
using ctl::ZENROTIX.DB.manageOrder;
using ClickData = ctl::ZENROTIX.DB.manageEZiSClickData.manageEZiSClickData;
using TotalData = ctl::ZENROTIX.DB.manageTotalData.manageTotalData;
using TotalIndexPrint = ctl::ZENROTIX.DB.manageTotalData.tTotalIndexPrintData;

namespace Tests
{
    // A scratch database per test class (ZENROTIX_DATABASE points the controller's connections at it), in the
    // controller's install of ControllerHome (CommonTests.cs: Bin as working folder, its settings, registry and logs),
    // with the image keeping drive of Config.xml in a temp dir.
    public class ControllerDb : IDisposable
    {
        public readonly string Dir = TestSupport.NewTempDir();
        readonly List<string> databases = new List<string>();
        public readonly string Main;
        readonly IDisposable bin;
        readonly List<string> drive, oldDrive;

        public ControllerDb()
        {
            ControllerHome.Touch();
            bin = ControllerHome.Enter();
            drive = CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_VImg_Keeping_Drive;
            oldDrive = new List<string>(drive);
            try
            {
                drive.Clear();
                drive.Add(Dir);
                Main = NewDatabase();
                Use(Main);
                Assert.True(Boot());
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        public string NewDatabase()
        {
            string name = "zr_dbtest_" + Guid.NewGuid().ToString("N").Substring(0, 12);
            Admin("create database " + name);
            databases.Add(name);
            return name;
        }

        public void Use(string name) { Environment.SetEnvironmentVariable("ZENROTIX_DATABASE", name); }

        // What the controller's boot thread does to the database (MainControl.12.cs, 10.cs): createNewTable2, the
        // Click tables, then manageTotalData, which creates its own.
        public static bool Boot()
        {
            MainControl main = (MainControl)FormatterServices.GetUninitializedObject(typeof(MainControl));
            typeof(MainControl).GetField("m_OrderLog", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(main, CCommonLog.dbLog);
            bool created = (bool)typeof(MainControl).GetMethod("createNewTable2", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, null);
            bool click = new ClickData().createTable_EZiS_Click_DB();
            new TotalData();
            return created && click;
        }

        static void Admin(string sql)
        {
            using (NpgsqlConnection conn = new NpgsqlConnection("Host=localhost;Port=5432;Database=postgres;Username=postgres;Pooling=false"))
            {
                conn.Open();
                using (NpgsqlCommand cmd = new NpgsqlCommand(sql, conn)) cmd.ExecuteNonQuery();
            }
        }

        // Reads the scratch database directly, beside the code under test.
        public DataTable Query(string sql)
        {
            DataTable dt = new DataTable();
            string db = Environment.GetEnvironmentVariable("ZENROTIX_DATABASE");
            using (NpgsqlConnection conn = new NpgsqlConnection("Host=localhost;Port=5432;Database=" + db + ";Username=postgres;Pooling=false"))
            using (NpgsqlDataAdapter adapter = new NpgsqlDataAdapter(sql, conn))
                adapter.Fill(dt);
            return dt;
        }

        public object Scalar(string sql)
        {
            DataTable dt = Query(sql);
            return dt.Rows.Count == 0 ? null : dt.Rows[0][0];
        }

        public void Dispose()
        {
            bin.Dispose();
            drive.Clear();
            drive.AddRange(oldDrive);
            Environment.SetEnvironmentVariable("ZENROTIX_DATABASE", null);
            NpgsqlConnection.ClearAllPools();
            foreach (string name in databases) Admin("drop database if exists " + name + " with (force)");
        }
    }

    // Issue 9: the controller's database (004) as the controller calls it, on a scratch database.
    public class DBTests : IClassFixture<ControllerDb>
    {
        readonly ControllerDb db;

        public DBTests(ControllerDb db) { this.db = db; }

        static readonly string[] BootTables =
        {
            "tbl_order_info", "tbl_order_info_wgpos", "tbl_print_ch_settings", "tbl_customer_info", "tbl_pricelist_info",
            "tbl_configxml", "tbl_piece_info", "tbl_scanning_info", "tbl_apsfilm_mag_info", "tbl_dpof_info", "tbl_frame_info",
            "tbl_ics", "tbl_print_info", "tbl_print_outimage_info", "tbl_print_outimage_labelindex_info",
            "tbl_print_outimage_labelindex_info_disp", "tbl_saveimage_outimage_info", "tbl_order_counter", "tbl_orderdata",
            "tbl_total_base", "tbl_total_print", "tbl_total_inputmediaextra", "tbl_total_indexprint", "tbl_total_labelindexprint",
            "tbl_total_pricingsheetprint", "tbl_total_testprint", "tbl_system_info", "tbl_start_click", "tbl_print_info_for_click"
        };

        string Count(string table) { return db.Scalar("select count(*) from " + table).ToString(); }

        [Fact]
        public void Boot_creates_the_tables_on_an_empty_database_and_finds_them_on_the_second_start()
        {
            string name = db.NewDatabase();
            db.Use(name);
            try
            {
                Assert.True(ControllerDb.Boot());
                string tables = "select count(*) from information_schema.tables where table_schema='public' and table_name in ('" + string.Join("','", BootTables) + "')";
                Assert.Equal(BootTables.Length.ToString(), db.Scalar(tables).ToString());
                Assert.Equal("15", db.Scalar("select count(*) from pg_indexes where schemaname='public'").ToString());
                Assert.Equal("3", Count("tbl_total_base"));
                Assert.Equal("1", Count("tbl_start_click"));

                Assert.True(ControllerDb.Boot());
                Assert.Equal(BootTables.Length.ToString(), db.Scalar(tables).ToString());
                Assert.Equal("3", Count("tbl_total_base"));
                Assert.Equal("1", Count("tbl_start_click"));
                Assert.Equal("1", Count("tbl_system_info"));
            }
            finally
            {
                db.Use(db.Main);
            }
        }

        // A command_order.XML as the order's source host writes it (read by 018 ObserveFolder into saveCommandOrder).
        string OrderFile(string orderId, uint printType, string frameSettingFile)
        {
            NHF_Plus_Order_Info order = new NHF_Plus_Order_Info();
            order.m_FOrder_ID = orderId;
            order.m_FOrder_No_Disp = "N" + orderId;
            order.m_VSrc_Host_Name = new List<string> { @"\\lab-pc\orders\in" };
            PrintCH_Settings pch = new PrintCH_Settings();
            pch.m_FPrintChNo = 2;
            pch.m_FPrinttype = printType;
            if (frameSettingFile != null) pch.m_FPrint_Setting.m_VFrameSettingFilePath.Add(frameSettingFile);
            order.m_VPrintCH_Settings = new List<PrintCH_Settings> { pch };
            order.m_VCustomer_Info = new List<Customer_Info> { new Customer_Info { m_FName = "" } };
            string path = Path.Combine(db.Dir, orderId + ".xml");
            XmlAccess.XMLStruct2File(order, path);
            return path;
        }

        string SaveOrder(manageOrderData data, uint printType = 1, string frameSettingFile = null)
        {
            string orderId = "o" + Guid.NewGuid().ToString("N").Substring(0, 10);
            commandOrderXmlData order;
            PrintCH_Settings pch;
            CONFIGXML config;
            Assert.Equal(orderId, data.saveCommandOrder(OrderFile(orderId, printType, frameSettingFile), out order, out pch, out config));
            return orderId;
        }

        [Fact]
        public void An_order_without_a_customer_name_is_saved_and_read_back()
        {
            manageOrderData data = new manageOrderData();
            string orderId = SaveOrder(data);

            Order_Info info;
            Assert.True(data.selectOrder_InfoToStruct(orderId, out info));
            Assert.Equal("N" + orderId, info.m_FOrder_No_Disp);
            Assert.Equal(@"\\lab-pc\orders\in", info.m_VSrc_Host_Name[0]);
            string found = null;
            Assert.True(data.IsExistOrderNo("N" + orderId, ref found));
            Assert.Equal(orderId, found);
            DataTable row = db.Query("select name, updatedate is not null from tbl_order_info where order_id='" + orderId + "'");
            Assert.Equal("", row.Rows[0][0]);
            Assert.Equal(true, row.Rows[0][1]);
            PrintCH_Settings pch = new PrintCH_Settings();
            Assert.True(data.selectPrintCH_SettingsToStruct(orderId, ref pch));
            Assert.Equal(2u, pch.m_FPrintChNo);
            data.closeDB();
        }

        [Fact]
        public void A_frame_saves_its_piece_frame_and_print_info_and_they_read_back()
        {
            manageOrderData data = new manageOrderData();
            string orderId = SaveOrder(data);
            // The acquired frame as 018 AcquireImage hands it on: a command_frame XML and the frame's images in newFolderPath.
            string incoming = Path.Combine(db.Dir, "in-" + orderId);
            Directory.CreateDirectory(incoming);
            File.WriteAllText(Path.Combine(incoming, "t0001.jpg"), "thumbnail");
            NHF_Plus_Piece_Info piece = new NHF_Plus_Piece_Info();
            piece.m_FOrder_ID = orderId;
            piece.m_FOrder_No_Disp = "N" + orderId;
            piece.m_FPiece_ID = 1;
            piece.m_FFrame_Amount = 1;
            Frame_Info frame = new Frame_Info();
            frame.m_FFrame_No = 1;
            frame.m_FOriginal_Image_Source.m_FFile_Path = @"E:\DCIM\0001.jpg";
            frame.m_FOriginal_Image_Source.m_VThumbnail_Image_Path = new List<string> { @"E:\DCIM\t0001.jpg" };
            frame.m_VGui_Info.Add(new Gui_Info());
            piece.m_VFrame_Info = new List<Frame_Info> { frame };
            string pieceFile = Path.Combine(incoming, "command_frame.xml");
            XmlAccess.XMLStruct2File(piece, pieceFile);
            commandFrameXmlData frameData = new commandFrameXmlData();
            frameData.newFolderPath = incoming;
            string guid = "", blkPath = "";

            data.saveCommandFrame(pieceFile, eAcquireItemMedia.MEDIA_CD, ref frameData, new PrintCH_Settings(), CCommonConfigXml.configXml, ref guid, ref blkPath);

            Piece_Info savedPiece = new Piece_Info();
            string noDisp;
            Assert.True(data.selectPiece_InfoToStruct(orderId, 1, out noDisp, ref savedPiece));
            Assert.Equal("N" + orderId, noDisp);
            Assert.Equal(1u, savedPiece.m_FFrame_Amount);
            Frame_Info savedFrame = new Frame_Info();
            Assert.True(data.selectFrameInfoToStruct(orderId, 1, 1, ref savedFrame));
            string thumbnail = savedFrame.m_FOriginal_Image_Source.m_VThumbnail_Image_Path[0];
            Assert.Contains(orderId, thumbnail);
            Assert.Equal("thumbnail", File.ReadAllText(thumbnail));

            Print_Info print = new Print_Info();
            print.m_FPaper_Size_W = 203;
            print.m_FPrintRept = 2;
            data.InsertPrint_Info(orderId, "N" + orderId, 1, 1, 1, 1, print);
            Print_Info savedPrint = new Print_Info();
            Assert.True(data.selectPrintInfoToStruct(orderId, 1, 1, 1, 1, ref savedPrint));
            Assert.Equal(203u, savedPrint.m_FPaper_Size_W);
            Assert.Equal(2u, savedPrint.m_FPrintRept);
            Assert.Equal(1, data.SelectPrint_Info_MaxPrintNo(orderId, 1));
            data.closeDB();
        }

        [Fact]
        public void GetFrameAndAlbumOrderList_lists_only_frame_and_album_orders_whose_first_piece_has_a_template()
        {
            manageOrderData data = new manageOrderData();
            string frame = SaveOrder(data, (uint)ePCH_PrintType.PCH_PRTYPE_NORMAL, @"C:\frames\a.ini");
            string album = SaveOrder(data, (uint)ePCH_PrintType.PCH_PRTYPE_ALBUM, @"C:\frames\b.ini");
            string plain = SaveOrder(data, (uint)ePCH_PrintType.PCH_PRTYPE_NORMAL, null);
            string edit = SaveOrder(data, (uint)ePCH_PrintType.PCH_PRTYPE_EDIT, @"C:\frames\d.ini");
            var ours = new List<string> { frame, album, plain, edit };
            foreach (string orderId in ours)
            {
                // The piece row as WholeStateMachine.7 writes it, with the template that the frame print saved.
                Piece_Info piece = new Piece_Info();
                piece.m_FPiece_ID = 1;
                piece.m_VFrameSettingFilePath.Add(@"D:\orders\" + orderId + @"\1\Template\frame.ini");
                byte[] bytes;
                XmlAccess.XMLStruct2Mem(piece, out bytes);
                Assert.Equal(manageDB.eTalmevexDbRes.RES_OK, data.insertPieceTable("tbl_piece_info", orderId, "N" + orderId, 1, bytes));
            }

            DeleteTmplateBKFolderInfo list;
            Assert.True(data.GetFrameAndAlbumOrderList(out list));
            List<string> listed = new List<string>();
            foreach (DeleteTmplateBKFolderInfo_Item item in list.itemList)
                if (ours.Contains(item.Order_ID)) listed.Add(item.Order_ID + " " + item.FrameSettingFilePath);
            listed.Sort();
            List<string> expected = new List<string> { frame + @" D:\orders\" + frame + @"\1\Template\frame.ini", album + @" D:\orders\" + album + @"\1\Template\frame.ini" };
            expected.Sort();
            Assert.Equal(expected, listed);
            data.closeDB();
        }

        [Fact]
        public void Select_and_update_from_two_threads_on_one_manageOrderData_raise_no_exception()
        {
            manageOrderData data = new manageOrderData();
            string orderId = SaveOrder(data);
            Order_Info info;
            data.selectOrder_InfoToStruct(orderId, out info);
            Exception failure = null;
            ThreadStart reads = () => { try { for (int i = 0; i < 200; i++) { Order_Info o; data.selectOrder_InfoToStruct(orderId, out o); } } catch (Exception e) { failure = e; } };
            ThreadStart writes = () => { try { for (int i = 0; i < 200; i++) data.UpdateOrder_Info(orderId, info); } catch (Exception e) { failure = e; } };
            // A command run while another is in progress would block its thread in the error attention, so a join timeout fails too.
            Thread reader = new Thread(reads) { IsBackground = true };
            Thread writer = new Thread(writes) { IsBackground = true };
            reader.Start();
            writer.Start();
            Assert.True(reader.Join(60000) && writer.Join(60000));
            Assert.Null(failure);
            data.closeDB();
        }

        static string Text(XmlDocument doc, string xpath)
        {
            XmlNode node = doc.SelectSingleNode(xpath);
            return node == null ? null : node.InnerText;
        }

        XmlDocument Totals(TotalData totals, TotalData.eTalmevexDbTotalType type)
        {
            string path = Path.Combine(db.Dir, "total-" + Guid.NewGuid().ToString("N") + ".xml");
            Assert.True(totals.MakeXMLFile(type, path));
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            return doc;
        }

        [Fact]
        public void Totals_are_counted_written_to_xml_and_the_daily_reset_keeps_the_total_counter()
        {
            TotalData totals = new TotalData();
            totals.Reset(TotalData.eTalmevexDbTotalType.TALMEVEX_DB_TOTAL_DAILY);
            totals.Reset(TotalData.eTalmevexDbTotalType.TALMEVEX_DB_TOTAL_TOTALCOUNTER);
            // 4 prints of input media kind 1, print size 2 on print channel 2, 800 in sales, one pricing sheet, tax 30.
            uint[,,] prints = new uint[2, 3, 3];
            prints[1, 2, 0] = 4;
            prints[1, 2, 1] = 800;
            prints[1, 2, 2] = 4;
            for (int i = 0; i < 2; i++)
                Assert.True(totals.CountUp(2, 5, 0, 0, prints, new List<TotalIndexPrint>(), 0, 1, ePriceSetting.TALMEVEX_PS_RETAIL, 30, false));

            const string cell = "/TOTALXML/Print/PrintCH[PrintCHNo=2]/TotalPrintInputMediaKind[TotalPrintInputMediaKindNo=1]/TotalPrintKind[TotalPrintKindNo=2]/TotalPrintPriceType[TotalPrintPriceTypeNo=1]/";
            XmlDocument daily = Totals(totals, TotalData.eTalmevexDbTotalType.TALMEVEX_DB_TOTAL_DAILY);
            Assert.Equal("8", Text(daily, cell + "Sold"));
            Assert.Equal("1600", Text(daily, cell + "Sales"));
            Assert.Equal("60", Text(daily, "/TOTALXML/Tax"));
            Assert.Equal("2", Text(daily, "/TOTALXML/Special/PricingSheetPrint"));

            Assert.True(totals.Reset(TotalData.eTalmevexDbTotalType.TALMEVEX_DB_TOTAL_DAILY));
            daily = Totals(totals, TotalData.eTalmevexDbTotalType.TALMEVEX_DB_TOTAL_DAILY);
            Assert.Null(daily.SelectSingleNode("/TOTALXML/Print/PrintCH"));
            Assert.Equal("0", Text(daily, "/TOTALXML/Tax"));
            Assert.Equal("0", Text(daily, "/TOTALXML/Special/PricingSheetPrint"));
            XmlDocument counter = Totals(totals, TotalData.eTalmevexDbTotalType.TALMEVEX_DB_TOTAL_TOTALCOUNTER);
            Assert.Equal("8", Text(counter, cell + "Sold"));
            Assert.Equal("60", Text(counter, "/TOTALXML/Tax"));
        }

        static COutputInfoForClick Printed(string orderId)
        {
            return new COutputInfoForClick
            {
                Order_ID = orderId, Order_No_Disp = "N" + orderId, Usr_Cid = "0", Print_Datetime = "2026-01-02 03:04:05",
                Paper_Name = "8x10", Paper_Supply = 1, Paper_Width = 203, Paper_Height = 254, Print_Repeat = 1,
                Input_Source = 1, Printer = "P-1", Printer_Serial = "S-1", Pch_No = 2, Pch_Name = "Standard"
            };
        }

        [Fact]
        public void Click_rows_count_repeat_prints_until_the_order_is_ended()
        {
            ClickData click = new ClickData();
            string orderId = "o" + Guid.NewGuid().ToString("N").Substring(0, 10);
            click.PrintInfoUpdate(Printed(orderId));
            click.PrintInfoUpdate(Printed(orderId));
            string rows = "select print_repeat, ezc_end_flg from tbl_print_info_for_click where order_id='" + orderId + "' order by ezc_end_flg desc";
            DataTable dt = db.Query(rows);
            Assert.Equal(1, dt.Rows.Count);
            Assert.Equal(2, dt.Rows[0][0]);

            click.SetEzcEndFlg(orderId);
            click.PrintInfoUpdate(Printed(orderId));
            dt = db.Query(rows);
            Assert.Equal(2, dt.Rows.Count);
            Assert.Equal(new object[] { 2, 1 }, dt.Rows[0].ItemArray);
            Assert.Equal(new object[] { 1, 0 }, dt.Rows[1].ItemArray);
        }

        [Fact]
        public void ManageDB_reports_an_existing_table_a_refused_statement_and_a_failed_select_and_keeps_backslashes()
        {
            manageDB m = new manageDB();
            Assert.Equal(manageDB.eTalmevexDbRes.RES_OK, m.Connect("localhost", "5432", "db_talmevexCtrl", "UNICODE", "postgres", "<db-password>"));
            Assert.Equal(manageDB.eTalmevexDbRes.RES_OK, m.Open());
            Assert.Equal(manageDB.eTalmevexDbRes.RES_OK, m.ExecuteNonQuery("create table zr_paths(path text);"));
            Assert.Equal(manageDB.eTalmevexDbRes.RES_NG_EXIST_TABLE, m.ExecuteNonQuery("create table zr_paths(path text);"));
            Assert.Equal(manageDB.eTalmevexDbRes.TALMEVEX_DB_RES_EXCEPTION_ERR, m.ExecuteNonQuery("insert into zr_paths values('a','b');"));
            DataTable dt = new DataTable();
            Assert.NotEqual(manageDB.eTalmevexDbRes.RES_OK, m.Select("select missing from zr_paths;", ref dt));

            string path = @"C:\orders\new\0001 'x'.jpg";
            Assert.Equal(manageDB.eTalmevexDbRes.RES_OK, m.ExecuteNonQuery("insert into zr_paths values('" + m.addYen(path) + "');"));
            dt = new DataTable();
            Assert.Equal(manageDB.eTalmevexDbRes.RES_OK, m.Select("select path from zr_paths;", ref dt));
            Assert.Equal(path, dt.Rows[0][0]);
            Assert.Equal(manageDB.eTalmevexDbRes.RES_OK, m.IsTableExists("zr_paths"));
            Assert.Equal(manageDB.eTalmevexDbRes.TALMEVEX_DB_RES_ERR, m.IsTableExists("zr_none"));
            m.Close();
        }
    }
}
