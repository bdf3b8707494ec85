/*
 * Builds the final print images for test (ring), album, package and index prints. Each entry point
 * first asks Collect to scale, rotate or correct the source images into printInfo, then composites
 * them through CompositeRingPrint or Composite, which call CreateICSAndComposite or
 * Composite_Index. State is shared through instance fields such as printInfo, PaperInf, pieceInf,
 * numImage and template, so the Collect step must run before compositing. Failures are logged to
 * the in-memory log and raised as talmevexCreateImageException tagged with the method name and
 * step number. On success the method logs and returns true.
 */
using System;
using System.Diagnostics;
using System.IO;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.Common.TalmevexException;

namespace ZENROTIX.OutImageCreate
{
	public partial class CompositeImage
	{
		#region ■テスト焼きプリント
		/// <summary>
		/// ■テスト焼きプリント
		/// </summary>
		/// <returns></returns>
		private Boolean RingPrint()
		{
			//拡大と縮小、回転
			Int32 i32PrintMode = this.numImage;
			// The Collect call receives numImage as the print mode. A false result is turned into
			// an exception, so this method either returns true or throws.
			if(!Collect.CreateRingImage(this.printInfo, this.PaperInf, this.pieceInf,
					this.PrinterInfo, this.configInf, this.PrinterProfInfo, i32PrintMode, this.Order_ID))
			{
				//エラー発生
				CCommonLog.outimageCreateLog.LogToMemory(DEF_COMMON.Common_Log.Emg_mode.EMG_SYSTEM,
					"失敗：テスト焼きプリント用本画像の拡大と縮小、回転");
				throw new talmevexCreateImageException("RingPrint()_1");
			}

			Collect.T_TEST_PRINT_INF testPrintInf = new Collect.T_TEST_PRINT_INF();
			// GetTestPrintTotalFeed fills testPrintInf and returns a total feed in millimetres.
			// Both the total and the per-picture feed are converted to pixels with the first
			// vertical resolution entry.
			Int32 i32PaperFeed = Collect.GetTestPrintTotalFeed(printInfo, PaperInf, out testPrintInf);
			Int32 i32FeedPix = Collect.ConverPixfromMm(i32PaperFeed, PaperInf.m_VSetResolusion[0]);
			Int32 i32PicturePrintFeed = Collect.ConverPixfromMm(testPrintInf.Feed, PaperInf.m_VSetResolusion[0]);
			// The total feed is stored in millimetres, not pixels, and is assigned before
			// printInfo is passed to GetAllocationInfo. Moving this line after that call would
			// change what the call receives.
			this.printInfo.m_FPaper_Size_H = (UInt32)i32PaperFeed;			// 写真部FEED位置設定
			Allocation_Info allocationInf = Collect.GetAllocationInfo(printInfo, PaperInf);

			Int32 i32Top = Collect.ConverPixfromMm(allocationInf.m_FTop, PaperInf.m_VSetResolusion[0]);
			// Every picture's X position is set to this value, which stays 0 here.
			Int32 i32LMagin = 0;

			// Pictures are stacked vertically, one feed apart. For example, with i32Top = 100 px
			// and i32PicturePrintFeed = 1200 px, picture 2 gets Y = 100 + 1200 * 2 = 2500.
			for(Int32 i = 0; i < numImage; i++)											// 写真部位置設定
			{
				// Only element 0 of each position list is used. An empty list gets one entry
				// appended, while a filled list has its first entry overwritten.
				if(printInfo.m_VCreated_Image[0].m_VCreated_Image[i].m_VComposite_Pos_X.Count == 0)
				{
					if(i32LMagin < 0)
					{
						printInfo.m_VCreated_Image[0].m_VCreated_Image[i].m_VComposite_Pos_X.Add(0);
					}
					else
					{
						printInfo.m_VCreated_Image[0].m_VCreated_Image[i].m_VComposite_Pos_X.Add(i32LMagin);
					}
				}
				else
				{
					printInfo.m_VCreated_Image[0].m_VCreated_Image[i].m_VComposite_Pos_X[0] = i32LMagin;
				}
				if(printInfo.m_VCreated_Image[0].m_VCreated_Image[i].m_VComposite_Pos_Y.Count == 0)
				{
					if(i32Top < 0)
					{
						// A negative top is dropped only when the list is empty. The overwrite
						// branch below adds i32Top whatever its sign.
						printInfo.m_VCreated_Image[0].m_VCreated_Image[i].m_VComposite_Pos_Y.Add(i32PicturePrintFeed * i);
					}
					else
					{
						printInfo.m_VCreated_Image[0].m_VCreated_Image[i].m_VComposite_Pos_Y.Add(i32Top + i32PicturePrintFeed * i);
					}
				}
				else
				{
					printInfo.m_VCreated_Image[0].m_VCreated_Image[i].m_VComposite_Pos_Y[0] = i32Top + i32PicturePrintFeed * i;
				}
			}

			// CompositeRingPrint reports failure by returning false, and that is converted into
			// the second tagged exception.
			if(!CompositeRingPrint())
			{
				//エラー発生
				CCommonLog.outimageCreateLog.LogToMemory(DEF_COMMON.Common_Log.Emg_mode.EMG_SYSTEM,
					"失敗：テスト焼きプリントの合成");
				throw new talmevexCreateImageException("RingPrint()_2");
			}
			CCommonLog.outimageCreateLog.LogToMemory(DEF_COMMON.Common_Log.Emg_mode.EMG_SYSTEM, "成功：テスト焼きプリント");
			return true;
		}
		#endregion

