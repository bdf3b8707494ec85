using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using Npgsql;
using Xunit;
using ZENROTIX.TOOL.ezcDBM.Common;
using ZENROTIX.TOOL.ezcDBM.Plugin.DBAccess;

namespace Tests
{
    // An X display (Xvfb) for ezcDBM's forms, and the tables its plug-ins work on (the shipped schema).
    public class EzcDbmDisplay : XDisplay
    {
        public EzcDbmDisplay()
        {
            EzcDbm.Sql(File.ReadAllText(Path.Combine(TestSupport.Root, "010_ZENROTIXTOOLezcDBM", "data", "ezcDBM_tables.sql")));
        }
    }

    // ezcDBM started by its README command (010_ZENROTIXTOOLezcDBM/ezcDBM.sh), clicked with xdotool.
    class EzcDbm : IDisposable
    {
        public const string Orders = "/EZController_Orders";
        public readonly string Home = TestSupport.NewTempDir();
        readonly string display;
        readonly Process proc;
        public readonly string Menu;

        public EzcDbm(EzcDbmDisplay x, string args, Action<string> prepare = null)
        {
            display = x.Display;
            Directory.CreateDirectory(Path.Combine(Home, "data"));
            if (prepare != null) prepare(Home);
            ProcessStartInfo info = new ProcessStartInfo("bash",
                "\"" + Path.Combine(TestSupport.Root, "010_ZENROTIXTOOLezcDBM", "ezcDBM.sh") + "\" " + args);
            info.UseShellExecute = false;
            info.EnvironmentVariables["EZCDBM_HOME"] = Home;
            info.EnvironmentVariables["DISPLAY"] = display;
            info.EnvironmentVariables.Remove("MONO_REGISTRY_PATH");
            proc = Process.Start(info);
            Menu = WaitWindow("^Database Maintenance Tool");
        }

        public string Xdo(string args)
        {
            return TestSupport.Xdo(display, args);
        }

        string Find(string regex)
        {
            string[] ids = Xdo("search --onlyvisible --name \"" + regex + "\"").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            return ids.Length > 0 ? ids[ids.Length - 1] : null;
        }

