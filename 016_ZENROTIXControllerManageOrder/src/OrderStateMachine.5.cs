/*
 * Distributes one print of an order to a chosen printer: it checks the printer and paper indexes,
 * updates the shipped count, registers the print to get a print number, and builds the output
 * print info for the print type. It then picks the output image extension and temp path, sets the
 * separator colour, stores the print info, decides whether a composite image is saved, and starts
 * image output. GetOnlinePrinterInfo is meant to be called once per candidate printer with the
 * same ref variables, so the first online printer wins. IsMagagineSupport and RemakeFramePrintInfo
 * are helpers for printer matching and frame prints.
 */
using System;
using System.IO;
using System.Drawing;
using ZENROTIX.Controller.Common;

namespace ZENROTIX.Controller.ManageOrder
{
	/// <summary>
	/// ステートマシンクラス(Order Control)
	/// </summary>
	public partial class OrderStateMachine
	{
		/// <summary>
		/// 次ステートの分配先プリンタをプリンタ情報に登録
		/// </summary>
		/// <param name="orderData">オーダーデータ</param>
		/// <param name="printType">プリントタイプ</param>
		/// <param name="printInfoStrct">プリント情報</param>
		/// <param name="printChStruct">プリントチャネル情報</param>
		/// <param name="ipAdress">IP</param>
		/// <param name="printInfoNo">プリント番号</param>
		/// <param name="paperInfoNo">紙情報</param>
		/// <param name="apcmXmlStruct">APCM XML</param>
		/// <param name="ext">拡張子</param>
		/// <param name="Judge_No">分割No.</param>
		private void DistributePrinter(ref tOrderData orderData,
										string Order_ID,
										UInt32 Piece_ID,
										UInt32 Job_ID,
										eOrderDataJudge_PrintType printType,
										ZENROTIX.Controller.Common.XMLACC.Print_Info printInfoStrct,
										ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings printChStruct,
										string ipAdress,
										Int32 printInfoNo,
										Int32 paperInfoNo,
										ZENROTIX.Controller.Common.XMLACC.ALLPRNXML apcmXmlStruct,
										string ext,
										Int32 Judge_No,
										ZENROTIX.Controller.Common.XMLACC.CONFIGXML configData,
										tWholeData wholeData,
										Int32 piecePos,
										Int32 JudgePos)
		{
			string outputPath;
			ZENROTIX.Controller.Common.XMLACC.Print_Info outputPrintInfo = new ZENROTIX.Controller.Common.XMLACC.Print_Info();
			Boolean isError = false;
			string errorMsg = string.Empty;

			// 範囲チェック
			if (apcmXmlStruct.m_VPrinters_Info.Count <= printInfoNo)
			{
				// Both indexes are checked before anything else because later steps index
				// m_VPrinters_Info[printInfoNo] and m_VPaper_Info[paperInfoNo] directly; the paper
				// check runs only when the printer index is valid.
				errorMsg = string.Format("DistributePrinter() Param ERROR  PrintInfoNo : {0},  Printers_Info.Count : {1}, ", printInfoNo, apcmXmlStruct.m_VPrinters_Info.Count);
				isError = true;
			}
			else if (apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VPaper_Info.Count <= paperInfoNo)
			{
				errorMsg = string.Format("DistributePrinter() Param ERROR  PaperInfoNo : {0},  Paper_Info.Count : {1}, ", paperInfoNo, apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VPaper_Info.Count);
				isError = true;
			}
			// On a bad index the error is shown and the exception is thrown, so no shipped count,
			// print number or output path is created for this call.
			if (isError)
			{
				ZENROTIX.Controller.Common.CtrlCommon.DispErrorAttention(10005u, 0u);
				throw new ZENROTIX.Controller.Common.TalmevexException.talmevexOrderStateMachineException(errorMsg);
			}

			if (ZENROTIX.Controller.Common.RunningMode.IsEZLabMode())
			{
				// In EZLab mode the repeat count is added unless all three of these hold:
				// EzLabOutPrintSW is 0, OutIndexSw is ON and EzLabOutMediaSW is 1.
				if (orderData.orderData.EzLabOutPrintSW != 0 || orderData.orderData.OutIndexSw != ZENROTIX.Controller.Common.eOnOff.ON ||
						orderData.orderData.EzLabOutMediaSW != 1)
				{
					// 出荷ROLL数を更新
					orderData.dispData.countAll += (int)printInfoStrct.m_FPrintRept;
				}
			}
			else if (orderData.orderData.DuplexPrintingInfo.Count > 0)
			{
				// For duplex orders the repeat count is added only when the judge item's first
				// Duplex_Printing_Side value is 0, so items with another side value add nothing.
				if (printInfoStrct.m_FPrintRept > 0 && orderData.judgeTbl[piecePos].item[JudgePos].Duplex_Printing_Side[0] == 0)
					orderData.dispData.countAll += (int)printInfoStrct.m_FPrintRept;
			}
			else
			{
				// 出荷ROLL数を更新
				orderData.dispData.countAll += (int)printInfoStrct.m_FPrintRept;
			}

			// ここから先一緒に動作したくないので、微小回転ﾌﾗｸﾞだけとっておく。
			Boolean isMicroRotate = IsMicroRotate(printInfoStrct);

			// 倍長時、原稿寸法を使う
			UInt32 printSize = 0;
			// The print size comes from the nested created image when template and nested image
			// entries exist, else from the top created image's frame info; any indexing failure is
			// logged and leaves printSize at 0.
			try
			{
				// endPnt1 エラーによる対応策
				if (printInfoStrct.m_VCreated_Image[0].m_VTemplete_Info.Count > 0 && printInfoStrct.m_VCreated_Image[0].m_VCreated_Image.Count > 0)
				{
					printSize = printInfoStrct.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_Vprintsize[0];
				}
				else
				{
					printSize = printInfoStrct.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_Vprintsize[0];
				}
			}
			catch (System.Exception e)
			{
				printSize = 0;
				m_OrderLog.LogToMemory(DebugLog.LOG_LV0, String.Format("DistributePrinter() Exception  : {0} : {1}", e.Message, e, GetType().ToString()));
				ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
			}

			ZENROTIX.OutImageCreate.VarietyFit.CSize vfCsize;

			// 印画リストに登録し、プリント番号を取得
			Int32 Print_No;
			// Any size other than P_size and HG_size, including an unrecognised value from the
			// fallback, is registered as C_size; the returned Print_No is used in the file names
			// and DB rows below.
			switch ((ZENROTIX.OutDeviceIf.OutDeviceIf.ePrintSizeSetting)printSize)
			{
				case ZENROTIX.OutDeviceIf.OutDeviceIf.ePrintSizeSetting.P_size:
					Print_No = RegistrationPrintOutImageListItem(ref orderData, Job_ID, Piece_ID, Judge_No, printInfoNo, paperInfoNo, isMicroRotate, ZENROTIX.OutDeviceIf.OutDeviceIf.ePrintSizeSetting.P_size, piecePos, JudgePos);
					break;
				case ZENROTIX.OutDeviceIf.OutDeviceIf.ePrintSizeSetting.HG_size:
					Print_No = RegistrationPrintOutImageListItem(ref orderData, Job_ID, Piece_ID, Judge_No, printInfoNo, paperInfoNo, isMicroRotate, ZENROTIX.OutDeviceIf.OutDeviceIf.ePrintSizeSetting.HG_size, piecePos, JudgePos);
					break;
				case ZENROTIX.OutDeviceIf.OutDeviceIf.ePrintSizeSetting.C_size:
				default:
					Print_No = RegistrationPrintOutImageListItem(ref orderData, Job_ID, Piece_ID, Judge_No, printInfoNo, paperInfoNo, isMicroRotate, ZENROTIX.OutDeviceIf.OutDeviceIf.ePrintSizeSetting.C_size, piecePos, JudgePos);
					break;
			}

			switch (printType)
			{
				case eOrderDataJudge_PrintType.NORMAL_PRINT:

					ZENROTIX.Controller.Common.eAcquireItemMedia ePrinter = ZENROTIX.Controller.Common.eAcquireItemMedia.ALL;
					// paperInfoNo ⇒ APCM XMLの紙設定情報のインデックス
					ZENROTIX.Controller.Common.XMLACC.Paper_Info m_ClipPaperInfo = apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VPaper_Info[paperInfoNo];

					// The media of the first acquire entry with this Piece_ID is used; with no
					// match ePrinter stays ALL, so Variety Fit is skipped.
					for (Int32 i = 0; i < orderData.acquireTbl.Count; i++)
					{
						if (orderData.acquireTbl[i].Piece_ID == Piece_ID)
						{
							ePrinter = orderData.acquireTbl[i].media;
							break;
						}
					}
					// VFの場合はバラエティフィットを適用
					if (ePrinter == ZENROTIX.Controller.Common.eAcquireItemMedia.VF && ZENROTIX.OutImageCreate.VarietyFit.ExecVarietyFitIF(printInfoStrct, m_ClipPaperInfo, out vfCsize, 0))
					{
						// 12インチ長尺方針
						if (ZENROTIX.Controller.Common.commonGlobal.IsOption_PaperLengthLimit12)
							ZENROTIX.OutImageCreate.VarietyFit.VarietyFitIF_LengthLimit12(ref printInfoStrct, m_ClipPaperInfo, ref vfCsize);

						// Only the paper height is taken from the Variety Fit size; width is left
						// as it was.
						printInfoStrct.m_FPaper_Size_H = (UInt32)vfCsize.cy;
					}

					outputPrintInfo = printInfoStrct;
					break;

				case eOrderDataJudge_PrintType.ALBUM_PRINT:

					outputPrintInfo = printInfoStrct;
					break;

				case eOrderDataJudge_PrintType.EDIT_PRINT:

					outputPrintInfo = printInfoStrct;
					// Edit prints reuse the input print info and only differ by this print kind
					// value.
					outputPrintInfo.m_FPrint_Kind = 3;
					break;

				case eOrderDataJudge_PrintType.FRAME_PRINT:

					// フレームプリント用に画像情報の編集 
					RemakeFramePrintInfo(printInfoStrct, out outputPrintInfo, Order_ID, Job_ID, Print_No);

					// テンポラリのFULLパスを取得
					outputPath = CCommonCtrlConfig.contConfig.PathReference.TempPath + @"\" + Order_ID + @"\job_" + Job_ID.ToString() + "_Outimage";
					// Frame prints point the nested created image at temp_{Job_ID}_{Print_No}.bmp
					// in the job's output folder, while the top created image path is set further
					// down for all types.
					outputPrintInfo.m_VCreated_Image[0].m_VCreated_Image[0].m_FCreated_Image_Path = Path.GetFullPath(outputPath) + @"\temp_" + Job_ID.ToString() + "_" + Print_No.ToString() + ".bmp";
					break;
				case eOrderDataJudge_PrintType.PACKAGE_PRINT:
					int pkgInfoNo;
					// Package numbers above 100 are looked up in PackExData.ini, others in
					// packdata.ini; for example 150 uses the first file and 100 the second. The
					// paths are relative, so they resolve against the process's current directory.
					if(printChStruct.m_FPrint_Setting.m_FPackage > 100)
					{
						pkgInfoNo = ZENROTIX.OutImageCreate.Collect.GetAreaNum("../../../common/data/package/PackExData.ini", (int)printChStruct.m_FPrint_Setting.m_FPackage);
					}
					else
					{
						pkgInfoNo = ZENROTIX.OutImageCreate.Collect.GetAreaNum("../../../common/data/package/packdata.ini", (int)printChStruct.m_FPrint_Setting.m_FPackage);
					}
					this.makePackagePrintInfo(printInfoStrct, out outputPrintInfo, Order_ID, Job_ID, Print_No, pkgInfoNo, (int)printChStruct.m_FPrint_Setting.m_FPackage);
                    break;
			}
				
			// The job output folder is created here for every print type, before the final image
			// path is built inside it.
			outputPath = CCommonCtrlConfig.contConfig.PathReference.TempPath + System.IO.Path.DirectorySeparatorChar + Order_ID + @"\job_" + Job_ID.ToString() + "_Outimage";
			Directory.CreateDirectory(outputPath);

            // EZLAB時の画像形式取得
			if (ZENROTIX.Controller.Common.RunningMode.IsEZLabMode())
            {
                int nscanFlag = 0;

                // In EZLab mode the extension may be replaced by GetOutImageExt4EZLab;
                // micro-rotated prints then always use .bmp.
                GetOutImageExt4EZLab(ref orderData, Piece_ID, ref ext, ref nscanFlag);

                if (isMicroRotate)
                    ext = ".bmp";
            }
            if (ZENROTIX.Controller.Common.RunningMode.IsEZSMMode())
            {
				// EZSM data is only built for print numbers below INDEX_PRINT_NO.
				if(Print_No < INDEX_PRINT_NO)
				{
                    ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings apcmXml = new ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings();
                    this.m_ManageOrderData.selectPrintCH_SettingsToStruct(Order_ID, ref apcmXml);
                    MainControl.ProcMakeOrderEZSM_Data_Normal(orderData, apcmXml, outputPrintInfo);

                    //印刷画像フォーマットの取得
                    if (!ZENROTIX.Controller.Common.RemotePJP.IsRemotePJPMode() ||
                        !ZENROTIX.Controller.Common.RemotePJP.BmpToJpeg)
                    {
                        ZENROTIX.Controller.Common.XMLACC.Frame_Info pstFrameInfo = ZENROTIX.OutImageCreate.Collect.GetFrameInfo(outputPrintInfo);
                        uint ImgProcSwitch = 0;
                        ZENROTIX.Controller.Common.COrderEZSMDataAcc.GetDoImgProcOnEZSM_OnOrderEZSMData(ref ImgProcSwitch, Order_ID, ZENROTIX.Controller.Common.ePrintStyle.NORMAL_PRINT, Piece_ID, pstFrameInfo.m_FFrame_No);
                        // The extension becomes .bmp only when no image processing is requested
                        // for this frame and the printer's first image info lists 1 as its first
                        // bitmap entry.
                        if ((ImgProcSwitch == 0) && (0 < apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VImage_Info.Count) && (apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VImage_Info[0].m_VBitmap.Count > 0) && (apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VImage_Info[0].m_VBitmap[0] == 1))
                        {
                            ext = ".bmp";
                            this.m_OrderLog.LogToMemory(DebugLog.LOG_LV3, "[EZKids\t]Bitmap 画像をサポートしているため拡張子を bmp に変更します");
                        }
                    }
				}
            }
            // リモート PJP 対応
            if (ZENROTIX.Controller.Common.RemotePJP.IsRemotePJPMode() && ZENROTIX.Controller.Common.RemotePJP.BmpToJpeg)
            {
                // This runs after the EZLab and EZSM steps, so a .bmp chosen there is still turned
                // into .jpg; the compare is case-insensitive, so .BMP also matches.
                string extWork = ext.ToLower();
                if (".bmp" == extWork)
                {
                    ext = ".jpg";
                    this.m_OrderLog.LogToMemory(DebugLog.LOG_LV3, "リモート PJP のため拡張子を jpg に変更します");
                }

            }
			// テンポラリのFULLパスを取得
			outputPrintInfo.m_VCreated_Image[0].m_FCreated_Image_Path = Path.GetFullPath(outputPath) + System.IO.Path.DirectorySeparatorChar + Job_ID.ToString() + "_" + Print_No.ToString() + ext;

			if (orderData.printOutImageTbl.Count > 0)
			{
				for (int i = 0; i < orderData.printOutImageTbl.Count; i++)
				{
					// Only the first table entry with this Job_ID gets the printer address,
					// because the loop breaks on the first match.
					if (orderData.printOutImageTbl[i].Job_ID == Job_ID)
					{
						//使用プリンタアドレスを格納　※プリント済み印画かを判断するため
						orderData.printOutImageTbl[i].ipAddress = ipAdress;
						break;
					}
				}
			}

			//ピース情報取得
			//XML ⇒ DB
			ZENROTIX.Controller.Common.XMLACC.Piece_Info tmpPieceData = new ZENROTIX.Controller.Common.XMLACC.Piece_Info();
			string tmpid;
			// The piece info read here feeds the separator colour, the composite image decision
			// and the image output below.
			m_ManageOrderData.selectPiece_InfoToStruct(Order_ID, Piece_ID, out tmpid, ref tmpPieceData);

			#region セパレータ色を設定する

			// セパレータ色デフォルト設定
			uint filmAttribute = 0;
			// With no film attribute listed, filmAttribute stays 0 and the default separator
			// colour is used.
			if (tmpPieceData.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count > 0)
				filmAttribute = tmpPieceData.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute[0];
			switch (filmAttribute)
			{
				// Film attributes 2 and 4 take the SpaceColor_Pos colour, all others the
				// SpaceColor colour; either way only empty colour lists are filled, so colours
				// already in the print info are kept.
				case 2:
				case 4:
					if (outputPrintInfo.m_VSpace_Color_R.Count == 0)
						outputPrintInfo.m_VSpace_Color_R.Add(configData.m_FPRM_Settings.m_FPrint_Operation.m_FSpaceColor_Pos.m_FRed);
					if (outputPrintInfo.m_VSpace_Color_G.Count == 0)
						outputPrintInfo.m_VSpace_Color_G.Add(configData.m_FPRM_Settings.m_FPrint_Operation.m_FSpaceColor_Pos.m_FGreen);
					if (outputPrintInfo.m_VSpace_Color_B.Count == 0)
						outputPrintInfo.m_VSpace_Color_B.Add(configData.m_FPRM_Settings.m_FPrint_Operation.m_FSpaceColor_Pos.m_FBlue);
					break;

				default:
					if (outputPrintInfo.m_VSpace_Color_R.Count == 0)
						outputPrintInfo.m_VSpace_Color_R.Add(configData.m_FPRM_Settings.m_FPrint_Operation.m_FSpaceColor.m_FRed);
					if (outputPrintInfo.m_VSpace_Color_G.Count == 0)
						outputPrintInfo.m_VSpace_Color_G.Add(configData.m_FPRM_Settings.m_FPrint_Operation.m_FSpaceColor.m_FGreen);
					if (outputPrintInfo.m_VSpace_Color_B.Count == 0)
						outputPrintInfo.m_VSpace_Color_B.Add(configData.m_FPRM_Settings.m_FPrint_Operation.m_FSpaceColor.m_FBlue);
					break;
			}

			// 枚数設定によるセパレータ色上書き
			if (orderData.m_PrintChData3401.Count > 0 &&
				orderData.m_PrintChData3401[0].m_FPrint_Setting.m_VWbColorSettingSw.Count > 0 &&
				orderData.m_PrintChData3401[0].m_FPrint_Setting.m_VWbColorSettingSw[0] != 0)
			{
				// When the print channel's WB colour switch is on, its colour for the print size
				// overrides any separator colour set above.
				Color m_nkTmpColor = new Color();
				switch ((ZENROTIX.OutDeviceIf.OutDeviceIf.ePrintSizeSetting)printSize)
				{
					case ZENROTIX.OutDeviceIf.OutDeviceIf.ePrintSizeSetting.P_size:
						// FromWin32 reads the value as a Win32 colour with red in the low byte;
						// for example 0x0000FF gives R=255, G=0, B=0.
						m_nkTmpColor = System.Drawing.ColorTranslator.FromWin32((int)orderData.m_PrintChData3401[0].m_FPrint_Setting.m_FPrint_P_Size.m_VWbColor[0]);
						break;
					case ZENROTIX.OutDeviceIf.OutDeviceIf.ePrintSizeSetting.HG_size:
						m_nkTmpColor = System.Drawing.ColorTranslator.FromWin32((int)orderData.m_PrintChData3401[0].m_FPrint_Setting.m_FPrint_H_Size.m_VWbColor[0]);
						break;
					case ZENROTIX.OutDeviceIf.OutDeviceIf.ePrintSizeSetting.C_size:
					default:
						m_nkTmpColor = System.Drawing.ColorTranslator.FromWin32((int)orderData.m_PrintChData3401[0].m_FPrint_Setting.m_FPrint_C_Size.m_VWbColor[0]);
						break;
				}
				// Each channel is added if its list is empty, otherwise its first entry is
				// replaced, so every channel ends with the override value at index 0.
				if (outputPrintInfo.m_VSpace_Color_R.Count == 0)
					outputPrintInfo.m_VSpace_Color_R.Add(m_nkTmpColor.R);
				else
					outputPrintInfo.m_VSpace_Color_R[0] = m_nkTmpColor.R;
				if (outputPrintInfo.m_VSpace_Color_G.Count == 0)
					outputPrintInfo.m_VSpace_Color_G.Add(m_nkTmpColor.G);
				else
					outputPrintInfo.m_VSpace_Color_G[0] = m_nkTmpColor.G;
				if (outputPrintInfo.m_VSpace_Color_B.Count == 0)
					outputPrintInfo.m_VSpace_Color_B.Add(m_nkTmpColor.B);
				else
					outputPrintInfo.m_VSpace_Color_B[0] = m_nkTmpColor.B;
			}
			#endregion

			//OUTDB登録
			string tmpString = "Normal";
			// The type string is stored with the print; NORMAL_PRINT and EDIT_PRINT both keep
			// "Normal".
			switch (printType)
			{
				case eOrderDataJudge_PrintType.NORMAL_PRINT:
					// The bit depth list is cleared for normal prints, and 16 is added only when
					// the image path ends in .raw in any letter case.
					string tmpExt = Path.GetExtension(outputPrintInfo.m_VCreated_Image[0].m_FCreated_Image_Path).ToUpper();
					outputPrintInfo.m_VCreated_Image[0].m_VCreated_Image_Bpc.Clear();
					if (tmpExt == ".RAW")
					{
						outputPrintInfo.m_VCreated_Image[0].m_VCreated_Image_Bpc.Add(16);
					}
					break;
				case eOrderDataJudge_PrintType.EDIT_PRINT:
					tmpString = "Normal";
					break;
				case eOrderDataJudge_PrintType.FRAME_PRINT:
					tmpString = "Frame";
					break;
				case eOrderDataJudge_PrintType.ALBUM_PRINT:
					tmpString = "Album";
					break;
				case eOrderDataJudge_PrintType.PACKAGE_PRINT:
					tmpString = "Package";
					break;
			}
			// The print info is stored before SetSaveCompositImage and OutPrintImage, so it
			// already holds the final path, extension and separator colour.
			m_ManageOrderData.InsertPrint_OutImage_Info(Order_ID, tmpString, Job_ID, (UInt32)Print_No, outputPrintInfo);

			//保存用合成画像を作成するか決定する
			SetSaveCompositImage(orderData, printType, printInfoStrct, printChStruct, configData, tmpPieceData);

			//印画生成
			OutPrintImage(orderData, Piece_ID, Job_ID, Print_No, printInfoNo, paperInfoNo, outputPrintInfo, apcmXmlStruct, configData, tmpPieceData, printChStruct, wholeData, isMicroRotate);

			//表示用の印口ソートに情報を追加
			if (outputPrintInfo.m_FPrintRept != 0)
			{
				// Prints with a repeat count of 0 are not added to the display lists of printer,
				// paper and IP address.
				MainControl.AddDispPrinterAndPaper(ref orderData, printInfoNo, paperInfoNo, apcmXmlStruct);
				MainControl.AddDispIpAddress(ref orderData, ipAdress);
			}
		}