		#region ■アルバムプリント画像
		/// <summary>
		/// アルバムプリントの合成
		/// </summary>
		/// <param name="strOrderID"></param>
		/// <returns></returns>
		private Boolean AlbumPrint(String strOrderID)
		{
			ICCS iccs = new ICCS();
			E_COMPERR comp_err = E_COMPERR.ERR_SUCCESS;

			// Only album prints prepare a template here. comp_err is passed by ref so the call can
			// report a detailed error code; PackagePrint skips this step.
			if(!CreateTemplateForPrint(ref comp_err))
			{
				CCommonLog.outimageCreateLog.LogToMemory(DEF_COMMON.Common_Log.Emg_mode.EMG_SYSTEM,
					"失敗：アルバムプリント用テンプレート画像の拡大と縮小、回転");
				throw new talmevexCreateImageException("AlbumPrint()_1");
			}

			// The bool argument is true for album prints and false for package prints. numImage is
			// passed by ref, so the image count may be updated by this call.
			if(!Collect.CreateAlbumPackImage(printInfo, PaperInf, pieceInf, PrinterInfo, configInf, PrinterProfInfo, ref numImage, true, strOrderID, printCH))
			{
				CCommonLog.outimageCreateLog.LogToMemory(DEF_COMMON.Common_Log.Emg_mode.EMG_SYSTEM,
					"失敗：アルバムプリント用本画像の拡大と縮小、回転");
				throw new talmevexCreateImageException("AlbumPrint()_2");
			}

			Boolean bret;

			// Composite gets pieceInf and the first frame of the first created image only when
			// both lists are non-empty. Otherwise it is called with nulls.
			if (printInfo.m_VCreated_Image.Count > 0)
			{
				if (printInfo.m_VCreated_Image[0].m_VFrame_Info.Count > 0)
				{
					bret = Composite(pieceInf, printInfo.m_VCreated_Image[0].m_VFrame_Info[0]);
				}
				else
				{
					bret = Composite(null, null);
				}
			}
			else
			{
				bret = Composite(null, null);
			}

			if (!bret)
			{
				CCommonLog.outimageCreateLog.LogToMemory(DEF_COMMON.Common_Log.Emg_mode.EMG_SYSTEM, "失敗：アルバムプリントの合成");
				throw new talmevexCreateImageException("AlbumPrint()_3");
			}

			CCommonLog.outimageCreateLog.LogToMemory(DEF_COMMON.Common_Log.Emg_mode.EMG_SYSTEM, "成功：アルバムプリント");
			return true;
		}
		#endregion