        public string WaitWindow(string regex)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.Elapsed.TotalSeconds < 40)
            {
                string id = Find(regex);
                if (id != null)
                {
                    Thread.Sleep(500);
                    return id;
                }
                Assert.False(proc.HasExited, "ezcDBM ended while waiting for " + regex);
                Thread.Sleep(100);
            }
            throw new TimeoutException("no window " + regex);
        }

        public void WaitGone(string regex)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.Elapsed.TotalSeconds < 40 && Find(regex) != null) Thread.Sleep(100);
        }

        public List<string> Names()
        {
            List<string> names = new List<string>();
            foreach (string id in Xdo("search --onlyvisible --name .").Split('\n'))
            {
                names.Add(Xdo("getwindowname " + id));
            }
            return names;
        }

        public void Click(string window, int x, int y)
        {
            Xdo("mousemove --window " + window + " " + x + " " + y + " click 1");
        }

        // Clicks the button of this text (on the menu, or where the dialog stays or comes again).
        public void Choose(string text)
        {
            Click(WaitWindow("^" + Regex.Escape(text) + "$"), 10, 10);
        }

        // Clicks a dialog's button of this text and waits until the dialog is closed: the button, or
        // the window of the dialog named by gone, is no longer shown.
        public void Press(string text, string gone = null)
        {
            string re = "^" + Regex.Escape(text) + "$";
            Click(WaitWindow(re), 10, 10);
            WaitGone(gone ?? re);
        }

        // Clicks Close (below the version label, which lies over its upper part); the exit code.
        public int Close()
        {
            Click(WaitWindow("^Close$"), 80, 33);
            Assert.True(proc.WaitForExit(60000));
            return proc.ExitCode;
        }

        public void Dispose()
        {
            if (!proc.HasExited) proc.Kill();
        }

        static NpgsqlConnection Open()
        {
            NpgsqlConnection conn = new NpgsqlConnection("Host=localhost;Port=5432;Database=db_talmevexCtrl;Username=postgres");
            conn.Open();
            return conn;
        }

        public static void Sql(string sql)
        {
            using (NpgsqlConnection conn = Open())
            using (NpgsqlCommand cmd = new NpgsqlCommand(sql, conn))
            {
                cmd.ExecuteNonQuery();
            }
        }

        // values: the statement's parameters @p0, @p1, ...
        public static string Scalar(string sql, params object[] values)
        {
            using (NpgsqlConnection conn = Open())
            using (NpgsqlCommand cmd = new NpgsqlCommand(sql, conn))
            {
                for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("p" + i, values[i]);
                return Convert.ToString(cmd.ExecuteScalar());
            }
        }

        // An order in the controller's tables and its image folder.
        public static void AddOrder(string id, string noDisp)
        {
            Sql("insert into tbl_order_info values ('" + id + "','" + noDisp + "','127.0.0.1','test','<order id=\"" + id + "\"/>',now(),now());" +
                "insert into tbl_piece_info values ('" + id + "','" + noDisp + "',0,null,'<piece n=\"0\"/>',now(),now());" +
                "insert into tbl_frame_info values ('" + id + "','" + noDisp + "',0,5,null,'<frame f=\"5\"/>',now(),now());" +
                "insert into tbl_configxml values ('" + id + "','" + noDisp + "',null,'<config a=\"1\"/>',now(),now()),('" + id + "','" + noDisp + "',null,'<config a=\"2\"/>',now(),now());" +
                "insert into tbl_print_info values ('" + id + "','" + noDisp + "',0,1,1,2,null,'<print reply=\"1\"/>',now(),now()),('" + id + "','" + noDisp + "',0,1,2,2,null,'<print reply=\"2\"/>',now(),now());" +
                "insert into tbl_common_settings values ('" + id + "','" + noDisp + "',null,'<common/>',now(),now());");
            Directory.CreateDirectory(Path.Combine(Orders, id, "sub"));
            File.WriteAllText(Path.Combine(Orders, id, "img001.jpg"), "image " + id);
            File.WriteAllText(Path.Combine(Orders, id, "sub", "thumb.jpg"), "thumb " + id);
        }

        public static void RemoveOrder(string id)
        {
            foreach (string table in new[] { "tbl_order_info", "tbl_piece_info", "tbl_frame_info", "tbl_configxml", "tbl_print_info", "tbl_common_settings" })
            {
                Sql("delete from " + table + " where Order_ID='" + id + "'");
            }
            if (Directory.Exists(Path.Combine(Orders, id))) Directory.Delete(Path.Combine(Orders, id), true);
        }

        public static string NewOrderNo()
        {
            return new Random(Guid.NewGuid().GetHashCode()).Next(10000000, 99999999).ToString();
        }

        public static string IndexFile(string index)
        {
            return Scalar("select relfilenode from pg_class where relname='" + index + "'");
        }
    }

    public class EzcDbmTests : IClassFixture<EzcDbmDisplay>
    {
        readonly EzcDbmDisplay x;

        public EzcDbmTests(EzcDbmDisplay x)
        {
            this.x = x;
        }

        static string Id()
        {
            return "T" + Guid.NewGuid().ToString("N").Substring(0, 12);
        }

        [Fact]
        public void Start_shows_the_plugins_of_the_pass_level_and_the_database_version()
        {
            using (EzcDbm tool = new EzcDbm(x, "/L=english /P=127"))
            {
                List<string> names = tool.Names();
                Assert.Contains("Database Maintenance Tool", names);
                Assert.Contains("Rebuild Indexes", names);
                Assert.Contains("Take Out Order Data", names);
                Assert.DoesNotContain("Clear All Data", names);        // shown at pass levels 132, 134, 136 only
                Assert.Contains(names, n => n.StartsWith("PostgreSQL 15"));
                Assert.Equal(0, tool.Close());
                Assert.Contains("lang=ENGLISH : PassLevel=127", File.ReadAllText(Directory.GetFiles(Path.Combine(tool.Home, "log"))[0]));
            }
        }

        [Fact]
        public void Data_clear_empties_the_tables_and_remakes_the_order_folder_after_confirmation()
        {
            string id = Id();
            EzcDbm.AddOrder(id, "00000042");
            using (EzcDbm tool = new EzcDbm(x, "/L=english /P=136"))
            {
                Assert.Contains("Database Maintenance Tool[PP]", tool.Names());
                tool.Choose("Clear All Data");
                tool.Press("Cancel");
                Assert.Equal("1", EzcDbm.Scalar("select count(*) from tbl_order_info where Order_ID='" + id + "'"));
                Assert.True(File.Exists(Path.Combine(EzcDbm.Orders, id, "img001.jpg")));

                tool.Choose("Clear All Data");
                tool.Press("OK", "^Cancel$");
                tool.Press("OK");                                      // "Completed."
                foreach (string table in new[] { "tbl_order_info", "tbl_piece_info", "tbl_print_info", "tbl_common_settings" })
                {
                    Assert.Equal("0", EzcDbm.Scalar("select count(*) from " + table));
                }
                Assert.Empty(Directory.GetFileSystemEntries(EzcDbm.Orders));
                Assert.Equal(1, tool.Close());                         // NeedReboot Yes
            }
        }

        [Fact]
        public void Reindex_rebuilds_the_indexes_of_the_configured_tables()
        {
            string before = EzcDbm.IndexFile("idx_piece_info");
            string orderdata = EzcDbm.IndexFile("idx_orderdata");
            using (EzcDbm tool = new EzcDbm(x, "/L=english"))
            {
                tool.Choose("Rebuild Indexes");
                tool.Press("OK");
                Assert.NotEqual(before, EzcDbm.IndexFile("idx_piece_info"));
                Assert.NotEqual(orderdata, EzcDbm.IndexFile("idx_orderdata"));
                Assert.Equal(0, tool.Close());
            }
        }

        [Fact]
        public void Take_data_writes_the_images_and_one_xml_per_row_key_and_asks_again_for_an_unknown_number()
        {
            string id = Id(), no = EzcDbm.NewOrderNo();
            EzcDbm.AddOrder(id, no);
            string target = TestSupport.NewTempDir();
            using (EzcDbm tool = new EzcDbm(x, "/L=english",
                home => File.WriteAllLines(Path.Combine(home, "data", "TabelData.txt"), new[] { no, target })))
            {
                tool.Choose("Take Out Order Data");
                tool.WaitWindow("^Order number$");
                Assert.Contains(target, tool.Names());                  // the folder box, filled from TabelData.txt
                tool.Press("OK", "^Order number$");
                tool.Press("OK");                                      // "Completed."
                string order = Path.Combine(target, no);
                Assert.Equal("image " + id, File.ReadAllText(Path.Combine(order, "ImageData", "img001.jpg")));
                Assert.True(File.Exists(Path.Combine(order, "ImageData", "sub", "thumb.jpg")));
                string db = Path.Combine(order, "DataBase");
                Assert.Equal("<piece n=\"0\"/>", File.ReadAllText(Path.Combine(db, "tbl_piece_info", id + "_0.xml")));
                Assert.Equal("<frame f=\"5\"/>", File.ReadAllText(Path.Combine(db, "tbl_frame_info", id + "_0_5.xml")));
                Assert.Equal("<config a=\"1\"/><config a=\"2\"/>", File.ReadAllText(Path.Combine(db, "tbl_configxml", id + ".xml")));
                Assert.Equal("<common/>", File.ReadAllText(Path.Combine(db, "tbl_common_settings", id + ".xml")));
                Assert.Equal(new[] { no, target }, File.ReadAllLines(Path.Combine(tool.Home, "data", "TabelData.txt")));

                File.WriteAllLines(Path.Combine(tool.Home, "data", "TabelData.txt"), new[] { "99", target });
                tool.Choose("Take Out Order Data");
                tool.Press("OK", "^Order number$");
                tool.Choose("OK");                                     // "The order number was not found."
                tool.WaitWindow("^Order number$");                      // the dialog again
                tool.Press("Cancel");
                Assert.False(Directory.Exists(Path.Combine(target, "00000099")));
                Assert.Equal(0, tool.Close());
            }
            EzcDbm.RemoveOrder(id);
        }

        [Fact]
        public void Close_returns_2_after_a_reboot_plugin_titled_43201()
        {
            string conf = "<AppConf><ezcDBM><Title>42040</Title>" +
                "<Plugin><Title>43201</Title><NeedReboot>Yes</NeedReboot><Assembly>ZENROTIX.TOOL.ezcDBM.Plugin.RestructuringIndex.dll</Assembly></Plugin>" +
                "<Tables><Table>tbl_orderdata</Table></Tables><Indexs/></ezcDBM></AppConf>";
            using (EzcDbm tool = new EzcDbm(x, "/L=english", home => File.WriteAllText(Path.Combine(home, "data", "ezcDBM.xml"), conf)))
            {
                tool.Click(tool.Menu, 512, 48);
                tool.Press("OK");
                Assert.Equal(2, tool.Close());
            }
        }

        [Fact]
        public void A_pass_level_that_is_no_number_ends_the_start()
        {
            string home = TestSupport.NewTempDir();
            ProcessStartInfo info = new ProcessStartInfo("bash",
                "\"" + Path.Combine(TestSupport.Root, "010_ZENROTIXTOOLezcDBM", "ezcDBM.sh") + "\" /P=abc");
            info.UseShellExecute = false;
            info.RedirectStandardError = true;
            info.EnvironmentVariables["EZCDBM_HOME"] = home;
            info.EnvironmentVariables["DISPLAY"] = x.Display;
            info.EnvironmentVariables.Remove("MONO_REGISTRY_PATH");
            using (Process p = Process.Start(info))
            {
                string err = p.StandardError.ReadToEnd();
                p.WaitForExit();
                Assert.NotEqual(0, p.ExitCode);
                Assert.Contains("FormatException", err);
            }
        }

        [Fact]
        public void Plugins_load_in_configuration_order_one_per_entry()
        {
            EzcDBMConf conf = new EzcDBMConf();
            foreach (string name in new[] { "TakeData", "DataClear", "RestructuringIndex", "DataClear" })
            {
                conf.Plugin.Add(new PluginConf { Assembly = "ZENROTIX.TOOL.ezcDBM.Plugin." + name + ".dll" });
            }
            PluginInfo[] plugins = PluginInfo.FindPlugins(conf);
            Assert.Equal(4, plugins.Length);
            Assert.Equal("TakeData", plugins[0].CreateInstance().GetType().Name);
            Assert.Equal("DataClear", plugins[1].CreateInstance().GetType().Name);
            Assert.Equal("RestructuringIndex", plugins[2].CreateInstance().GetType().Name);
            Assert.Equal("DataClear", plugins[3].CreateInstance().GetType().Name);
        }

        [Fact]
        public void DBAccess_tells_existing_tables_from_other_errors_and_reads_unicode_text()
        {
            string table = "tbl_" + Id().ToLower();
            manageDB db = new manageDB();
            db.Connect("localhost", "5432", "db_talmevexCtrl", "UNICODE", "postgres", "");
            db.Open();
            try
            {
                Assert.Equal(manageDB.eTalmevexDbRes.TALMEVEX_DB_RES_OK, db.ExecuteNonQuery("create table " + table + " (a text)"));
                Assert.Equal(manageDB.eTalmevexDbRes.TALMEVEX_DB_RES_TABLE_EXISTS_ERR, db.ExecuteNonQuery("create table " + table + " (a text)"));
                Assert.Equal(manageDB.eTalmevexDbRes.TALMEVEX_DB_RES_EXCEPTION_ERR, db.ExecuteNonQuery("insert into " + table + " values ('x', 'y')"));
                Assert.Equal(manageDB.eTalmevexDbRes.TALMEVEX_DB_RES_OK, db.ExecuteNonQuery("insert into " + table + " values ('注文 Ä')"));
                DataTable dt;
                db.Select("select a from " + table, out dt);
                Assert.Equal("注文 Ä", dt.Rows[0][0]);
                // A failed select is not reported: it reads as no rows.
                Assert.Equal(manageDB.eTalmevexDbRes.TALMEVEX_DB_RES_OK, db.Select("select * from " + table + "_missing", out dt));
                Assert.Equal(0, dt.Rows.Count);
            }
            finally
            {
                db.ExecuteNonQuery("drop table " + table);
                db.Close();
            }
        }

        [Fact]
        public void Reindex_skips_names_that_are_no_table_identifier()
        {
            string table = "tbl_" + Id().ToLower();
            EzcDbm.Sql("create table " + table + " (a text); create index idx_" + table + " on " + table + "(a)");
            try
            {
                string before = EzcDbm.IndexFile("idx_" + table);
                int res = new ZENROTIX.TOOL.ezcDBM.Plugin.RestructuringIndex.RestructuringIndex().Run(
                    new List<string> { "tbl_piece_info; drop table " + table, null, table }, new List<string>(), null);
                Assert.Equal(0, res);
                Assert.NotEqual(before, EzcDbm.IndexFile("idx_" + table));   // the valid name was reindexed, the table is still there
            }
            finally
            {
                EzcDbm.Sql("drop table " + table);
            }
        }

        static int TakeData(string noDisp, string folder)
        {
            MethodInfo proc = typeof(ZENROTIX.TOOL.ezcDBM.Plugin.TakeData.TakeData).GetMethod("procTakeData", BindingFlags.Instance | BindingFlags.NonPublic);
            return (int)proc.Invoke(new ZENROTIX.TOOL.ezcDBM.Plugin.TakeData.TakeData(), new object[] { noDisp, folder });
        }

        [Fact]
        public void Take_data_names_print_rows_by_all_their_keys_and_numbers_the_films_of_one_order()
        {
            string id = Id(), second = Id();
            string noDisp = EzcDbm.NewOrderNo();
            EzcDbm.AddOrder(id, noDisp);
            EzcDbm.AddOrder(second, noDisp);
            string target = TestSupport.NewTempDir();
            Directory.CreateDirectory(Path.Combine(target, noDisp, "0", "DataBase", "tbl_piece_info"));
            File.WriteAllText(Path.Combine(target, noDisp, "0", "DataBase", "tbl_piece_info", id + "_0.xml"), "stale");

            Assert.Equal(0, TakeData(noDisp, target));

            string[] films = { Path.Combine(target, noDisp, "0"), Path.Combine(target, noDisp, "1") };
            List<string> ids = new List<string>();
            foreach (string film in films)
            {
                string piece = Directory.GetFiles(Path.Combine(film, "DataBase", "tbl_piece_info"))[0];
                Assert.Equal("<piece n=\"0\"/>", File.ReadAllText(piece));        // the old output is deleted first
                string filmId = Path.GetFileName(piece).Replace("_0.xml", "");
                ids.Add(filmId);
                string print = Path.Combine(film, "DataBase", "tbl_print_info");
                Assert.Equal("<print reply=\"1\"/>", File.ReadAllText(Path.Combine(print, filmId + "_0_1_1_1_2.xml")));
                Assert.Equal("<print reply=\"2\"/>", File.ReadAllText(Path.Combine(print, filmId + "_0_1_1_2_2.xml")));
                Assert.Equal("image " + filmId, File.ReadAllText(Path.Combine(film, "ImageData", "img001.jpg")));
            }
            ids.Sort();
            List<string> expected = new List<string> { id, second };
            expected.Sort();
            Assert.Equal(expected, ids);
            EzcDbm.RemoveOrder(id);
            EzcDbm.RemoveOrder(second);
        }

        [Fact]
        public void DbClear_example_runs_one_statement_and_ignores_errors()
        {
            string id = Id();
            string output;
            Assert.Equal(0, TestSupport.Run(TestSupport.Exe("dbClearExample"),
                "\"insert into tbl_order_info (Order_ID, Order_No_Disp) values ('" + id + "', '00000001')\"", out output));
            Assert.Equal("1", EzcDbm.Scalar("select count(*) from tbl_order_info where Order_ID='" + id + "'"));
            Assert.Equal(0, TestSupport.Run(TestSupport.Exe("dbClearExample"), "\"delete from no_such_table\"", out output));
            EzcDbm.Sql("delete from tbl_order_info where Order_ID='" + id + "'");
        }
    }
}