		/// <summary>
		/// orderDataの設定を元に、印刷を実施する
		/// </summary>
		/// <param name="orderData"></param>
		/// <param name="configData"></param>
		/// <param name="configData">共有ﾒﾓﾘから取り出した xmlﾌｧｲﾙ記述情</param>
		/// <param name="pieceData">ピース情報</param>
		/// <remarks>保存用の合成画像を作成するか決定する</remarks>
		private void SetSaveCompositImage(tOrderData orderData, eOrderDataJudge_PrintType printType, ZENROTIX.Controller.Common.XMLACC.Print_Info printInfoStrct, ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings printChStruct, ZENROTIX.Controller.Common.XMLACC.CONFIGXML configData, ZENROTIX.Controller.Common.XMLACC.Piece_Info pieceData)
		{
			// The flag is reset to "false" on each call, so it only holds "true" when one of the
			// branches below copies that value from the media out service.
			orderData.orderData.SaveCompositeImage = "false";

			// Media Out スイッチがOFF、もしくは、媒体出力名が無効の場合は
			// 通常のパスを通るので無視する
            if ((printChStruct.m_FPrinttype == 1 || printChStruct.m_FPrinttype == 6)
                && orderData.orderData.OutMediaSw == ZENROTIX.Controller.Common.eOnOff.ON
                && orderData.orderData.OutPrintSw == ZENROTIX.Controller.Common.eOnOff.ON)
			{
				// Frame prints always take the media out service's SaveCompositeImage value when
				// it has one.
				if (printType == eOrderDataJudge_PrintType.FRAME_PRINT)
				{
					ZENROTIX.Controller.Common.XMLACC.MediaOutService mediaOutServiceStruct = new ZENROTIX.Controller.Common.XMLACC.MediaOutService();
					
					// フレームプリントの場合は、XMLからスイッチをON/OFFする
					ZENROTIX.Controller.Common.CCommonMediaOutConfigXml.GetMediaOutService(orderData.orderData.OutMediaServiceName, ref mediaOutServiceStruct);
					if (mediaOutServiceStruct.m_VSaveCompositeImage.Count > 0)
					{
						orderData.orderData.SaveCompositeImage = mediaOutServiceStruct.m_VSaveCompositeImage[0];
					}
				}
				else if (printType == eOrderDataJudge_PrintType.NORMAL_PRINT &&
						 printChStruct.m_FPrint_Setting.m_FFPSw > 0)
				{

					// フレント印字ONで打出印字データが無い場合は終了
						ZENROTIX.Controller.Common.XMLACC.Frame_Info FrameInfo;
					FrameInfo = ZENROTIX.OutImageCreate.Collect.GetFrameInfo(printInfoStrct);
					ZENROTIX.OutImageCreate.FrontPrintCreate FpAccess = new ZENROTIX.OutImageCreate.FrontPrintCreate(FrameInfo, pieceData, configData);
					// Normal prints with front printing on take the service value only when
					// CreateFPString(0) returns true; otherwise the flag stays "false".
					if (FpAccess.CreateFPString(0))
					{
					ZENROTIX.Controller.Common.XMLACC.MediaOutService mediaOutServiceStruct = new ZENROTIX.Controller.Common.XMLACC.MediaOutService();

						// XMLからスイッチをON/OFFする
						ZENROTIX.Controller.Common.CCommonMediaOutConfigXml.GetMediaOutService(orderData.orderData.OutMediaServiceName, ref mediaOutServiceStruct);
						if (mediaOutServiceStruct.m_VSaveCompositeImage.Count > 0)
						{
							orderData.orderData.SaveCompositeImage = mediaOutServiceStruct.m_VSaveCompositeImage[0];
						}
					}
				}
			}

			// Once the judge table is complete, the PrintRept values of every item of every piece
			// are summed; for example two items with PrintRept 0 and 0 give repNum 0.
			if (orderData.judgeTblEndMark == eEndMark.COMPLETION)
			{
				UInt32 repNum = 0;
				// 全面パスかどうか導ける様に、印枚数を取得する
				// ※（枚数は印口までいかないと出ない）
				for (int i = 0; i < orderData.judgeTbl.Count; i++)
				{
					for (int j = 0; j < orderData.judgeTbl[i].item.Count; j++)
					{
						repNum += orderData.judgeTbl[i].item[j].PrintRept;
					}
				}

				cpimAllPassDeleteOrder(orderData, repNum);
			}
		}