		#region ■パッケージプリント画像
		/// <summary>
		/// パッケージプリント画像
		/// </summary>
		/// <param name="strOrderID"></param>
		/// <returns></returns>
		private Boolean PackagePrint(String strOrderID)
		{
			if(!Collect.CreateAlbumPackImage(printInfo, PaperInf, pieceInf, PrinterInfo, configInf, PrinterProfInfo, ref numImage, false, strOrderID, printCH))
			{
				CCommonLog.outimageCreateLog.LogToMemory(DEF_COMMON.Common_Log.Emg_mode.EMG_SYSTEM,
					"失敗：パッケージプリント用本画像の拡大と縮小、回転");
				throw new talmevexCreateImageException("PackagePrint()_1");
			}

			Boolean bret;

			if (printInfo.m_VCreated_Image.Count > 0)
			{
				if (printInfo.m_VCreated_Image[0].m_VFrame_Info.Count > 0)
				{
					bret = Composite(pieceInf, printInfo.m_VCreated_Image[0].m_VFrame_Info[0]);
				}
				else
				{
					bret = Composite(null, null);
				}
			}
			else
			{
				bret = Composite(null, null);
			}

			if (!bret)
			{
				CCommonLog.outimageCreateLog.LogToMemory(DEF_COMMON.Common_Log.Emg_mode.EMG_SYSTEM,
					"失敗：パッケージプリントの合成");
				throw new talmevexCreateImageException("PackagePrint()_2");
			}

			CCommonLog.outimageCreateLog.LogToMemory(DEF_COMMON.Common_Log.Emg_mode.EMG_SYSTEM,
				"成功：パッケージプリント");
			return true;
		}
		#endregion

		#region ■優待券印字
		/// <summary>
		/// ■優待券印字
		/// </summary>
		/// <returns></returns>
		private Boolean PriceSheetPrint()
		{
			// Returns true without doing any work.
			return true;
		}
		#endregion

		#region ■インデックス画像
		/// <summary>
		/// ■インデックスプリント用サムネイル画像作成
		/// </summary>
		/// <param name="strOrderID"></param>
		/// <returns></returns>
		public Boolean IndexPrint(String strOrderID)
		{
			// This public entry point returns false only when configInf is missing. Every later
			// failure throws instead.
			if(this.configInf == null)
			{
				return false;
			}

			// CPIdxPieceInfo is passed by ref, so this call may replace the instance's index piece
			// info.
			if(!Collect.ExecCorrectIndex(this.printInfo, this.PaperInf, this.pieceInf,
								 this.PrinterInfo, this.OrgID, this.configInf, this.PrinterProfInfo,
								 this.strLblIdxFileInfo, this.strSpilOver, this.printCH, ref this.CPIdxPieceInfo, strOrderID))
			{
				CCommonLog.outimageCreateLog.LogToMemory(DEF_COMMON.Common_Log.Emg_mode.EMG_SYSTEM,
					"失敗：インデックスプリント用サムネイル画像の作成");
				throw new talmevexCreateImageException("IndexPrint()_1");
			}

			Boolean bret;

			if (printInfo.m_VCreated_Image.Count > 0)
			{
				if (printInfo.m_VCreated_Image[0].m_VFrame_Info.Count > 0)
				{
					bret = Composite(pieceInf, printInfo.m_VCreated_Image[0].m_VFrame_Info[0]);
				}
				else
				{
					bret = Composite(null, null);
				}
			}
			else
			{
				bret = Composite(null, null);
			}

			if (!bret)
			{
				CCommonLog.outimageCreateLog.LogToMemory(DEF_COMMON.Common_Log.Emg_mode.EMG_SYSTEM,
					"失敗：インデックスプリントの合成");
				throw new talmevexCreateImageException("IndexPrint()_2");
			}

			CCommonLog.outimageCreateLog.LogToMemory(DEF_COMMON.Common_Log.Emg_mode.EMG_SYSTEM,
				"成功：インデックスプリント");

			return true;
		}
		#endregion

