/*
 * Exports everything stored for one order into a folder tree. A dialog collects an order number
 * and a target folder, and a two-line UTF-8 settings file keeps them for the next run. Run repeats
 * execute until the user confirms or cancels. execute passes the zero-padded number to
 * procTakeData, which looks up every Order_ID with that display number in PostgreSQL. For each ID
 * it clears the old output folder, copies the image folder from a fixed drive into ImageData, and
 * has procTakeData_Sub2 write the XML column of 21 tables as files under DataBase\<table>.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Drawing.Design;
using System.Linq;
using System.Text;
using System.Windows.Forms;


using ZENROTIX.TOOL.ezcDBM.Plugin.Dialog;
using ZENROTIX.TOOL.ezcDBM.Plugin.DBAccess;

namespace ZENROTIX.TOOL.ezcDBM.Plugin.TakeData
{
    /// <summary>
    /// Holds no instance state; values pass from one run to the next only through the settings
    /// file.
    /// </summary>
    public class TakeData : IPlugin
    {
        // 設定ファイルのパス
        private const string CONFIG_FILE_NAME = @"..\data\TabelData.txt";

        /// <summary>
        /// プラグインの実行
        /// </summary>
        /// <param name="dbList"></param>
        /// <param name="idxList"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public int Run(List<string> dbList, List<string> idxList, object data)
        {
            // エラー値返り値
            int reVal;

            // The body runs at least once. execute returns 0 after an export, 1 when the dialog is
            // cancelled or closed, and 2 when procTakeData finds no order for the number. Only 2
            // shows the dialog again, so a user who enters an unknown number is asked again
            // instead of leaving the plugin.
            do
            {
                // 処理実行
                reVal = execute();
                // はい（0）かキャンセル（1）か閉じるボタンを押すまで
            } while (reVal != 0 && reVal != 1);

            // Only 0 or 1 reaches this point, because the loop exits on nothing else.
            return reVal;
        }

        #region privateメソッド

        /// <summary>
        /// 実行
        /// </summary>
        /// <returns></returns>
        private int execute()
        {
            // One of the three branches below creates it, and it is disposed once at the end
            // whichever branch ran.
            frmConfDlg cfDlg;
            int reVal;

            // The path is relative, so it resolves against the process's current directory and the
            // file is found only when the host starts in the expected working folder.
            if (File.Exists(CONFIG_FILE_NAME))
            {
                // 設定ファイルの読み込み
                string[] confTxt = File.ReadAllLines(CONFIG_FILE_NAME, Encoding.UTF8);

                // The file should hold the order number on its first line and the folder path on
                // its second; any other line count falls back to defaults. A first line that is
                // not an integer makes int.Parse throw, and nothing here catches it.
                if (confTxt.Length == 2)
                {
                    cfDlg = new frmConfDlg(true, int.Parse(confTxt[0]), confTxt[1]);
                }
                else
                {
                    // Same defaults as a missing file: order number 0 and an empty folder path.
                    cfDlg = new frmConfDlg(true, 0, string.Empty); ;
                }
            }
            else
            {
                cfDlg = new frmConfDlg(true, 0, string.Empty); ;
            }

            // Only OK saves the settings and starts the export; any other result, including
            // closing the window, goes back to Run as 1.
            if (cfDlg.ShowDialog() == DialogResult.OK)
            {
                // 設定ファイルの書き込み
                string[] confTxt = { cfDlg.GetOrderNo().ToString(), cfDlg.m_folderPath };
                // Settings are written before the export starts, so the entered values are kept
                // even when no order is found. The number is saved unpadded, such as 1234, which
                // int.Parse reads back next time, while the export gets it padded to eight digits
                // as "00001234".
                File.WriteAllLines(CONFIG_FILE_NAME, confTxt, Encoding.UTF8);

                // 処理開始
                reVal = procTakeData(cfDlg.GetOrderNo().ToString("00000000"), cfDlg.m_folderPath);
            }
            else
            {
                // Value 1 ends Run's loop, just as a finished export does.
                reVal = 1;
            }

            // The dialog's fields are read before this point; after Dispose only the local reVal
            // is used.
            cfDlg.Dispose();

            return reVal;
        }

        /// <summary>
        /// 処理開始
        /// </summary>
        private int procTakeData(string pOrder_No_Disp, string pSaveFolderPath)
        {
            // DBアクセスクラス
            manageDB ctrlDB = new manageDB();
            // エラーコード
            int bErrorCode = 0;


            // DB接続
            ctrlDB.Connect("localhost", "5432", "db_talmevexCtrl", "UNICODE", "postgres", "<DB_PASSWORD>");
            // One open connection serves every query for every Order_ID below and is closed after
            // the loop.
            ctrlDB.Open();

            //表示オーダーNoからオーダーIDをもらうために検索
            List<string> listOrderID = procTakeData_Sub0(ctrlDB, pOrder_No_Disp);
            //結果があるか？
            if (listOrderID.Count > 0)
            {

                // The query's row order decides which ID gets subfolder 0, which gets 1, and so
                // on.
                for (int i = 0; i < listOrderID.Count; i++)
                {
                    //大本のフォルダのパスから作成
                    string saveFolerPath = pSaveFolderPath;

                    //通常は0filmしかない。もし複数あれば1filmも取得する
                    string strOrder_No_Disp;
                    // With one ID the output goes straight to <folder>\00001234. With two IDs it
                    // goes to <folder>\00001234\0 and <folder>\00001234\1, so several matches
                    // never share a folder.
                    if (listOrderID.Count > 1)
                    {
                        //マルチフィルムの時ディレクトリが番号になるようにする
                        strOrder_No_Disp = pOrder_No_Disp + "\\" + i.ToString();
                    }
                    else
                    {
                        strOrder_No_Disp = pOrder_No_Disp;
                    }

                    //ファイル名を混乱しないように事前削除作業も兼ねる
                    if (Directory.Exists(saveFolerPath + "\\" + strOrder_No_Disp))
                    {
                        // The old output must go because procTakeData_Sub2 appends to its files.
                        // Without the delete, exporting the same order twice would add the new XML
                        // after the old content.
                        try
                        {
                            // The true argument removes the folder with its subfolders, so both
                            // ImageData and DataBase from the earlier run go.
                            Directory.Delete(saveFolerPath + "\\" + strOrder_No_Disp, true);
                        }
                        catch (Exception)
                        {

                        }
                    }

                    //EZController_Ordersからコピー
                    procTakeData_Sub1(listOrderID[i], strOrder_No_Disp, saveFolerPath);

                    //DBコピー
                    procTakeData_Sub2(listOrderID[i], strOrder_No_Disp, saveFolerPath, ctrlDB);

                }

            }
            else
            {
                // Value 2 makes Run show the dialog again once the message is closed.
                bErrorCode = 2;
                MessageBox.Show(CMessageMan.getMessage(42042));
            }

            // DB切断
            ctrlDB.Close();

            // 0 when at least one ID was exported, 2 when none matched.
            return bErrorCode;
        }

        /// <summary>
        ///表示オーダーNoからオーダーIDをもらうために検索
        /// </summary>
        private List<string> procTakeData_Sub0(manageDB ctrlDB, string Order_No_Disp)
        {
            //表示オーダーからオーダーIDを取得
            string sql = "select Order_ID from tbl_order_info where Order_No_Disp='" + Order_No_Disp.Replace("'", "''") + "';";
            // The empty table made here is replaced, because Select must assign its out parameter.
            DataTable dt = new DataTable();
            ctrlDB.Select(sql, out dt);

            // Turns column 0 of each row into a string, so an unknown display number gives an
            // empty list, not null.
            return procTakeData_Sub9(dt);
        }



        /// <summary>
        ///EZController_Ordersフォルダのコピー
        /// </summary>
        private void procTakeData_Sub1(string Order_ID, string Order_No_Disp, string SaveFolderPath)
        {
            //ドライブ検索
            DriveInfo[] drive = DriveInfo.GetDrives();
            // Drives are checked in the order GetDrives returns them, and only fixed drives count,
            // so an order folder on a removable or network drive is not copied.
            for (int i = 0; i < drive.Length; i++)
            {
                //ドライブの種類とEZController_Ordersフォルダの有無
                if (drive[i].DriveType == DriveType.Fixed && Directory.Exists(drive[i].Name + @"EZController_Orders\" + Order_ID))
                {
                    // DriveInfo.Name ends with a backslash, as in C:\, so the folder name is
                    // appended without adding one.
                    string sourceFolderPath = drive[i].Name + @"EZController_Orders\" + Order_ID;
                    // Images land beside the DataBase folder that procTakeData_Sub2 fills, both
                    // under the same order folder. CopyDirectory's true argument overwrites files
                    // of the same name.
                    string saveFolderPath_Orders = SaveFolderPath + "\\" + Order_No_Disp + @"\ImageData";

                    //コピー
                    Microsoft.VisualBasic.FileIO.FileSystem.CopyDirectory(sourceFolderPath, saveFolderPath_Orders, true);
                    // Only the first matching drive is used. When no drive holds the folder, the
                    // method returns without copying and without reporting it.
                    break;
                }
            }
        }
        /// <summary>
        ///結果の代入
        /// </summary>
        private List<string> procTakeData_Sub9(DataTable dt)
        {
            // Starts empty so the caller can test Count instead of checking for null.
            List<string> returnList = new List<string>();
            //1件以上なら
            if (dt.Rows.Count > 0)
            {
                //要素分繰り返し
                foreach (DataRow dr in dt.Rows)
                {
                    // Column 0 is Order_ID because the query selects only that column. ToString
                    // turns a DBNull value into an empty string.
                    returnList.Add(dr[0].ToString());
                }

                return returnList;
            }

            // Both returns give back the same list, which is empty when the table has no rows.
            return returnList;

        }

        /// <summary>
        /// テーブルのコピー
        /// </summary>
        private void procTakeData_Sub2(string Order_ID, string Order_No_Disp, string SaveFolderPath, manageDB ctrlDB)
        {
            // SQL用にエスケープ
            Order_ID = Order_ID.Replace("'", "''");

            // Order_ID was escaped once above by doubling single quotes, so O'1 becomes O''1, and
            // every query in this method reuses that escaped value.
            string tbl = "tbl_apsfilm_mag_info";
            DataTable dt = new DataTable();
            List<string> xmlData = new List<string>();
            List<string> FolderPath = new List<string>();
            manageDB tmpDB = ctrlDB;

            // Each table block repeats three steps: select the order's rows, turn each row into a
            // file name and an XML string, then append each string to its file.
            tmpDB.Select("select * from " + tbl + " where Order_ID='" + Order_ID + "';", out dt);
            // The piece layout names files Order_ID_Order_Piece_Chain.xml from columns 0 and 2 and
            // takes the XML from column 4; for example, ID A1 and piece 2 give A1_2.xml.
            getSaveFolerPath_OrderPiece(dt, ref FolderPath, ref xmlData);

            //上記検索結果をファイルに格納する
            for (int i = 0; i < xmlData.Count; i++)
            {
                // The table folder is created only when the query returned a row, so tables with
                // no data for the order leave no empty folder. CreateDirectory has no further
                // effect once the folder exists.
                string folderPath = SaveFolderPath + "\\" + Order_No_Disp + "\\DataBase\\" + tbl;
                System.IO.Directory.CreateDirectory(folderPath);

                //xml保存
                System.IO.File.AppendAllText((folderPath + "\\" + FolderPath[i]), xmlData[i], Encoding.UTF8);
            }


            #region tables

            /// <summary>
            /// tbl_common_settings
            /// </summary>
            string tbl2 = "tbl_common_settings";
            DataTable dt2 = new DataTable();
            List<string> xmlData2 = new List<string>();
            List<string> FolderPath2 = new List<string>();

            // The file names come from each row's own column 0, not from the escaped Order_ID used
            // in the query.
            ctrlDB.Select("select * from " + tbl2 + " where Order_ID='" + Order_ID + "';", out dt2);
            // The order layout writes one file per row named <Order_ID>.xml and reads the XML from
            // column 3.
            getSaveFolerPath_Order(dt2, 3, ref FolderPath2, ref xmlData2);

            //上記検索結果をファイルに格納する
            for (int i = 0; i < xmlData2.Count; i++)
            {
                string folderPath = SaveFolderPath + "\\" + Order_No_Disp + "\\DataBase\\" + tbl2;
                System.IO.Directory.CreateDirectory(folderPath);

                //xml保存
                System.IO.File.AppendAllText((folderPath + "\\" + FolderPath2[i]), xmlData2[i], Encoding.UTF8);
            }

            /// <summary>
            /// tbl_configxml
            /// </summary>
            /// 
            string tbl3 = "tbl_configxml";
            DataTable dt3 = new DataTable();
            List<string> xmlData3 = new List<string>();
            List<string> FolderPath3 = new List<string>();

            ctrlDB.Select("select * from " + tbl3 + " where Order_ID='" + Order_ID + "';", out dt3);
            // Column 3 holds the XML here as well.
            getSaveFolerPath_Order(dt3, 3, ref FolderPath3, ref xmlData3);

            //上記検索結果をファイルに格納する
            for (int i = 0; i < xmlData3.Count; i++)
            {
                string folderPath = SaveFolderPath + "\\" + Order_No_Disp + "\\DataBase\\" + tbl3;
                System.IO.Directory.CreateDirectory(folderPath);

                //xml保存
                System.IO.File.AppendAllText((folderPath + "\\" + FolderPath3[i]), xmlData3[i], Encoding.UTF8);
            }

            /// <summary>
            /// tbl_customer_info
            /// </summary>
            /// 
            string tbl4 = "tbl_customer_info";
            DataTable dt4 = new DataTable();
            List<string> xmlData4 = new List<string>();
            List<string> FolderPath4 = new List<string>();

            ctrlDB.Select("select * from " + tbl4 + " where Order_ID='" + Order_ID + "';", out dt4);
            // Same order layout, with the XML in column 3.
            getSaveFolerPath_Order(dt4, 3, ref FolderPath4, ref xmlData4);

            //上記検索結果をファイルに格納する
            for (int i = 0; i < xmlData4.Count; i++)
            {
                string folderPath = SaveFolderPath + "\\" + Order_No_Disp + "\\DataBase\\" + tbl4;
                System.IO.Directory.CreateDirectory(folderPath);

                //xml保存
                System.IO.File.AppendAllText((folderPath + "\\" + FolderPath4[i]), xmlData4[i], Encoding.UTF8);
            }
            /// <summary>
            /// tbl_dpof_info
            /// </summary>
            /// 
            string tbl5 = "tbl_dpof_info";
            DataTable dt5 = new DataTable();
            List<string> xmlData5 = new List<string>();
            List<string> FolderPath5 = new List<string>();

            ctrlDB.Select("select * from " + tbl5 + " where Order_ID='" + Order_ID + "';", out dt5);
            // Piece layout, with names built from columns 0 and 2 as for tbl_apsfilm_mag_info.
            getSaveFolerPath_OrderPiece(dt5, ref FolderPath5, ref xmlData5);

            //上記検索結果をファイルに格納する
            for (int i = 0; i < xmlData5.Count; i++)
            {
                string folderPath = SaveFolderPath + "\\" + Order_No_Disp + "\\DataBase\\" + tbl5;
                System.IO.Directory.CreateDirectory(folderPath);

                //xml保存
                System.IO.File.AppendAllText((folderPath + "\\" + FolderPath5[i]), xmlData5[i], Encoding.UTF8);
            }

            /// <summary>
            /// tbl_frame_info
            /// </summary>
            /// 
            string tbl6 = "tbl_frame_info";
            DataTable dt6 = new DataTable();
            List<string> xmlData6 = new List<string>();
            List<string> FolderPath6 = new List<string>();

            ctrlDB.Select("select * from " + tbl6 + " where Order_ID='" + Order_ID + "';", out dt6);
            // Frame-level rows add column 3 to the name and read the XML from column 5; ID A1,
            // piece 2 and frame 5 give A1_2_5.xml.
            getSaveFolerPath_OrderPieceFrame(dt6, ref FolderPath6, ref xmlData6);

            //上記検索結果をファイルに格納する
            for (int i = 0; i < xmlData6.Count; i++)
            {
                string folderPath = SaveFolderPath + "\\" + Order_No_Disp + "\\DataBase\\" + tbl6;
                System.IO.Directory.CreateDirectory(folderPath);

                //xml保存
                System.IO.File.AppendAllText((folderPath + "\\" + FolderPath6[i]), xmlData6[i], Encoding.UTF8);
            }



            /// <summary>
            /// tbl_ics
            /// </summary>
            /// 
            string tbl7 = "tbl_ics";
            DataTable dt7 = new DataTable();
            List<string> xmlData7 = new List<string>();
            List<string> FolderPath7 = new List<string>();

            ctrlDB.Select("select * from " + tbl7 + " where Order_ID='" + Order_ID + "';", out dt7);
            // tbl_ics uses the same frame layout.
            getSaveFolerPath_OrderPieceFrame(dt7, ref FolderPath7, ref xmlData7);

            //上記検索結果をファイルに格納する
            for (int i = 0; i < xmlData7.Count; i++)
            {
                string folderPath = SaveFolderPath + "\\" + Order_No_Disp + "\\DataBase\\" + tbl7;
                System.IO.Directory.CreateDirectory(folderPath);

                //xml保存
                System.IO.File.AppendAllText((folderPath + "\\" + FolderPath7[i]), xmlData7[i], Encoding.UTF8);
            }

            /// <summary>
            /// tbl_orderdata
            /// </summary>
            /// 
            string tbl8 = "tbl_orderdata";
            DataTable dt8 = new DataTable();
            List<string> xmlData8 = new List<string>();
            List<string> FolderPath8 = new List<string>();

            ctrlDB.Select("select * from " + tbl8 + " where Order_ID='" + Order_ID + "';", out dt8);
            // tbl_orderdata keeps its XML in column 8 rather than 3, which is why
            // getSaveFolerPath_Order takes the column index as a parameter.
            getSaveFolerPath_Order(dt8, 8, ref FolderPath8, ref xmlData8);

            //上記検索結果をファイルに格納する
            for (int i = 0; i < xmlData8.Count; i++)
            {
                string folderPath = SaveFolderPath + "\\" + Order_No_Disp + "\\DataBase\\" + tbl8;
                System.IO.Directory.CreateDirectory(folderPath);

                //xml保存
                System.IO.File.AppendAllText((folderPath + "\\" + FolderPath8[i]), xmlData8[i], Encoding.UTF8);
            }


            /// <summary>
            /// tbl_orderdata_info
            /// </summary>
            /// 
            string tbl9 = "tbl_orderdata_info";
            DataTable dt9 = new DataTable();
            List<string> xmlData9 = new List<string>();
            List<string> FolderPath9 = new List<string>();

            ctrlDB.Select("select * from " + tbl9 + " where Order_ID='" + Order_ID + "';", out dt9);
            // Same column-8 layout as tbl_orderdata.
            getSaveFolerPath_Order(dt9, 8, ref FolderPath9, ref xmlData9);

            //上記検索結果をファイルに格納する
            for (int i = 0; i < xmlData9.Count; i++)
            {
                string folderPath = SaveFolderPath + "\\" + Order_No_Disp + "\\DataBase\\" + tbl9;
                System.IO.Directory.CreateDirectory(folderPath);

                //xml保存
                System.IO.File.AppendAllText((folderPath + "\\" + FolderPath9[i]), xmlData9[i], Encoding.UTF8);
            }


            /// <summary>
            /// tbl_piece_info
            /// </summary>
            /// 
            string tbl10 = "tbl_piece_info";
            DataTable dt10 = new DataTable();
            List<string> xmlData10 = new List<string>();
            List<string> FolderPath10 = new List<string>();

            ctrlDB.Select("select * from " + tbl10 + " where Order_ID='" + Order_ID + "';", out dt10);
            // Piece layout, with the XML from column 4.
            getSaveFolerPath_OrderPiece(dt10, ref FolderPath10, ref xmlData10);

            //上記検索結果をファイルに格納する
            for (int i = 0; i < xmlData10.Count; i++)
            {
                string folderPath = SaveFolderPath + "\\" + Order_No_Disp + "\\DataBase\\" + tbl10;
                System.IO.Directory.CreateDirectory(folderPath);

                //xml保存
                System.IO.File.AppendAllText((folderPath + "\\" + FolderPath10[i]), xmlData10[i], Encoding.UTF8);
            }

            /// <summary>
            /// tbl_pricelist_info
            /// </summary>
            /// 
            string tbl11 = "tbl_pricelist_info";
            DataTable dt11 = new DataTable();
            List<string> xmlData11 = new List<string>();
            List<string> FolderPath11 = new List<string>();

            ctrlDB.Select("select * from " + tbl11 + " where Order_ID='" + Order_ID + "';", out dt11);
            // Order layout, with the XML in column 3.
            getSaveFolerPath_Order(dt11, 3, ref FolderPath11, ref xmlData11);

            //上記検索結果をファイルに格納する
            for (int i = 0; i < xmlData11.Count; i++)
            {
                string folderPath = SaveFolderPath + "\\" + Order_No_Disp + "\\DataBase\\" + tbl11;
                System.IO.Directory.CreateDirectory(folderPath);

                //xml保存
                System.IO.File.AppendAllText((folderPath + "\\" + FolderPath11[i]), xmlData11[i], Encoding.UTF8);
            }



            /// <summary>
            /// tbl_print_ch_settings
            /// </summary>
            /// 
            string tbl12 = "tbl_print_ch_settings";
            DataTable dt12 = new DataTable();
            List<string> xmlData12 = new List<string>();
            List<string> FolderPath12 = new List<string>();

            ctrlDB.Select("select * from " + tbl12 + " where Order_ID='" + Order_ID + "';", out dt12);
            // Order layout, with the XML in column 3.
            getSaveFolerPath_Order(dt12, 3, ref FolderPath12, ref xmlData12);

            //上記検索結果をファイルに格納する
            for (int i = 0; i < xmlData12.Count; i++)
            {
                string folderPath = SaveFolderPath + "\\" + Order_No_Disp + "\\DataBase\\" + tbl12;
                System.IO.Directory.CreateDirectory(folderPath);

                //xml保存
                System.IO.File.AppendAllText((folderPath + "\\" + FolderPath12[i]), xmlData12[i], Encoding.UTF8);
            }

            /// <summary>
            /// tbl_print_info
            /// </summary>
            string tbl13 = "tbl_print_info";
            DataTable dt13 = new DataTable();
            List<string> xmlData13 = new List<string>();
            List<string> FolderPath13 = new List<string>();

            ctrlDB.Select("select * from " + tbl13 + " where Order_ID='" + Order_ID + "';", out dt13);
            // The print layout builds longer names from several chain columns and reads the XML
            // from column 7.
            getSaveFolerPath_PrintInfo(dt13, ref FolderPath13, ref xmlData13);

            //上記検索結果をファイルに格納する
            for (int i = 0; i < xmlData13.Count; i++)
            {
                string folderPath = SaveFolderPath + "\\" + Order_No_Disp + "\\DataBase\\" + tbl13;
                System.IO.Directory.CreateDirectory(folderPath);

                //xml保存
                System.IO.File.AppendAllText((folderPath + "\\" + FolderPath13[i]), xmlData13[i], Encoding.UTF8);
            }

            /// <summary>
            /// tbl_print_outimage_info
            /// </summary>
            string tbl14 = "tbl_print_outimage_info";
            DataTable dt14 = new DataTable();
            List<string> xmlData14 = new List<string>();
            List<string> FolderPath14 = new List<string>();

            ctrlDB.Select("select * from " + tbl14 + " where Order_ID='" + Order_ID + "';", out dt14);
            // getSaveFolerPath_PrintInfo2 reads the same columns and builds the same three-part
            // names as getSaveFolerPath_OrderPieceFrame.
            getSaveFolerPath_PrintInfo2(dt14, ref FolderPath14, ref xmlData14);

            //上記検索結果をファイルに格納する
            for (int i = 0; i < xmlData14.Count; i++)
            {
                string folderPath = SaveFolderPath + "\\" + Order_No_Disp + "\\DataBase\\" + tbl14;
                System.IO.Directory.CreateDirectory(folderPath);

                //xml保存
                System.IO.File.AppendAllText((folderPath + "\\" + FolderPath14[i]), xmlData14[i], Encoding.UTF8);
            }

            /// <summary>
            /// tbl_print_outimage_labelindex_info
            /// </summary>
            string tbl15 = "tbl_print_outimage_labelindex_info";
            DataTable dt15 = new DataTable();
            List<string> xmlData15 = new List<string>();
            List<string> FolderPath15 = new List<string>();

            ctrlDB.Select("select * from " + tbl15 + " where Order_ID='" + Order_ID + "';", out dt15);
            // Same three-part naming as tbl_print_outimage_info.
            getSaveFolerPath_PrintInfo2(dt15, ref FolderPath15, ref xmlData15);

            //上記検索結果をファイルに格納する
            for (int i = 0; i < xmlData15.Count; i++)
            {
                string folderPath = SaveFolderPath + "\\" + Order_No_Disp + "\\DataBase\\" + tbl15;
                System.IO.Directory.CreateDirectory(folderPath);

                //xml保存
                System.IO.File.AppendAllText((folderPath + "\\" + FolderPath15[i]), xmlData15[i], Encoding.UTF8);

            }

            /// <summary>
            /// tbl_print_outimage_labelindex_info_disp
            /// </summary>
            string tbl16 = "tbl_print_outimage_labelindex_info_disp";
            DataTable dt16 = new DataTable();
            List<string> xmlData16 = new List<string>();
                List<string> FolderPath16 = new List<string>();

                ctrlDB.Select("select * from " + tbl16 + " where Order_ID='" + Order_ID + "';", out dt16);
                // Same three-part naming as tbl_print_outimage_info.
                getSaveFolerPath_PrintInfo2(dt16, ref FolderPath16, ref xmlData16);

                //上記検索結果をファイルに格納する
                for (int i = 0; i < xmlData16.Count; i++)
                {
                    string folderPath = SaveFolderPath + "\\" + Order_No_Disp + "\\DataBase\\" + tbl16;
                    System.IO.Directory.CreateDirectory(folderPath);

                    //xml保存
                    System.IO.File.AppendAllText((folderPath + "\\" + FolderPath16[i]), xmlData16[i], Encoding.UTF8);

                }

                /// <summary>
                /// tbl_printer_settings
                /// </summary>
                string tbl17 = "tbl_printer_settings";
                DataTable dt17 = new DataTable();
                List<string> xmlData17 = new List<string>();
                List<string> FolderPath17 = new List<string>();

                ctrlDB.Select("select * from " + tbl17 + " where Order_ID='" + Order_ID + "';", out dt17);
                // Order layout, with the XML in column 3.
                getSaveFolerPath_Order(dt17, 3, ref FolderPath17, ref xmlData17);

                //上記検索結果をファイルに格納する
                for (int i = 0; i < xmlData17.Count; i++)
                {
                    string folderPath = SaveFolderPath + "\\" + Order_No_Disp + "\\DataBase\\" + tbl17;
                    System.IO.Directory.CreateDirectory(folderPath);

                    //xml保存
                    System.IO.File.AppendAllText((folderPath + "\\" + FolderPath17[i]), xmlData17[i], Encoding.UTF8);
                }


                /// <summary>
                /// tbl_saveImage_info
                /// </summary>
                string tbl18 = "tbl_saveImage_info";
                DataTable dt18 = new DataTable();
                List<string> xmlData18 = new List<string>();
                List<string> FolderPath18 = new List<string>();

                ctrlDB.Select("select * from " + tbl18 + " where Order_ID='" + Order_ID + "';", out dt18);
                // tbl_saveImage_info shares the print layout of tbl_print_info, with the XML in
                // column 7.
                getSaveFolerPath_PrintInfo(dt18, ref FolderPath18, ref xmlData18);

                //上記検索結果をファイルに格納する
                for (int i = 0; i < xmlData18.Count; i++)
                {
                    string folderPath = SaveFolderPath + "\\" + Order_No_Disp + "\\DataBase\\" + tbl18;
                    System.IO.Directory.CreateDirectory(folderPath);

                    //xml保存
                    System.IO.File.AppendAllText((folderPath + "\\" + FolderPath18[i]), xmlData18[i], Encoding.UTF8);
                }


                /// <summary>
                /// tbl_saveImage_outimage_info
                /// </summary>
                string tbl19 = "tbl_saveImage_outimage_info";
                DataTable dt19 = new DataTable();
                List<string> xmlData19 = new List<string>();
                List<string> FolderPath19 = new List<string>();

                ctrlDB.Select("select * from " + tbl19 + " where Order_ID='" + Order_ID + "';", out dt19);
                // Three-part naming, with the XML in column 5.
                getSaveFolerPath_PrintInfo2(dt19, ref FolderPath19, ref xmlData19);

                //上記検索結果をファイルに格納する
                for (int i = 0; i < xmlData19.Count; i++)
                {
                    string folderPath = SaveFolderPath + "\\" + Order_No_Disp + "\\DataBase\\" + tbl19;
                    System.IO.Directory.CreateDirectory(folderPath);

                    //xml保存
                    System.IO.File.AppendAllText((folderPath + "\\" + FolderPath19[i]), xmlData19[i], Encoding.UTF8);
                }


                /// <summary>
                /// tbl_scanner_info
                /// </summary>
                string tbl20 = "tbl_scanner_info";
                DataTable dt20 = new DataTable();
                List<string> xmlData20 = new List<string>();
                List<string> FolderPath20 = new List<string>();

                ctrlDB.Select("select * from " + tbl20 + " where Order_ID='" + Order_ID + "';", out dt20);
                // Order layout, with the XML in column 3.
                getSaveFolerPath_Order(dt20, 3, ref FolderPath20, ref xmlData20);

                //上記検索結果をファイルに格納する
                for (int i = 0; i < xmlData20.Count; i++)
                {
                    string folderPath = SaveFolderPath + "\\" + Order_No_Disp + "\\DataBase\\" + tbl20;
                    System.IO.Directory.CreateDirectory(folderPath);

                    //xml保存
                    System.IO.File.AppendAllText((folderPath + "\\" + FolderPath20[i]), xmlData20[i], Encoding.UTF8);
                }


                /// <summary>
                /// tbl_scanning_info
                /// </summary>
                string tbl21 = "tbl_scanning_info";
                DataTable dt21 = new DataTable();
                List<string> xmlData21 = new List<string>();
                List<string> FolderPath21 = new List<string>();

                ctrlDB.Select("select * from " + tbl21 + " where Order_ID='" + Order_ID + "';", out dt21);
                // Piece layout; this is the last table, and afterwards control returns to
                // procTakeData's loop for the next Order_ID.
                getSaveFolerPath_OrderPiece(dt21, ref FolderPath21, ref xmlData21);

                //上記検索結果をファイルに格納する
                for (int i = 0; i < xmlData21.Count; i++)
                {
                    string folderPath = SaveFolderPath + "\\" + Order_No_Disp + "\\DataBase\\" + tbl21;
                    System.IO.Directory.CreateDirectory(folderPath);

                    //xml保存
                    System.IO.File.AppendAllText((folderPath + "\\" + FolderPath21[i]), xmlData21[i], Encoding.UTF8);
                }
                #endregion
            }

        #endregion

        /// <summary>
        /// xmlファイルの取得（_1_0.xml）
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="FolderPaths"></param>
        /// <param name="xmlDatas"></param>
        private void getSaveFolerPath_OrderPiece(DataTable dt,ref List<string> FolderPaths,ref List<string> xmlDatas){
            //１件以上なら
            if (dt.Rows.Count > 0)
            {
                //要素分繰り返し
                foreach (DataRow dr in dt.Rows)
                {
                    // Columns are read by position, so a table queried through this helper must
                    // have Order_ID at 0, the piece chain at 2 and the XML at 4.
                    string Order_ID = dr[0].ToString();
                    string Order_Piece_Chain = dr[2].ToString();
                    string XmlData = dr[4].ToString();

                    //フォルダパスの作成
                    string FolderPath = Order_ID + "_" + Order_Piece_Chain + ".xml";

                    // Both lists grow together, so FolderPaths[i] names the file for xmlDatas[i],
                    // which the write loops in procTakeData_Sub2 rely on.
                    FolderPaths.Add(FolderPath);
                    xmlDatas.Add(XmlData);
                }
            }
        }

        /// <summary>
        /// xmlファイルの取得（_0.xml）
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="xmlDataPos"></param>
        /// <param name="FolderPaths"></param>
        /// <param name="xmlDatas"></param>
        private void getSaveFolerPath_Order(DataTable dt, int xmlDataPos, ref List<string> FolderPaths, ref List<string> xmlDatas)
        {
            //１件以上なら
            if (dt.Rows.Count > 0)
            {
                //要素分繰り返し
                foreach (DataRow dr in dt.Rows)
                {
                    string Order_ID = dr[0].ToString();
                    // xmlDataPos picks the XML column: 3 for most settings tables and 8 for
                    // tbl_orderdata and tbl_orderdata_info.
                    string XmlData = dr[xmlDataPos].ToString();

                    //フォルダパスの作成
                    string FolderPath = Order_ID + ".xml";

                    // Rows of the same order all get the same name, so when a table holds several
                    // rows for one Order_ID, their XML is appended into one file one after
                    // another.
                    FolderPaths.Add(FolderPath);
                    xmlDatas.Add(XmlData);
                }
            }
        }

        /// <summary>
        /// xmlファイルの取得
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="FolderPaths"></param>
        /// <param name="xmlDatas"></param>
        private void getSaveFolerPath_OrderPieceFrame(DataTable dt, ref List<string> FolderPaths, ref List<string> xmlDatas)
        {
            //１件以上なら
            if (dt.Rows.Count > 0)
            {
                //要素分繰り返し
                foreach (DataRow dr in dt.Rows)
                {
                    string Order_ID = dr[0].ToString();
                    string Order_Piece_Chain = dr[2].ToString();
                    string Order_Frame_Chain = dr[3].ToString();
                    // The XML is read from column 5, while the name uses columns 0, 2 and 3.
                    string XmlData = dr[5].ToString();

                    //フォルダパスの作成
                    string FolderPath = Order_ID + "_" + Order_Piece_Chain + "_" + Order_Frame_Chain + ".xml";

                    // The name and the XML are added at the same index, as in the other helpers.
                    FolderPaths.Add(FolderPath);
                    xmlDatas.Add(XmlData);
                }
            }
        }

        /// <summary>
        /// xmlファイルの取得
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="FolderPaths"></param>
        /// <param name="xmlDatas"></param>
        private void getSaveFolerPath_PrintInfo(DataTable dt, ref List<string> FolderPaths, ref List<string> xmlDatas)
        {
            //１件以上なら
            if (dt.Rows.Count > 0)
            {
                //要素分繰り返し
                foreach (DataRow dr in dt.Rows)
                {
                    // Columns 0, 2, 3, 4 and 5 make up the file name and column 7 holds the XML.
                    // Columns 1 and 6 are not used.
                    string Order_ID = dr[0].ToString();
                    string Order_Piece_Chain = dr[2].ToString();
                    string Order_Frame_Chain = dr[3].ToString();
                    string Order_PrintInfo_Chain = dr[4].ToString();

                    string Order_PrintInfo_Chain_All = dr[5].ToString();
                    string XmlData = dr[7].ToString();

                    //フォルダパスの作成
                    string FolderPath = Order_ID + "_" + Order_Piece_Chain + "_" + Order_Frame_Chain + "_" + Order_Frame_Chain + "_" + Order_PrintInfo_Chain + "_" + Order_PrintInfo_Chain_All + ".xml";

                    // The name and the XML are added at the same index, so the write loop pairs
                    // them by position.
                    FolderPaths.Add(FolderPath);
                    xmlDatas.Add(XmlData);
                }
            }
        }

        /// <summary>
        /// xmlファイルの取得
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="FolderPaths"></param>
        /// <param name="xmlDatas"></param>
        private void getSaveFolerPath_PrintInfo2(DataTable dt, ref List<string> FolderPaths, ref List<string> xmlDatas)
        {
            //１件以上なら
            if (dt.Rows.Count > 0)
            {
                //要素分繰り返し
                foreach (DataRow dr in dt.Rows)
                {
                    // Reads column 0, then the chains at 2 and 3, and the XML at 5.
                    string Order_ID = dr[0].ToString();
                    string Order_Piece_Chain = dr[2].ToString();
                    string Order_Frame_Chain = dr[3].ToString();
                    string XmlData = dr[5].ToString();

                    //フォルダパスの作成
                    string FolderPath = Order_ID + "_" + Order_Piece_Chain + "_" + Order_Frame_Chain + ".xml";

                    // Rows that repeat the same ID, piece and frame share a name, so their XML
                    // ends up in one file.
                    FolderPaths.Add(FolderPath);
                    xmlDatas.Add(XmlData);
                }
            }
        }

    }
}