		/// <summary>
		/// 全面パスした場合は、ジョブ削除に進める
		/// </summary>
		/// <param name="orderData"></param>
		/// <param name="repNum"></param>
		private void cpimAllPassDeleteOrder(tOrderData orderData, UInt32 repNum)
		{
			// The dialog path runs only when the flag is exactly the string "true", no prints
			// remain and the dialog has not been shown for this order yet.
			if (orderData.orderData.SaveCompositeImage == "true" && repNum == 0 && !orderData.orderData.AlreadySaveCompositeImageAllPassDialog)
			{
				// The flag is set before the callback and enqueue, so a later call for the same
				// order does not raise the dialog or the event again.
				orderData.orderData.AlreadySaveCompositeImageAllPassDialog = true; //CPIMダイアログを展開するフラグを折る(1オーダーに対し、１回のみ展開する)
				// CPIMの保存用合成画像が無いことをオペレーション画面に伝え、オーダーを削除させるためのプロセス
				m_proOpeFrm.CPIMDialog_Callback(true);
				ZENROTIX.Controller.ManageQueue.EventMessageOrderID eventParam = default(ZENROTIX.Controller.ManageQueue.EventMessageOrderID);
				eventParam.MessageID = ZENROTIX.Controller.ManageQueue.EvtMsg.MEVTOPDIACPIMCOMPLATE;
				eventParam.Order_ID = orderData.evtData.Order_ID;

				// The queued event carries this order's ID so the order can be handled after the
				// CPIM dialog.
				m_Queue.EnqueueEvent(eventParam);
			}
		}