		#region ■テスト焼きプリント用合成画像作成処理
		/// <summary>
		/// ■テスト焼きプリント用合成画像作成処理
		/// </summary>
		/// <returns>成功/失敗</returns>
		private Boolean CompositeRingPrint()
		{
			// .NET JPEG Windows で保存してあるJPEGは、後で CMF  JPEG-DLL でアクセスできない
			// 変なものを吸い込んだ CMF Rio  JPEG-DLLが内部で落ちるので、一端ビットマップを作ってから
			// 作り直す

			String strFile = System.IO.Path.GetExtension(printInfo.m_VCreated_Image[0].m_FCreated_Image_Path);
			// These stay empty unless the created image is a JPEG. An empty strSourcePath later
			// means nothing needs to be restored.
			String strTmpFile = String.Empty;
			String strTmpFile2 = String.Empty;
			String strSourcePath = String.Empty; // main.bmp path backup. (or main.jpg if not empty)

			// The extension match is case-sensitive and accepts only ".JPG" and ".jpg".
			if(strFile == ".JPG" || strFile == ".jpg")
			{
				strSourcePath = String.Copy(printInfo.m_VCreated_Image[0].m_FCreated_Image_Path); // copy main.bmp path
				do
				{
					// The loop draws random names under the Tmp folder beside the application
					// directory until neither the .bmp nor the .jpg variant exists. That
					// guarantees both names are free for the compositing step.
					strTmpFile = System.Windows.Forms.Application.StartupPath + "\\..\\Tmp\\" + System.IO.Path.GetRandomFileName() + ".bmp"; // main.bmp
					strTmpFile2 = System.IO.Path.ChangeExtension(strTmpFile, 
						".jpg"); // main.jpg : temporarily main.bmp rename to main.jpg (swap extension)
				} while(System.IO.File.Exists(strTmpFile) || 
						System.IO.File.Exists(strTmpFile2));
				printInfo.m_VCreated_Image[0].m_FCreated_Image_Path = strTmpFile;
			}
			//画像合成処理および、ICS作成を実行
			if(!CreateICSAndComposite(INDEX_ICS.BITMAP, ((strSourcePath == string.Empty) ? false : true)))
			{
				// On failure the method returns before the original path is put back.
				return false;
			}
			if(strSourcePath != string.Empty)
			{
				// File.Move needs strTmpFile2 to exist and strSourcePath to be absent. It throws
				// otherwise, and CompositeRingPrint does not catch that.
				System.IO.File.Move(strTmpFile2, strSourcePath); // main.jpg -> main.bmp
				printInfo.m_VCreated_Image[0].m_FCreated_Image_Path = strSourcePath; // main.bmp
			}
			CCommonLog.outimageCreateLog.LogToMemory(DEF_COMMON.Common_Log.Emg_mode.EMG_SYSTEM,
				string.Format("[TESTPRINT] CompositeRingPrint() CreateImagePath : [{0}]",
				printInfo.m_VCreated_Image[0].m_FCreated_Image_Path));

			return true;
		}
		#endregion

