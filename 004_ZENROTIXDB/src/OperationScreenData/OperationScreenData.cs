/*
 * Gathers what the operation screen shows for one order from database tables whose rows hold XML.
 * Each row is parsed into a structure, and the results fill an OpeScreenOrderInfo_Item: file names
 * and sizes, print counts by size class, index counts, output and input media, paper and printer
 * counters, total file size, and per-printer details read from ini files. The constructor opens
 * the connection in m_DB, which getOrderData and getTotalFileSize both query, and CloseProc closes
 * it. getTotalFileSize also forces garbage collection and resets the process working set.
 * GetDirectoryFileSize adds up file lengths through every subfolder.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using ZENROTIX.DB;
using ZENROTIX.Controller.Common;
using System.Data;

namespace ZENROTIX.DB.OperationScreenData
{
	/// <summary>
	/// An instance keeps one database connection open from construction until CloseProc, and both
	/// query methods depend on it.
	/// </summary>
	public class OperationScreenData // 画面中央のパネルと、連続プリント中、再プリント中の画面を再現するためのクラス
	{
		// データベースを操作するためのオブジェクトを生成
		manageDB m_DB = new manageDB();

		/// <summary>
		/// The connection is opened here, so the query methods assume m_DB is already open; pair
		/// every instance with a later CloseProc call.
		/// </summary>
		public OperationScreenData()
		{
			// DBに接続
			m_DB.Connect("localhost","5432","db_talmevexCtrl","UNICODE", "postgres" , "0" );
			m_DB.Open();
			
		}

		/// <summary>
		/// Closes the connection the constructor opened; call it when the instance's queries are
		/// finished.
		/// </summary>
		public void CloseProc()
		{
			m_DB.Close();
		}	

		// SQL文字列リテラル用に単一引用符をエスケープする
		private static string EscapeSqlLiteral(string value)
		{
			// Doubles each single quote so the value stays inside the quoted literal of the query
			// strings, e.g. O'1 becomes O''1; null comes back as null, which string concatenation
			// then writes as an empty literal.
			return value == null ? value : value.Replace("'", "''");
		}

		// 伝票IDから、該当するオーダーの情報をかき集める
		public bool getOrderData(string Order_ID,	// オーダーID 
		out ZENROTIX.Controller.Common.OpeScreenOrderInfo_Item item , // OpeScreenOrderInfo の alias
		uint IsEditImageLoad,// 編集完了画像ロードフラグ（0：ロードする、それ以外：ロードしない）
		bool bBoth,
		bool bIsISO,
		ZENROTIX.Controller.Common.OpeScreenOrder_Item opeScreenOrderItem,
		bool procType)
		{
			// The out item is created first, so the caller always gets an object, partly filled if
			// a later step throws.
			item = new ZENROTIX.Controller.Common.OpeScreenOrderInfo_Item();

			// ここでOrderIDと一致するデータをかき集める
			// Frame_Info 表から該当するデータを、正順で取得するための検索キーワード格納
			string keyFrame = "select xmlData from tbl_frame_info where Order_ID='" + EscapeSqlLiteral(Order_ID) + "' order by piece_id,frame_no;";

			// Print_Info 表から該当するデータを、正順で取得するための検索キーワード格納
			string keyPrint = "select xmlData,order_no_disp from tbl_print_outimage_info where Order_ID='" + EscapeSqlLiteral(Order_ID) + "';";

			// Print_Info 表から該当するデータを、正順で取得するための検索キーワード格納
			string keyLabelIndex = "select xmlData,order_no_disp from tbl_print_outimage_labelindex_info_disp where Order_ID='" + EscapeSqlLiteral(Order_ID) + "';";

			// PrintCH_Settings 表から該当するデータを、取得するための検索キーワード格納
			string keyPrintSetting = "select xmlData from tbl_print_ch_settings where Order_ID='" + EscapeSqlLiteral(Order_ID) + "';";

			// Piece_Info 表から該当するデータを、取得するための検索キーワード格納
			string keyPice = "select xmlData from tbl_piece_info where Order_ID='" + EscapeSqlLiteral(Order_ID) + "' order by piece_id;";

			// 検索結果を格納するためのデータテーブル
			DataTable dtFrame = new DataTable();
			DataTable dtPrint = new DataTable();
			DataTable dtPrintSetting = new DataTable();
			DataTable dtPiece = new DataTable();
			DataTable dtLabelIndex = new DataTable();

			string theXmlStr;	// XMLで解析するための文字列を格納する

			// An exception in any step below is logged by the outer catch and skips every
			// remaining step; the tables are still disposed, true is still returned, and whatever
			// was already added to item stays.
			try
			{
				/////////////////////////////////////////////////////////////////////////////////////
                // オーダー画面での、[ファイル名][サイズ]領域設定
				/////////////////////////////////////////////////////////////////////////////////////
				// 上記した『検索キーワード』で検索し、いくつのデータが合致しているか調べる

				if( (int)m_DB.Select( keyFrame, ref dtFrame ) == (int)manageDB.ProcResult.Success && dtFrame.Rows.Count>0 )
				{
					// Rows come ordered by piece then frame number, and each row appends exactly
					// one entry to fileName, size, ID and IsNoneImage, so those lists stay
					// index-aligned.
					foreach( DataRow row in dtFrame.Rows )
					{
						// データテーブルから一致した、XMLのデータを、テンポラリ(一時的なデータ格納用)の Frame_Info 構造体に変換する
						theXmlStr = row[0].ToString();	//row はdatatableから引っ張ってきたデータが１行分入っている

						// The XML text is turned into UTF-8 bytes because XMLMem2Struct reads from
						// a byte buffer.
						byte[] xmlByteData = System.Text.Encoding.UTF8.GetBytes(theXmlStr.ToString());
						ZENROTIX.Controller.Common.XMLACC.Frame_Info tmpFrameItem;
						ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLMem2Struct<ZENROTIX.Controller.Common.XMLACC.Frame_Info>(xmlByteData, out tmpFrameItem);

						// Upper-casing makes the later ".RAW" test case-insensitive; a name with
						// no extension gives an empty string.
						string fileExtension = System.IO.Path.GetExtension(tmpFrameItem.m_FOriginal_Image_Source.m_FFile_Name).ToUpper();//ただしくはFrameIDのこと
	                     
                        //クリッキーアルバムの編集済み画像確認
                        if (IsEditImageLoad == 0) //フォルダから編集済み画像をロード
						{
							// With no extension, a blank name and a "----" placeholder are still
							// added so the lists stay aligned.
							if (fileExtension == string.Empty)
							{
								item.fileName.Add("");
								item.size.Add("----");
							}
							else if (tmpFrameItem.m_VWG_None_Image_Info.Count > 0)
							{
								// ================ファイル名を表示================================
								item.fileName.Add(System.IO.Path.GetFileName(tmpFrameItem.m_VWG_None_Image_Info[0].m_FWG_None_Image_Path));
								// =================サイズ表示=========================
								item.size.Add("----");  // オーダー画面でサイズは表示しない事になったので預かりシステムからのデータは空文字。
	                           
							}
							else
							{
								// Non-RAW images show the original file name and the full-scan
								// size; RAW images show the first frame-number string and the
								// valid size instead.
								if (fileExtension != ".RAW")
								{
									uint iWidth;
									uint iHeight;

									// Only the first entry of each size list is read, so these
									// lists must hold at least one element.
									iWidth = tmpFrameItem.m_FOriginal_Image_Source.m_VFullScan_Image_Size_W[0];
									iHeight = tmpFrameItem.m_FOriginal_Image_Source.m_VFullScan_Image_Size_H[0];

									// ファイル名を格納する
									// ===============ファイル名を表示=================
									item.fileName.Add(tmpFrameItem.m_FOriginal_Image_Source.m_FFile_Name);

									// ===============サイズ表示=================
									if ((iWidth == 0 && iHeight == 0))
									{
										// Both dimensions being zero means no size is known, so a
										// placeholder is shown; one zero side alone still prints,
										// e.g. "0x480".
										item.size.Add("----");
									}
									else
									{
										// A width of 4000 and a height of 3000 give "4000x3000".
										item.size.Add(iWidth.ToString() + "x" + iHeight.ToString());
									}
								}
								else		// RAW画像かどうか
								{
									uint iWidth;
									uint iHeight;

									iWidth = tmpFrameItem.m_FOriginal_Image_Source.m_VFullScan_Image_Valid_Size_W[0];
									iHeight = tmpFrameItem.m_FOriginal_Image_Source.m_VFullScan_Image_Valid_Size_H[0];

									// ファイル名を格納する
									//==============ファイル名を表示==================
									item.fileName.Add(tmpFrameItem.m_VFrame_No_Str[0]);
									// =================サイズ表示====================
									if (iWidth > iHeight)
									{
										item.size.Add(iWidth.ToString() + "x" + iHeight.ToString());
									}
									else
									{
										item.size.Add(iHeight.ToString() + "x" + iWidth.ToString());
									}
								}
							}

						}
						else	//ソースからロード
						{
							// ファイル名を格納する
							// ===============ファイル名を表示=================
							item.fileName.Add(tmpFrameItem.m_FOriginal_Image_Source.m_FFile_Name);

							// ===============サイズ表示=================
							// オーダー画面でサイズは表示しなくなった。
							item.size.Add( "---" );  
						}

						// ID、表示順を格納する
						item.ID.Add((item.fileName.Count).ToString());

						// This flag follows the same none-image test as the name branch above, so
						// the screen can tell which rows show a composed none-image file.
						if (tmpFrameItem.m_VWG_None_Image_Info.Count > 0)
						{
							item.IsNoneImage.Add(true);
						}
						else
						{
							item.IsNoneImage.Add(false);
						}

                        // ファイルサイズを集計
                        try
                        {
                            // When edited images are loaded, one file is measured (the none-image
                            // file if present, else the original); otherwise m_FFile_Path is
                            // treated as a folder and summed recursively. A missing path only logs
                            // and skips this frame's size, and the loop continues.
                            if (IsEditImageLoad == 0) //フォルダから編集済み画像をロード
                            {
                                if (tmpFrameItem.m_VWG_None_Image_Info.Count > 0)
                                {
                                    // 編集済みのNONE画像合成データがあるかどうか
                                    System.IO.FileInfo theFileInfo = new System.IO.FileInfo(tmpFrameItem.m_VWG_None_Image_Info[0].m_FWG_None_Image_Path);
                                    item.totalFileSize += theFileInfo.Length;
                                }
                                else
                                {
                                    // 編集済みデータ取得
                                    System.IO.FileInfo theFileInfo = new System.IO.FileInfo(tmpFrameItem.m_FOriginal_Image_Source.m_FFile_Path);
                                    item.totalFileSize += theFileInfo.Length;
                                }
                            }
                            else 
                            {
                                // ソースからのデータ取得
                                item.totalFileSize += GetDirectoryFileSize(tmpFrameItem.m_FOriginal_Image_Source.m_FFile_Path);
                            }
                        }
                        catch (Exception ex)
                        {
                            // This inner catch writes to dbLog, while the outer catch writes to
                            // opeLog.
                            CCommonLog.dbLog.LogToMemory(CCommonLog.LOG_PRIORITY.CLOG_LOW,
                                String.Format("Exception : {0} : {1}", ex.Message, ex.GetType().ToString()));
                            CCommonLog.putLogStackTrace(CCommonLog.dbLog, ex.StackTrace);
                        }
					}
				}

                /////////////////////////////////////////////////////////////////////////////////////
                // オーダー画面での、[枚数]領域設定
                /////////////////////////////////////////////////////////////////////////////////////
				// 上記した『検索キーワード』で検索し、いくつのデータが合致しているか調べる
				if ((int)m_DB.Select(keyPrint, ref dtPrint) == (int)manageDB.ProcResult.Success && dtPrint.Rows.Count > 0)
				{
					// Index prints are counted apart from the C/P/H totals and added to indexCount
					// once, after the loop.
					int iIndexNum = 0;
					foreach (DataRow rowCnt in dtPrint.Rows)
					{
						// データテーブルから一致した、XMLのデータを、テンポラリ(一時的なデータ格納用)の Frame_Info 構造体に変換する
						theXmlStr = rowCnt[0].ToString();	//row はdatatableから引っ張ってきたデータが１行分入っている
						byte[] xmlByteData = System.Text.Encoding.UTF8.GetBytes(theXmlStr.ToString());
						ZENROTIX.Controller.Common.XMLACC.Print_Info tmpPrintItem;
						ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLMem2Struct<ZENROTIX.Controller.Common.XMLACC.Print_Info>(xmlByteData, out tmpPrintItem);
						
						// m_FPrintRept is the repeat count for this output image and is the amount
						// added to the counters below.
						int iPrintNum = (int)tmpPrintItem.m_FPrintRept;
						// Column 1 (order_no_disp) decides where the print size is read. Normal
						// rows read it under the created image's frame. Frame, Package and Album
						// rows read it one created-image level deeper. Any other non-index type
						// counts as C, and index rows go to iIndexNum. A Normal row with size 1
						// and repeat 3 adds 3 to P and 3 to totalCount.
						if (rowCnt[1].ToString() == "Normal")
						{
							// Size values 0, 1 and 2 map to C, P and H; any other value leaves
							// those three unchanged but is still added to totalCount.
							switch (tmpPrintItem.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_Vprintsize[0])
							{
								case   0: item.C = item.C + iPrintNum; break;
								case   1: item.P = item.P + iPrintNum; break;
								case   2: item.H = item.H + iPrintNum; break;
							}
							item.totalCount = item.totalCount + iPrintNum;
						}
						else if (rowCnt[1].ToString() == "Frame" || rowCnt[1].ToString() == "Package" || rowCnt[1].ToString() == "Album")
						{
							switch (tmpPrintItem.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_Vprintsize[0])
							{
								case	0: item.C = item.C + iPrintNum; break;
								case	1: item.P = item.P + iPrintNum; break;
								case	2: item.H = item.H + iPrintNum; break;
							}
							item.totalCount = item.totalCount + iPrintNum;
						}
						else if (rowCnt[1].ToString() != "index")
						{
							item.C = item.C + iPrintNum;
							item.totalCount = item.totalCount + iPrintNum;
						}
                        else if (rowCnt[1].ToString() == "index")
                        {
							iIndexNum = iIndexNum + iPrintNum;
						}
					}
                    // When bBoth is set, the index total is halved with integer division, so 5
                    // becomes 2; otherwise it is added as is.
                    item.indexCount = item.indexCount + (uint)(bBoth ? iIndexNum / 2 : iIndexNum);
				}

				// インデックスラベルプリント
				if((int)m_DB.Select( keyLabelIndex, ref dtLabelIndex ) == (int)manageDB.ProcResult.Success && dtLabelIndex.Rows.Count>0 )
				{
					// Label index rows add their repeat counts straight to indexCount, with no
					// halving for bBoth.
					foreach( DataRow row in dtLabelIndex.Rows )
					{
						// データテーブルから一致した、XMLのデータを、テンポラリ(一時的なデータ格納用)の Frame_Info 構造体に変換する
						theXmlStr = row[0].ToString();	//row はdatatableから引っ張ってきたデータが１行分入っている
						byte[] xmlByteData = System.Text.Encoding.UTF8.GetBytes(theXmlStr.ToString());
						ZENROTIX.Controller.Common.XMLACC.Print_Info tmpPrintItem;
						ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLMem2Struct<ZENROTIX.Controller.Common.XMLACC.Print_Info>(xmlByteData, out tmpPrintItem);

						int iPrintNum = (int)tmpPrintItem.m_FPrintRept;
						item.indexCount = item.indexCount + (uint)iPrintNum;
					}
				}

				// 上記した『検索キーワード』で検索し、いくつのデータが合致しているか調べる
				item.mediaName = new List<string>();
				// Only settings with the output-media switch on contribute. Each such row appends
				// one media type name. mediaCount and mediaService are overwritten on every row,
				// so the last matching row decides them.
				if ( (int)m_DB.Select( keyPrintSetting, ref dtPrintSetting ) == (int)manageDB.ProcResult.Success && dtPrintSetting.Rows.Count>0 )
				{
					foreach( DataRow row in dtPrintSetting.Rows )
					{
						// データテーブルから一致した、XMLのデータを、テンポラリ(一時的なデータ格納用)の Frame_Info 構造体に変換する
						theXmlStr = row[0].ToString();	//row はdatatableから引っ張ってきたデータが１行分入っている
						byte[] xmlByteData = System.Text.Encoding.UTF8.GetBytes(theXmlStr.ToString());
						ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings tmpPrintCHSetItem;
						ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLMem2Struct<ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings>(xmlByteData, out tmpPrintCHSetItem);

						if (tmpPrintCHSetItem.m_FOutput_Media_Setting.m_FOutMediaSw == (uint)ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings.E_OUTMEDIA_SW.OUTMEDIA_ON)
						{
							//　出力メディア数
							if (procType == true)
							{
								// procType true takes the count stored in the settings; false
								// takes OutputMediaNum from the passed opeScreenOrderItem.
								item.mediaCount = tmpPrintCHSetItem.m_FOutput_Media_Setting.m_FOutMediaCount;
							}
							else
							{
								item.mediaCount = opeScreenOrderItem.OutputMediaNum;
							}
							// サービス名
							item.mediaService = tmpPrintCHSetItem.m_FOutput_Media_Setting.m_VOutMediaServiceName[0];

							item.mediaName.Add(tmpPrintCHSetItem.m_FOutput_Media_Setting.m_VOutMediaType[0]);
						}
					}
				}

				/////////////////////////////////////////////////////////////////////////////////////
                // オーダー画面での、[メディアタイプ]領域設定
				/////////////////////////////////////////////////////////////////////////////////////
				// 上記した『検索キーワード』で検索し、いくつのデータが合致しているか調べる
				if ( (int)m_DB.Select( keyPice, ref dtPiece ) == (int)manageDB.ProcResult.Success && dtPiece.Rows.Count>0 )
				{
					// Each piece's input media ID is turned into display text by
					// CMessageMan.getMessage. The text is appended only if it is not already in
					// the list, so repeats collapse and first-seen order is kept.
					foreach( DataRow row in dtPiece.Rows )
					{
						// データテーブルから一致した、XMLのデータを、テンポラリ(一時的なデータ格納用)の Frame_Info 構造体に変換する
						theXmlStr = row[0].ToString();	//row はdatatableから引っ張ってきたデータが１行分入っている
						byte[] xmlByteData = System.Text.Encoding.UTF8.GetBytes(theXmlStr.ToString());
						ZENROTIX.Controller.Common.XMLACC.Piece_Info tmpPieceItem;
						ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLMem2Struct<ZENROTIX.Controller.Common.XMLACC.Piece_Info>(xmlByteData, out tmpPieceItem);

						// Both branches add the same message; the count check only skips the
						// duplicate scan while the list is empty.
						if (item.inputMediaTypeName.Count > 0)
						{
							string message;
							bool isHit;

							message = ZENROTIX.Controller.Common.CMessageMan.getMessage((int)tmpPieceItem.m_VInput_Media_Type[0].m_VInput_Media_CHSID_Name[0]);
							isHit = false;
							for (int i = 0; i < item.inputMediaTypeName.Count; i++)
							{
								if (item.inputMediaTypeName[i] == message)
								{
									isHit = true;
									break;
								}
							}
							if (isHit == false)
							{
								item.inputMediaTypeName.Add(message);
							}
						}
						else
						{
							item.inputMediaTypeName.Add(ZENROTIX.Controller.Common.CMessageMan.getMessage((int)tmpPieceItem.m_VInput_Media_Type[0].m_VInput_Media_CHSID_Name[0]));
						}
					}

				}

                ///////////////////////////////////////////////////////////////////////////
                // 使用紙情報取得処理追加
                ///////////////////////////////////////////////////////////////////////////
                manageOrder.manageOrderData mdb = new ZENROTIX.DB.manageOrder.manageOrderData();

                // Paper and printer names and counters come from a separate manageOrderData
                // object, which is closed by closeDB at the end of the try block.
                mdb.SelectPaperCounter(Order_ID, out item.paperName, out item.paperCounter);

                mdb.SelectPrinterCounter(Order_ID, out item.printerName, out item.printerCounter);

                item.mediaCounter = new List<int>();

                // mediaCounter gets at most one entry, the mediaCount set above, and only when a
                // media service name was set.
                if (item.mediaService != String.Empty)
                {
                    item.mediaCounter.Add((int)item.mediaCount);
                }

				// For ISO output, the size of the first file in the order's ISOImage folder is
				// added to the total. An empty folder resets the total to zero and logs the path.
				// A missing folder makes GetFiles throw, which ends the remaining steps through
				// the outer catch.
				if (bIsISO == true)
				{
					string theFilePath = ZENROTIX.Controller.Common.CCommonConfigXml.getImageFolderPath() + System.IO.Path.DirectorySeparatorChar + Order_ID;
					string thePathIso = theFilePath + "\\ISOImage";
					string[] fileArray = System.IO.Directory.GetFiles(thePathIso);
					if (0 < fileArray.Length)
					{
						FileInfo theFileInfo = new FileInfo(fileArray[0]);
						item.totalFileSize = item.totalFileSize + theFileInfo.Length;
					}
					else
					{
						item.totalFileSize = 0;	// この処理はAdd処理の後にやらないと消えない
						CCommonLog.opeLog.LogToMemory(CCommonLog.LOG_PRIORITY.CLOG_NORMAL, "[ISO] getOrderData  totalFileSize = 0, Path : " + thePathIso);
					}
					
				}

				#region 追加コード - プロパティ画面用情報取得処理
				// フォルダ名
				string FilePath = ZENROTIX.Controller.Common.CCommonConfigXml.getImageFolderPath()
				+ Path.DirectorySeparatorChar + Order_ID + Path.DirectorySeparatorChar + "Output";
				// セクション名
                string section = "PrnInfo";
			
				// The capacity of 1024 is also passed as the buffer size to
				// GetPrivateProfileString, so longer paper-name strings are limited to that
				// buffer.
				StringBuilder retStr = new StringBuilder(1024);
		
				string key;
				string defStr;

				// 複数台出力対応
				int RetNum;
				// One tPrnSortInfo_Item is built for each IP address, paired by index with Output,
				// so Output needs at least as many entries as ipAddress.
				item.PrintInfo = new List<ZENROTIX.Controller.Common.tPrnSortInfo_Item>();
			
				for (RetNum = 0; RetNum < opeScreenOrderItem.ipAddress.Count; RetNum++ ){
					ZENROTIX.Controller.Common.tPrnSortInfo_Item PrintInfo = new ZENROTIX.Controller.Common.tPrnSortInfo_Item();
					// IPアドレスの読み込み
					string filename = FilePath + Path.DirectorySeparatorChar + opeScreenOrderItem.ipAddress[RetNum] + "_l.ini";
					// プリンタ名
					PrintInfo.PrinterName = opeScreenOrderItem.Output[RetNum];
					// 総出力枚数
					key = "ImgCnt";
					defStr = "0";
					ZENROTIX.WIN32API.CTalmevexWin32API.GetPrivateProfileInt(section, key, 0, filename);
					// 出力枚数
					key = "PrintNum";
					defStr = "0";
					PrintInfo.Quantity = ZENROTIX.WIN32API.CTalmevexWin32API.GetPrivateProfileInt(section, key, 0, filename);
					// 使用紙名
					key = "PaperName";
					defStr = "";
					ZENROTIX.WIN32API.CTalmevexWin32API.GetPrivateProfileString(section, key, defStr, retStr, (uint)retStr.Capacity, filename);
                    // The paper name string is split on commas into an array; an empty value gives
                    // a one-element array holding "".
                    PrintInfo.PaperName = retStr.ToString().Split(',');
					// 両面フラグ
					key = "Duplex";
					defStr = "0";
					PrintInfo.Duplex = ZENROTIX.WIN32API.CTalmevexWin32API.GetPrivateProfileInt(section, key, 0, filename);
					// 1枚目バナー画像ファイル名
					PrintInfo.firstImgPath = FilePath + Path.DirectorySeparatorChar + opeScreenOrderItem.ipAddress[RetNum] + "_f.bmp";
					// 最終バナー画像ファイル名
					PrintInfo.lastImgPath = FilePath + Path.DirectorySeparatorChar + opeScreenOrderItem.ipAddress[RetNum] + "_l.bmp";

					item.PrintInfo.Add(PrintInfo);
				}
				#endregion

				mdb.closeDB();
			}
			catch (Exception ex)
			{
				// Any failure in the steps above ends up here and is logged with its stack trace
				// to opeLog.
				CCommonLog.opeLog.LogToMemory(CCommonLog.LOG_PRIORITY.CLOG_LOW, ex.Message + " : " + ex.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.opeLog, ex.StackTrace);
			}
			// カーソル、構造体をnull参照することにより、明示的にメモリを解放し、ガーベジコレクタの動作を抑制する。
			dtFrame.Dispose();
			dtPrint.Dispose();
			dtPrintSetting.Dispose();
			dtPiece.Dispose();
			dtLabelIndex.Dispose();
			// The result is true on every path, including after a logged exception, so callers
			// cannot tell from it whether item is complete.
			return true;
		}

		/// <summary>
		/// 指定オーダーの合計ファイルサイズを返します
		/// </summary>
		/// <param name="Order_ID">オーダーＩＤ </param>
		/// <returns></returns>
		public long getTotalFileSize(string Order_ID)
		{
			// The total is the sum of the lengths of each frame's m_FFile_Path, read as a single
			// file, with no edited-image or folder handling; it is 0 when no rows match.
			long iSize = 0;

			// ここでOrderIDと一致するデータをかき集める
			// Frame_Info 表から該当するデータを、正順で取得するための検索キーワード格納
			string keyFrame = "select xmlData from tbl_frame_info where Order_ID='" + EscapeSqlLiteral(Order_ID) + "' order by piece_id,frame_no;";

			// 検索結果を格納するためのデータテーブル
			DataTable dtFrame = new DataTable();

			// 検索キーワードで検索し、いくつのデータが合致しているか調べる
			if ((int)m_DB.Select(keyFrame, ref dtFrame) == (int)manageDB.ProcResult.Success && dtFrame.Rows.Count > 0)
			{
				string theXmlStr;
				foreach (DataRow row in dtFrame.Rows)
				{
					// データテーブルから一致した、XMLのデータを、テンポラリ(一時的なデータ格納用)の Frame_Info 構造体に変換する
					theXmlStr = row[0].ToString();	//row はdatatableから引っ張ってきたデータが１行分入っている

					byte[] xmlByteData = System.Text.Encoding.UTF8.GetBytes(theXmlStr.ToString());
					ZENROTIX.Controller.Common.XMLACC.Frame_Info tmpFrameItem;
					ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLMem2Struct<ZENROTIX.Controller.Common.XMLACC.Frame_Info>(xmlByteData, out tmpFrameItem);

                    // ファイルサイズを集計
                    try
                    {
                        // A missing or unreadable file is logged and skipped, so the total covers
                        // only the files that could be measured.
                        System.IO.FileInfo theFileInfo = new System.IO.FileInfo(tmpFrameItem.m_FOriginal_Image_Source.m_FFile_Path);
                        iSize = iSize + theFileInfo.Length;
                    }
                    catch (Exception ex)
                    {
                        CCommonLog.opeLog.LogToMemory(CCommonLog.LOG_PRIORITY.CLOG_LOW,
                            String.Format("getTotalFileSize()_2 Exception : {0} : {1}", ex.Message, ex.GetType().ToString()));
                        CCommonLog.putLogStackTrace(CCommonLog.opeLog, ex.StackTrace);
                    }
				}
			}
			// カーソル、構造体をnull参照することにより、明示的にメモリを解放し、ガーベジコレクタの動作を抑制する。
			dtFrame.Dispose();

            #region プロセスのWorking Setを再設定する
            // Collecting, then waiting for finalizers, then collecting again also frees objects
            // that are released only after their finalizers have run.
            try
            {
                // 明示的にガーベジコレクションを実行する
                GC.Collect();							// 不要なメモリを解放できるオブジェクトを探し出し、解放する
                System.GC.WaitForPendingFinalizers();   // ファイナライザが動作しているかもしれないので、終了を待つ
                GC.Collect();							// 上記処理にて生じた無駄ガーベジに対し、やり残しがないようGCをかける。
                // GetTotalMemory(false) returns the managed heap size in bytes without forcing
                // another collection; it sets the new maximum working set below.
                double totalMemory = (double)System.GC.GetTotalMemory(false);	// 現在のメモリ使用量を取得する

                System.Diagnostics.Process myProc = System.Diagnostics.Process.GetCurrentProcess();
                // Dividing by 1024 twice gives megabytes for the log message only.
                long oldWorkingSet = myProc.WorkingSet64 / 1024 / 1024;

                // CE.NETのnkcManageCtrl.exeのプロセスに対し、関数 SetProcessWorkingSetSize と同じことをやりたいが
                // .NETの範囲内で同じことをやる方法がわからないので、代替案でワーキングセットを再設定する

                // 指定されたプロセスの最小メモリと最大メモリを再設定する
                // 最小メモリ
                myProc.MinWorkingSet = (IntPtr)1;
                // 最大メモリ
                myProc.MaxWorkingSet = (IntPtr)(long)(totalMemory * 1.2); // 要求メモリの２割増しに設定

                // ログ出力
                long newWorkingSet = myProc.WorkingSet64 / 1024 / 1024;
                CCommonLog.opeLog.LogToMemory(CCommonLog.LOG_PRIORITY.CLOG_DEBUG,
                    String.Format("ワーキングセットの再設定 : {0}MByte -> {1}MByte", oldWorkingSet, newWorkingSet));
            }
            catch (Exception ex)
            {
                // A failure while resetting the working set is logged, and the file total computed
                // above is still returned.
                CCommonLog.opeLog.LogToMemory(CCommonLog.LOG_PRIORITY.CLOG_LOW,
                    String.Format("getTotalFileSize()_1 Exception : {0} : {1}", ex.Message, ex.GetType().ToString()));
                CCommonLog.putLogStackTrace(CCommonLog.opeLog, ex.StackTrace);
            }
            #endregion

            return iSize;
		}

		//ディレクトリ内のすべてのファイルのサイズを取得します。
		//サブディレクトリも対象です。
		public static long GetDirectoryFileSize(string stDirPath)
		{
			// Wraps the path in a DirectoryInfo and uses the recursive overload.
			return GetDirectoryFileSize(new DirectoryInfo(stDirPath));
		}

		//ディレクトリ内のすべてのファイルのサイズを取得します。
		public static long GetDirectoryFileSize(DirectoryInfo hDirectoryInfo)
		{
			// Files at this level are added first, then each subfolder's total through recursion,
			// e.g. files of 10 and 20 bytes plus a subfolder holding 5 bytes give 35; a missing
			// folder throws to the caller.
			long lDirSize = 0;
			foreach (FileInfo fileinfo in hDirectoryInfo.GetFiles())
			{
				lDirSize = lDirSize + fileinfo.Length;
			}

			foreach (DirectoryInfo directoryInfo in hDirectoryInfo.GetDirectories())
			{
				lDirSize = lDirSize + GetDirectoryFileSize(directoryInfo);
			}

			return lDirSize;
		}
	}
}