		#region 共通

		#region 出力先プリンタ取得系

		/// <summary>
		/// Called once per candidate printer with the same ref variables, it keeps the first
		/// printer seen, then replaces it with the first one whose prnState is nonzero; any later
		/// printers are ignored once isOnLine is true.
		/// </summary>
		public static void GetOnlinePrinterInfo(Int32 printInfoNo,
										Int32 paperInfoNo,
										string ext,
										ref string firstPrt,
										ref Int32 firstPrtNo,
										ref Int32 firstPprNo,
										ref Boolean isOnLine,
										ref string firstExt,
										string prtAdress,
										int index,
                                        ZENROTIX.OutDeviceIf.OutDevice4TalmevexPrinter m_OD4P)
		{
			// The caller must start firstPrt as string.Empty; a null firstPrt does not equal it
			// and goes to the else branch instead.
			if (firstPrt == string.Empty)
			{
				firstPrt = string.Copy(prtAdress);
				firstPrtNo = printInfoNo;
				firstPprNo = paperInfoNo;
				firstExt = ext;

				// For example, with A offline, B online and C online, A is stored first, B
				// replaces it and sets isOnLine, and C changes nothing.
				if (m_OD4P.MultiPrnInf[index].prnState != 0)
				{
					isOnLine = true;
				}
			}
			else if ((isOnLine == false) && (m_OD4P.MultiPrnInf[index].prnState != 0))
			{
				firstPrt = string.Copy(prtAdress);
				firstPrtNo = printInfoNo;
				firstPprNo = paperInfoNo;
				firstExt = ext;
				isOnLine = true;
			}
		}