		#region ■アルバム・パッケージ、インデックス用合成画像作成
		/// <summary>
		/// ■アルバム・パッケージ、インデックス用合成画像作成
		/// </summary>
		/// <param name="pieceInfo"></param>
		/// <param name="FrameInf"></param>
		/// <returns></returns>
		private Boolean Composite(Piece_Info pieceInfo, Frame_Info FrameInf)
		{
			try
			{
				// .NET JPEG Windows で保存してあるJPEGは、後で CMF  JPEG-DLL でアクセスできない
				// 変なものを吸い込んだ CMF Rio  JPEG-DLLが内部で落ちるので、一端ビットマップを作ってから
				// 作り直す
				String strTmpFile = String.Empty;
				String strTmpFile2 = String.Empty;
				String strSourcePath = String.Empty;
				// The same temporary-bitmap swap as in CompositeRingPrint is done here. In
				// addition, the .bmp name is recorded in m_TmpFile4Del.
				String strFile = System.IO.Path.GetExtension(printInfo.m_VCreated_Image[0].m_FCreated_Image_Path);
				if(strFile == ".JPG" || strFile == ".jpg")
				{
					strSourcePath = String.Copy(printInfo.m_VCreated_Image[0].m_FCreated_Image_Path);
					do
					{
						strTmpFile = System.Windows.Forms.Application.StartupPath + "\\..\\Tmp\\" + System.IO.Path.GetRandomFileName() + ".bmp";
						strTmpFile2 = System.IO.Path.ChangeExtension(strTmpFile, ".jpg");
					} while(System.IO.File.Exists(strTmpFile) || System.IO.File.Exists(strTmpFile2));
					printInfo.m_VCreated_Image[0].m_FCreated_Image_Path = strTmpFile;
					m_TmpFile4Del.Add(strTmpFile); ;
				}

				// The first template kind selects the path: 4 uses Composite_Index, 1 allows
				// front-print text, and any other value does a plain bitmap composite.
				if(template.m_VTemplete_Kind[0] == 4u)
				{
					if(!Composite_Index(((strSourcePath != String.Empty)?true:false)))
					{
						return false;
					}
					// For index templates the temporary bitmap is deleted right after a successful
					// composite, if it exists.
					if(strTmpFile != String.Empty && File.Exists(strTmpFile))
					{
						Collect.DelTmpFile(strTmpFile);
					}
				}
				else if(template.m_VTemplete_Kind[0] == 1u)
				{
					//英文F/P対応;テキスト情報をICSXMLに差し込む際に、
					//ピース数を必要とする。
					//実際に作成されたICSによって、どのテンプレートを使うかを決定するのは
					//ものすごく手間がかかるので、入力XMLによって制御してまう。
					bool bInsertFpInfo = false;
					// Front-print text is considered only when the first GUI info of the first
					// frame of the first image has its switch above 0. The indexes throw if any
					// list is empty, and the catch below turns that into false.
					if(0 < printInfo.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].
						m_VGui_Info[0].m_VFrontPrintSW[0])
					{
						//インデックスコマではここをとおらないから、大丈夫のはず
						Collect.GetFrameInfo(this.printInfo);
						Int32 i32PaperWidth = (Int32)this.printInfo.m_FPaper_Size_W;

						//既に英字捺印領域を考慮された用紙サイズが算出されている場合にはそちらを使う
						if(printInfo.m_VVirtual_Paper_Size_W.Count > 0)
						{
							i32PaperWidth = (Int32)printInfo.m_VVirtual_Paper_Size_W[0];
						}

						//Collect.GetFrameInfoで設定された画像に合わせて回転ON/OFFを反映した値に再設定
						Int32 i32Width = Collect.PrintRotate(i32PaperWidth, (Int32)this.printInfo.m_FPaper_Size_H);

						//コマ毎に処理を行っている（印刷位置がちがうので、まとめて処理できない）
						//printInfo.m_Vは、「コマ」ごとにbitmapを作っている

						//英字捺印の座標を設定
						bInsertFpInfo = FPCreate.CreateFPString(i32Width);

                        // In EZLab mode front-print text is never inserted, even if CreateFPString
                        // succeeded.
                        if (RunningMode.IsEZLabMode())
                        {
                            bInsertFpInfo = false;
                        }
					}

					// Front-print output takes two passes: a bitmap pass without the JPEG flag and
					// without piece or frame, then a text pass carrying the flag, piece and frame.
					if(bInsertFpInfo)
					{
						//英字捺印を、「背景」につける
						//コマ毎の
						if(!CreateICSAndComposite(INDEX_ICS.BITMAP, false))
						{
							return false;
						}
						//英字捺印を、写真につける
						if(!CreateICSAndComposite(INDEX_ICS.FP_TEXT, ((strSourcePath != String.Empty) ? true : false), pieceInfo, FrameInf))
						{
							return false;
						}
					}
					else
					{
						//英字捺印以外の文字なので、室温の下につける
						if(!CreateICSAndComposite(INDEX_ICS.BITMAP, ((strSourcePath != String.Empty) ? true : false), pieceInfo, FrameInf))
						{
							return false;
						}
					}
				}
				else
				{
					if(!CreateICSAndComposite(INDEX_ICS.BITMAP, ((strSourcePath != String.Empty) ? true : false)))
					{
						return false;
					}
				}

				// The swap is reversed only after the chosen path succeeds.
				if(strSourcePath != String.Empty)
				{
					File.Move(strTmpFile2, strSourcePath);
					printInfo.m_VCreated_Image[0].m_FCreated_Image_Path = strSourcePath;
				}
				return true;
			}
			catch(Exception Excep1)
			{
				// Any exception is logged as fatal with its type and stack trace and reported as
				// false. The calling method then raises the tagged exception.
				CCommonLog.outimageCreateLog.LogToMemory(DEF_COMMON.Common_Log.Emg_mode.EMG_FATAL,
					"Exception : Composite()");
				CCommonLog.outimageCreateLog.LogToMemory(DEF_COMMON.Common_Log.Emg_mode.EMG_FATAL,
					Excep1.Message + " : " + Excep1.GetType().ToString());
				CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, Excep1.StackTrace);
				return false;
			}
		}
		#endregion
	}
}