		#endregion


		/// <summary>
		/// 指定されたマガジンテーブルに指定された紙が登録されているかを返す
		/// </summary>
		/// <param name="printInfoStrct"></param>
		/// <param name="printChStruct"></param>
		/// <param name="apcmXmlStruct"></param>
		/// <param name="printInfoNo"></param>
		/// <param name="paperInfoNo"></param>
		/// <param name="prtAdress"></param>
		/// <param name="index"></param>
		/// <returns></returns>
		private bool IsMagagineSupport(ZENROTIX.Controller.Common.XMLACC.Print_Info printInfoStrct, ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings printChStruct, ZENROTIX.Controller.Common.XMLACC.ALLPRNXML apcmXmlStruct, Int32 printInfoNo, Int32 paperInfoNo, string prtAdress, int index)
		{
			// Returns false when the printer reports no magazines or none matches the paper's
			// width and first surface value.
			Boolean isMagagineSupport = false;

			// This uses the instance's m_OD4P, not a parameter, and MultiPrnInf[index] must exist
			// for the printer being checked.
			if (m_OD4P.MultiPrnInf[index].Out_Magagine != null)
			{
				for (int o = 0; o < m_OD4P.MultiPrnInf[index].Out_Magagine.Count; o++)
				{
					// Width and surface must both match before the feed type or paper name is
					// looked at.
					if (m_OD4P.MultiPrnInf[index].Out_Magagine[o].m_FPaperWidth == apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VPaper_Info[paperInfoNo].m_FWide &&
						m_OD4P.MultiPrnInf[index].Out_Magagine[o].m_FSurface == apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VPaper_Info[paperInfoNo].m_VSurface[0])
					{
						// シートは、XMLにペーパー名称を要求しないため
						if (m_OD4P.MultiPrnInf[index].Out_Magagine[o].m_FFeed == 0)
						{
							// A magazine with feed 0 matches on width and surface alone.
							isMagagineSupport = true;
							break;
						}
						// CIJは、ペーパー名称で管理を厳しくしてみる
						else if (0 < m_OD4P.MultiPrnInf[index].Out_Magagine[o].m_VPaperName.Count)
						{
							// Other feeds must also match the paper name; a name mismatch is only
							// logged and the loop goes on to the next magazine.
							if (m_OD4P.MultiPrnInf[index].Out_Magagine[o].m_VPaperName[0] == apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VPaper_Info[paperInfoNo].m_FPaperName)
							{
								isMagagineSupport = true;
								break;
							}
							else
							{
								// ペーパー名称が一致しないから、ここで止めた
								m_OrderLog.LogToMemory(DebugLog.LOG_LV3, string.Format("ペーパーが一致しない  ペーパー名称 : {0}, IP Address : {1}", m_OD4P.MultiPrnInf[index].Out_Magagine[o].m_VPaperName[0], prtAdress));
							}
						}
						else
						{
							// A magazine with no paper name is skipped with a log entry and never
							// counts as a match.
							m_OrderLog.LogToMemory(DebugLog.LOG_LV3, "シート紙だけど、ペーパー名称が取得できないため、 CheckFeedAttach をコールします");
						}
					}
				}
			}
			return isMagagineSupport;
		}

		/// <summary>
		/// フレームプリントで使用する、フレーム情報作成
		/// </summary>
		/// <param name="printInfo"></param>
		/// <param name="outPrintInfo"></param>
		/// <param name="Order_ID"></param>
		/// <param name="JobID"></param>
		/// <param name="Print_No"></param>
		private void RemakeFramePrintInfo(ZENROTIX.Controller.Common.XMLACC.Print_Info printInfo, out ZENROTIX.Controller.Common.XMLACC.Print_Info outPrintInfo ,string Order_ID, UInt32 JobID, Int32 Print_No)
		{
			byte[] mtmp;
			//コピー生成
			ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLStruct2Mem(printInfo, out mtmp);
			// outPrintInfo is built by writing printInfo to a byte buffer and reading it back, and
			// the edits below are made on it.
			ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLMem2Struct(mtmp, out outPrintInfo);
            if (outPrintInfo.m_VCreated_Image[0].m_VCreated_Image.Count == 0)
            {
                // An empty nested list gets one new entry so index 0 can be assigned next.
                outPrintInfo.m_VCreated_Image[0].m_VCreated_Image.Add(new ZENROTIX.Controller.Common.XMLACC.Created_Image());
            }
            // The input's top created image is placed as the nested created image of the result.
            outPrintInfo.m_VCreated_Image[0].m_VCreated_Image[0] = printInfo.m_VCreated_Image[0];
			
			
			//その後、画像を通常プリント画像にあるテンプレートから参照する。
			string createImagePath;
            // The template image path is TempPath plus "{Order_ID}_{JobID}_{Print_No}.bmp"; for
            // order AB, job 7 and print 3 it ends in AB_7_3.bmp.
            createImagePath = CCommonCtrlConfig.contConfig.PathReference.TempPath + Path.DirectorySeparatorChar + Order_ID + "_" + JobID.ToString() + "_" + Print_No.ToString() + ".bmp";
		
			// One entry is added to each template list and index 0 is set below; this assumes the
			// result has at least one template info entry.
			outPrintInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_IsCreated.Add(0);
			outPrintInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Created_Path.Add(string.Empty);
			outPrintInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTempleteID.Add(0);

			//その後、テンプレートの作成済みかどうか、パスが何かの修正
			outPrintInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_IsCreated[0] = 0;
			outPrintInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Created_Path[0] = Path.GetFullPath(createImagePath);
			outPrintInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTempleteID[0] = 0;

			//最後に作成済みのフレーム合成画像情報を削除
			if (outPrintInfo.m_VCreated_Image[0].m_VFrame_Info.Count > 0)
				outPrintInfo.m_VCreated_Image[0].m_VFrame_Info.Clear();

		}

		#endregion
	}
}
