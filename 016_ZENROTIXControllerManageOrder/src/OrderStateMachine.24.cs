/*
 * Builds the media-output images for one judged frame of an order and records them. It also
 * supplies small helpers for image file naming and print-progress display. ProcCreateMediaOutImage
 * reads the print and piece information from the order store, marks the judge item as demanding an
 * output image, and registers a media list entry. It then fills a SaveImage_Info with the
 * pass-frame choice and target path, hands it to OutMediaImage and inserts the record. When the
 * output form includes a CD, it makes an 8-bit print copy of the print information, fills in space
 * and white-balance colours, registers a second media number and stores a CD-kind record.
 * GetCreatedImagePath, GetImageFileName and GetMediaOutImageFileExtension build file names,
 * CheckMediaSpeedUp and CheckJpeg decide whether an existing source file is copied instead of
 * generated, and the display helpers update count fields and push screen events into the caller's
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Schema;
using System.Diagnostics;
using System.Runtime.InteropServices;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.Controller.Common;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.Diagnostics.CodeAnalysis;
using ZENROTIX.Controller.ManageAPCM;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.Controller.Common;
using System.Runtime.Remoting.Contexts;
using ZENROTIX.DB.manageOrder;
using XMLACC = ZENROTIX.Controller.Common.XMLACC;


 
namespace ZENROTIX.Controller.ManageOrder
{
    public partial class OrderStateMachine
    {
        #region メディア出力
        #region 画像生成
        /// <summary>
        /// メディア出力画像生成
        /// 給排紙チェック情報に従ってメディア出力
        /// 出力プロファイルに従ってメディア出力
        ///   保存用メディア画像生成
        /// </summary>
        /// <param name="orderData">[IO]オーダ構造体</param>
        private void ProcCreateMediaOutImage(ref tOrderData orderData, int piecePos, int JudgePos, eOrderDataJudge_PrintType printType, tWholeData wholeData)
        {
            // Two structures are filled here: PrintInfoStruct is read from the order store, and
            // SaveImageInfoStruct is built from it and later written back as the output-image
            // record.
            XMLACC.SaveImage_Info SaveImageInfoStruct = new XMLACC.SaveImage_Info();
            XMLACC.Print_Info PrintInfoStruct = new XMLACC.Print_Info();

            string orderID = orderData.evtData.Order_ID;
            // All indexing below assumes piecePos and JudgePos are valid positions in judgeTbl and
            // in that entry's item list; the values read here also key the print-info lookup.
            uint pieceID = orderData.judgeTbl[piecePos].Piece_ID;
            int jugeNo = orderData.judgeTbl[piecePos].item[JudgePos].Judge_No;
            // ReplyNum and ReplyAllNum select which reply's print information is read; PrintRept
            // above zero marks a reprint and feeds the pass-frame choice below.
            uint replyNum = orderData.judgeTbl[piecePos].item[JudgePos].ReplyNum;
            uint replyAllNum = orderData.judgeTbl[piecePos].item[JudgePos].ReplyAllNum;
            uint printrept = orderData.judgeTbl[piecePos].item[JudgePos].PrintRept;
            // jobId stays 0 throughout this method, so every folder and file name built below
            // carries job_0 or a 0_ prefix, e.g. the work folder
            // TempPath\<orderID>\job_0_SaveImage.
            uint jobId = 0;

            //プリント情報
            m_ManageOrderData.selectPrintInfoToStruct(orderID, pieceID, jugeNo, replyNum, replyAllNum, ref PrintInfoStruct);
            string fullScanImagePath;
            XMLACC.Piece_Info PieceInfoStruct = new XMLACC.Piece_Info();
            m_ManageOrderData.selectPiece_InfoToStruct(orderID, pieceID, out fullScanImagePath, ref PieceInfoStruct);
            // Gives up before any state change when the piece has a film attribute, the frame's
            // full-scan flag is 1 and the first full-scan image path in the print information is
            // missing on disk; the judge item then keeps its previous media state and no media
            // number is registered.
            if (PieceInfoStruct.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count > 0
                && PrintInfoStruct.m_VCreated_Image[0].m_VFrame_Info[0].m_FFullScanImage == 1
                && !File.Exists(PrintInfoStruct.m_VCreated_Image[0].m_VFrame_Info[0].m_FOriginal_Image_Source.m_VFullScan_Image_Path[0]))
            {
                return;
            }

            // The judge item is copied into a local, its media state is set, and the copy is
            // stored back, so the change lands in the table the caller sees through ref.
            tOrderDataJudge_Item work_o = orderData.judgeTbl[piecePos].item[JudgePos];
            work_o.stateMedia = eJudgeItemState.OUTIMAGE_DEMAND;
            orderData.judgeTbl[piecePos].item[JudgePos] = work_o;

            // Registers the first media list entry; the returned number names the output file and
            // keys the Normal record inserted later, while the entry registered with false further
            // down receives the CD/8-bit image.
            int mediaNo = RegistrationMediaOutImageListItem(ref orderData, jobId, pieceID, PrintInfoStruct.m_FPrintRept, jugeNo, true, orderData.orderData.OutImageForm);

            ///TK専用機能対応
            if (orderData.orderData.MediaOutFormat == 5)
            {
                ///bpcを16bitに強制
                if (PrintInfoStruct.m_VCreated_Image[0].m_VCreated_Image_Bpc.Count > 0)
                {
                    // MediaOutFormat 5 forces 16 bits per channel: an existing first bpc entry is
                    // overwritten, otherwise one is appended, so the list always has an entry
                    // afterwards.
                    PrintInfoStruct.m_VCreated_Image[0].m_VCreated_Image_Bpc[0] = 16;
                }
                else
                {
                    PrintInfoStruct.m_VCreated_Image[0].m_VCreated_Image_Bpc.Add(16);
                }
            }

            //SaveImage情報設定
            SaveImageInfoStruct.m_FSaveImage_Kind = (uint)XMLACC.SaveImage_Info.eSaveImage_Kind.NORMAL_PRINT;

            // Only the first created image of the print information is carried into the save
            // structure; everything below reads index 0 of its frame and GUI lists, so those lists
            // must be non-empty.
            SaveImageInfoStruct.m_VCreated_Image.Add(PrintInfoStruct.m_VCreated_Image[0]);
            // With tiling information, a tile whose sort number is above 1 never saves the pass
            // frame; the first tile saves it when SavePassFrame is 1 or the item is a reprint.
            // Example: SortNo 1, SavePassFrame 0, PrintRept 2 gives SAVE_PASS_FRAME.
            if (PrintInfoStruct.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_VTilingPrintInfo.Count > 0)
            {
                if (PrintInfoStruct.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_VTilingPrintInfo[0].m_FSortNo > 1)
                {
                    SaveImageInfoStruct.m_VIsSavePassFrame.Add((uint)XMLACC.SaveImage_Info.eIsSavePassFrame.NOT_USE);
                }
                else
                {
                    if (orderData.orderData.SavePassFrame == 1)
                    {
                        //Save passのチェックが入っていると実行
                        SaveImageInfoStruct.m_VIsSavePassFrame.Add((uint)XMLACC.SaveImage_Info.eIsSavePassFrame.SAVE_PASS_FRAME);
                    }
                    else

                    {
                        if (printrept > 0)
                        {
                            //リプリントの場合は常に使用する
                            SaveImageInfoStruct.m_VIsSavePassFrame.Add((uint)XMLACC.SaveImage_Info.eIsSavePassFrame.SAVE_PASS_FRAME);
                        }
                        else
                        {
                            SaveImageInfoStruct.m_VIsSavePassFrame.Add((uint)XMLACC.SaveImage_Info.eIsSavePassFrame.NOT_USE);
                        }
                    }
                }
            }
            else
            {
                // Without tiling, SavePassFrame 1 saves the pass frame unless the piece has a film
                // attribute and the frame is not a full-scan image; otherwise a reprint saves it
                // and a first print does not. Every path adds exactly one entry, which index 0
                // relies on later.
                if (orderData.orderData.SavePassFrame == 1)
                {
                    //Save passのチェックが入っていると実行
                    if (PieceInfoStruct.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count > 0)
                    {
                        if (PrintInfoStruct.m_VCreated_Image[0].m_VFrame_Info[0].m_FFullScanImage == 1)
                        {
                            SaveImageInfoStruct.m_VIsSavePassFrame.Add((uint)XMLACC.SaveImage_Info.eIsSavePassFrame.SAVE_PASS_FRAME);
                        }
                        else
                        {
                            SaveImageInfoStruct.m_VIsSavePassFrame.Add((uint)XMLACC.SaveImage_Info.eIsSavePassFrame.NOT_USE);
                        }
                    }
                    else
                    {
                        SaveImageInfoStruct.m_VIsSavePassFrame.Add((uint)XMLACC.SaveImage_Info.eIsSavePassFrame.SAVE_PASS_FRAME);
                    }
                }
                else
                {
                    if (printrept > 0)
                    {
                        //リプリントの場合は常に使用する
                        SaveImageInfoStruct.m_VIsSavePassFrame.Add((uint)XMLACC.SaveImage_Info.eIsSavePassFrame.SAVE_PASS_FRAME);
                    }
                    else
                    {
                        SaveImageInfoStruct.m_VIsSavePassFrame.Add((uint)XMLACC.SaveImage_Info.eIsSavePassFrame.NOT_USE);
                    }
                }
            }
            ///Wild Groove対応
            ///裏面印刷設定時は常にoff
            if (orderData.orderData.DuplexPrintingInfo.Count > 0 && SaveImageInfoStruct.m_VCreated_Image[0].m_VFrame_Info[0].m_VIsBlankImage.Count > 0)
            {
                // When the order carries duplex-printing information and the frame has a
                // blank-image flag, a non-zero flag overrides the choice above with NOT_USE.
                if (SaveImageInfoStruct.m_VCreated_Image[0].m_VFrame_Info[0].m_VIsBlankImage[0] != 0)
                {
                    SaveImageInfoStruct.m_VIsSavePassFrame[0] = (uint)XMLACC.SaveImage_Info.eIsSavePassFrame.NOT_USE;
                }
            }

            //Wild Groove
            bool HasWGOrderCenterCut = CheckNonImage(orderData, pieceID, orderData.judgeTbl[piecePos].item[JudgePos].Frame_No);
            // The CheckNonImage result is kept for the CD branch too; when true, the frame's
            // none-image information is loaded, its first entry is appended to the print
            // information, and the pass-frame entry is set to 1 whatever was chosen above.
            if (HasWGOrderCenterCut == true)
            {
                XMLACC.Frame_Info frame_info = new XMLACC.Frame_Info();
                m_ManageOrderData.selectFrameInfoToStruct(orderData.orderData.Order_ID, pieceID, orderData.judgeTbl[piecePos].item[JudgePos].Frame_No, ref frame_info);
                PrintInfoStruct.m_VCreated_Image[0].m_VFrame_Info[0].m_VWG_None_Image_Info.Add(frame_info.m_VWG_None_Image_Info[0]);
                SaveImageInfoStruct.m_VIsSavePassFrame[0] = 1;
            }

            {
                ////メディア画像生成

                string dirMediaOutImage;
                // The work folder is TempPath, then the order ID, then job_<jobId>_SaveImage;
                // CreateDirectory does nothing when it already exists, and generated normal and
                // prn_ images are placed here.
                dirMediaOutImage = CCommonCtrlConfig.contConfig.PathReference.TempPath +
                                                          Path.DirectorySeparatorChar + orderID + "\\job_" + jobId.ToString() + "_SaveImage";
                Directory.CreateDirectory(dirMediaOutImage);

                bool HasSpeedupWGImage = false;
                // Normal and frame prints may reuse the source file; edit prints and every other
                // print type always get a generated path in the work folder.
                switch (printType)
                {
                    case eOrderDataJudge_PrintType.NORMAL_PRINT:
                    case eOrderDataJudge_PrintType.FRAME_PRINT:
                        //出力画像を印刷元から流用できるなら、そのコピーを利用する。
                        HasSpeedupWGImage = CheckMediaSpeedUp(orderData, SaveImageInfoStruct);
                        // When reuse is allowed, the source image is copied into an ISOImage
                        // folder if the order lists ISO image paths, otherwise into WGMediaOut,
                        // and both the created-image path and the source path are pointed at the
                        // copy.
                        if (HasSpeedupWGImage == true)
                        {
                            string isoImagePath = string.Empty;
                            if (0 < orderData.orderData.WGOrderInfo.ISOImagePath.Count)
                            {
                                // Path.GetFullPath turns the folder into an absolute path, so a
                                // relative TempPath is resolved against the current directory.
                                isoImagePath = Path.GetFullPath(CCommonCtrlConfig.contConfig.PathReference.TempPath + Path.DirectorySeparatorChar + orderData.orderData.Order_ID + "\\ISOImage");
                            }
                            else
                            {
                                isoImagePath = Path.GetFullPath(CCommonCtrlConfig.contConfig.PathReference.TempPath + Path.DirectorySeparatorChar + orderData.orderData.Order_ID + Path.DirectorySeparatorChar + "WGMediaOut");
                            }

                            // A failure to create the folder is only logged; the copy below is
                            // still attempted, its failure is logged in the same way, and the
                            // method carries on.
                            try
                            {
                                if (!Directory.Exists(isoImagePath))
                                {
                                    Directory.CreateDirectory(isoImagePath);
                                }
                            }
                            catch (Exception exp)
                            {
                                m_OrderLog.LogToMemory(0, string.Format("ProcCreateMediaOutImage()_1 Exception : {0} : {1}", exp.Message, exp.GetType()));
                                if (exp.StackTrace != null)
                                {
                                    CCommonLog.putLogStackTrace(m_OrderLog, exp.StackTrace);
                                }
                            }


                            // The copy's name joins every path segment after the first two with
                            // underscores. Example: C:\Temp\A\B\img.jpg splits into C:, Temp, A,
                            // B, img.jpg, giving <folder>\_A_B_img.jpg; a path with two or fewer
                            // segments yields only the folder and a trailing separator.
                            string[] fileName = SaveImageInfoStruct.m_VCreated_Image[0].m_VFrame_Info[0].m_FOriginal_Image_Source.m_FFile_Path.Split(Path.DirectorySeparatorChar);
                            string outputName = isoImagePath + Path.DirectorySeparatorChar;
                            for (int i = 2; i < fileName.Length; ++i)
                            {
                                outputName += "_" + fileName[i];
                            }
                            try
                            {
                                // Any earlier copy with the same name is removed first, because
                                // File.Copy without the overwrite flag throws when the target
                                // exists.
                                if (File.Exists(outputName))
                                {
                                    File.Delete(outputName);
                                }
                                File.Copy(SaveImageInfoStruct.m_VCreated_Image[0].m_VFrame_Info[0].m_FOriginal_Image_Source.m_FFile_Path, outputName);
                            }
                            catch (Exception exp)
                            {
                                m_OrderLog.LogToMemory(0, string.Format("ProcCreateMediaOutImage()_2 Exception : {0} : {1}", exp.Message, exp.GetType()));
                                if (exp.StackTrace != null)
                                {
                                    CCommonLog.putLogStackTrace(m_OrderLog, exp.StackTrace);
                                }
                            }
                            // From here on, both the created-image path and the source path refer
                            // to the copy, and the CD branch builds its prm name from this copied
                            // path.
                            SaveImageInfoStruct.m_VCreated_Image[0].m_FCreated_Image_Path = outputName;
                            SaveImageInfoStruct.m_VCreated_Image[0].m_VFrame_Info[0].m_FOriginal_Image_Source.m_FFile_Path = outputName;
                        }
                        else
                        {
                            // Example of a generated path: jobId 0, mediaNo 3 and MediaOutFormat 4
                            // give <full work folder>\0_3.tif.
                            SaveImageInfoStruct.m_VCreated_Image[0].m_FCreated_Image_Path = GetCreatedImagePath(orderData, dirMediaOutImage, jobId, mediaNo, false);
                        }
                        break;
                    case eOrderDataJudge_PrintType.EDIT_PRINT:
                    default:
                        SaveImageInfoStruct.m_VCreated_Image[0].m_FCreated_Image_Path = GetCreatedImagePath(orderData, dirMediaOutImage, jobId, mediaNo, false);
                        break;
                }

                // With thumbnails enabled, the thumbnail path Thumbnail_<jobId>_<mediaNo>.thm in
                // the work folder is appended to the created image's thumbnail list.
                if (orderData.orderData.MediaOutThumbnail == 1)
                {
                    string strTemp = dirMediaOutImage + @"\Thumbnail_" + jobId + "_" + mediaNo + ".thm";
                    string strThumbnailFileName = Path.GetFullPath(strTemp);
                    SaveImageInfoStruct.m_VCreated_Image[0].m_VCreated_Thumbnail_Path.Add(strThumbnailFileName);
                }

                ///TK専用機能対応
                if (orderData.orderData.MediaOutFormat == 5)
                {
                    ///bpcを16bitに強制
                    if (SaveImageInfoStruct.m_VCreated_Image[0].m_VCreated_Image_Bpc.Count > 0)
                    {
                        // Applies the same format-5 bpc rule to the save structure's created
                        // image, which is what OutMediaImage and the stored record receive.
                        SaveImageInfoStruct.m_VCreated_Image[0].m_VCreated_Image_Bpc[0] = 16;
                    }
                    else
                    {
                        SaveImageInfoStruct.m_VCreated_Image[0].m_VCreated_Image_Bpc.Add(16);
                    }
                }
                // Package and frame prints drop any template information from the created image
                // before the media image is produced.
                if (printType == eOrderDataJudge_PrintType.PACKAGE_PRINT || printType == eOrderDataJudge_PrintType.FRAME_PRINT)
                {
                    if (SaveImageInfoStruct.m_VCreated_Image[0].m_VTemplete_Info.Count > 0)
                    {
                        SaveImageInfoStruct.m_VCreated_Image[0].m_VTemplete_Info.Clear();
                    }
                }

                //メディア出力画像生成

                if ((orderData.orderData.OutImageForm == (uint)XMLACC.JobData.eOutImageForm.PRINT) ||
                    (orderData.orderData.OutImageForm == (uint)XMLACC.JobData.eOutImageForm.PRINT_AND_CD))
                {
                    //Save Image情報通常プリント設定
                    if (orderData.orderData.OutCTMediaSW == false)
                    {
                        // The normal media image is produced only for the PRINT and PRINT_AND_CD
                        // output forms; its pass-frame argument is the chosen first entry, or 0
                        // when OutCTMediaSW is set.
                        OutMediaImage(orderID, jobId, mediaNo, ref SaveImageInfoStruct, orderData, pieceID, PrintInfoStruct.m_FPrint_Kind, (int)SaveImageInfoStruct.m_VIsSavePassFrame[0], wholeData);
                    }
                    else
                    {
                        OutMediaImage(orderID, jobId, mediaNo, ref SaveImageInfoStruct, orderData, pieceID, PrintInfoStruct.m_FPrint_Kind, 0, wholeData);
                    }

                    // The Normal record stores the finished save structure under the first media
                    // number.
                    m_ManageOrderData.InsertSaveImage_OutImage_Info(orderID, "Normal", jobId, (uint)mediaNo, SaveImageInfoStruct);
                }
                // The MEDIA display value is set to 1 for every output form, including forms that
                // produced no normal image above.
                orderData.dispData.MEDIA.value = 1;

                // Print type 3 in the order or print kind 3 in the print information ends the
                // method here, so no CD or 8-bit image is made for it.
                if (orderData.orderData.Printtype == 3 || PrintInfoStruct.m_FPrint_Kind == 3) return;

                // プリント＆CD、又はCDの場合、プリンタ8bit印刷用メディア画像生成
                if ((orderData.orderData.OutImageForm == (uint)XMLACC.JobData.eOutImageForm.PRINT_AND_CD) ||
                    (orderData.orderData.OutImageForm == (uint)XMLACC.JobData.eOutImageForm.CD) ||
                    (orderData.orderData.OutImageForm == (uint)XMLACC.JobData.eOutImageForm.WRITE_SIGNATURE_PRINT_AND_CD))
                {
                    // Any exception in the CD branch is caught below and only logged; the Normal
                    // record inserted above stays, and the method returns normally.
                    try
                    {
                        // The CD branch produces nothing unless OutMediaRept is above zero.
                        if (orderData.orderData.OutMediaRept > 0)
                        {
                            #region 作成画像

                            //8bitプリント用画像計算時の引数用
                            byte[] prnMem;
                            // Serializing PrintInfoStruct to memory and back yields prnInfo as a
                            // separate copy, so the colour and path edits below are made on it
                            // alone.
                            XMLACC.XmlAccess.XMLStruct2Mem<XMLACC.Print_Info>(PrintInfoStruct, out prnMem);
                            XMLACC.XmlAccess.XMLMem2Struct<XMLACC.Print_Info>(prnMem, out XMLACC.Print_Info prnInfo);
                            //modelConfigxml情報
                            m_ManageOrderData.selectConfigXmlToStruct(orderData.evtData.Order_ID, out XMLACC.CONFIGXML configxmlInfoStruct);

                            //給排紙 色情報をpiceから取得
                            if (PieceInfoStruct.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count > 0)
                            {
                                // Positive and mixed film attributes take the space colour from
                                // the configuration's positive set; other attributes, and pieces
                                // with no film attribute, use the standard set. A channel is
                                // filled only when the print information has no value for it yet.
                                switch (PieceInfoStruct.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute[0])
                                {
                                    case (int)XMLACC.Piece_Info.eInput_Media_FilmAttribute.POSITIVE:
                                    case (int)XMLACC.Piece_Info.eInput_Media_FilmAttribute.MIX:
                                        if (prnInfo.m_VSpace_Color_R.Count == 0)
                                        {
                                            prnInfo.m_VSpace_Color_R.Add(configxmlInfoStruct.m_FPRM_Settings.m_FPrint_Operation.m_FSpaceColor_Pos.m_FRed);
                                        }
                                        if (prnInfo.m_VSpace_Color_G.Count == 0)
                                        {
                                            prnInfo.m_VSpace_Color_G.Add(configxmlInfoStruct.m_FPRM_Settings.m_FPrint_Operation.m_FSpaceColor_Pos.m_FGreen);
                                        }
                                        if (prnInfo.m_VSpace_Color_B.Count == 0)
                                        {
                                            prnInfo.m_VSpace_Color_B.Add(configxmlInfoStruct.m_FPRM_Settings.m_FPrint_Operation.m_FSpaceColor_Pos.m_FBlue);
                                        }
                                        break;
                                    default:
                                        if (prnInfo.m_VSpace_Color_R.Count == 0)
                                        {
                                            prnInfo.m_VSpace_Color_R.Add(configxmlInfoStruct.m_FPRM_Settings.m_FPrint_Operation.m_FSpaceColor.m_FRed);
                                        }
                                        if (prnInfo.m_VSpace_Color_G.Count == 0)
                                        {
                                            prnInfo.m_VSpace_Color_G.Add(configxmlInfoStruct.m_FPRM_Settings.m_FPrint_Operation.m_FSpaceColor.m_FGreen);
                                        }
                                        if (prnInfo.m_VSpace_Color_B.Count == 0)
                                        {
                                            prnInfo.m_VSpace_Color_B.Add(configxmlInfoStruct.m_FPRM_Settings.m_FPrint_Operation.m_FSpaceColor.m_FBlue);
                                        }
                                        break;
                                }
                            }
                            else
                            {
                                if (prnInfo.m_VSpace_Color_R.Count == 0)
                                {
                                    prnInfo.m_VSpace_Color_R.Add(configxmlInfoStruct.m_FPRM_Settings.m_FPrint_Operation.m_FSpaceColor.m_FRed);
                                }
                                if (prnInfo.m_VSpace_Color_G.Count == 0)
                                {
                                    prnInfo.m_VSpace_Color_G.Add(configxmlInfoStruct.m_FPRM_Settings.m_FPrint_Operation.m_FSpaceColor.m_FGreen);
                                }
                                if (prnInfo.m_VSpace_Color_B.Count == 0)
                                {
                                    prnInfo.m_VSpace_Color_B.Add(configxmlInfoStruct.m_FPRM_Settings.m_FPrint_Operation.m_FSpaceColor.m_FBlue);
                                }
                            }

                            //ホワイトバランスカラーセッティング
                            if ((orderData.m_PrintChData3401.Count > 0) &&                                                //ホワイトバランスカラーセッティングデータ受領確認　ない場合はスルー
                                (orderData.m_PrintChData3401[0].m_FPrint_Setting.m_VWbColorSettingSw.Count > 0) &&          //ホワイトバランスカラーセッティングデータのs変数存在確認
                                (orderData.m_PrintChData3401[0].m_FPrint_Setting.m_VWbColorSettingSw[0] != 0))            //ホワイトバランスカラーセッティングデータのs変数がOFF出ないことを確認、OFFならスルー
                            {
                                // White-balance settings, when present and switched on, override
                                // the space colour filled above: 5x7 uses the P-size entry, 7x10
                                // the H-size entry, and 3R and every other size the C-size entry.
                                Color setColor = new Color();                                                              //カラーユーティリティ

                                switch (SaveImageInfoStruct.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_Vprintsize[0])
                                {
                                    case (int)XMLACC.Gui_Info.ePrint_Size.PRINT_SIZE_5x7:                                       //プリントサイズ5x7
                                        {
                                            // FromWin32 reads the value as a Windows colour
                                            // reference with red in the low byte, e.g. 0x00336699
                                            // gives R 0x99, G 0x66 and B 0x33.
                                            setColor = ColorTranslator.FromWin32((int)orderData.m_PrintChData3401[0].m_FPrint_Setting.m_FPrint_P_Size.m_VWbColor[0]);    //wbColor格納
                                        }
                                        break;
                                    case (int)XMLACC.Gui_Info.ePrint_Size.PRINT_SIZE_7x10:                                      //プリントサイズ７ｘ１０
                                        {
                                            setColor = ColorTranslator.FromWin32((int)orderData.m_PrintChData3401[0].m_FPrint_Setting.m_FPrint_H_Size.m_VWbColor[0]);    //wbColor格納
                                        }
                                        break;
                                    case (int)XMLACC.Gui_Info.ePrint_Size.PRINT_SIZE_3R:                                        //プリントサイズ3R
                                    default:
                                        {
                                            setColor = ColorTranslator.FromWin32((int)orderData.m_PrintChData3401[0].m_FPrint_Setting.m_FPrint_C_Size.m_VWbColor[0]);   //wbColor格納
                                        }
                                        break;
                                }

                                //カラー情報配列に格納
                                if (prnInfo.m_VSpace_Color_R.Count == 0)
                                {
                                    prnInfo.m_VSpace_Color_R.Add((uint)setColor.R);                                          //赤色抽出
                                }
                                else
                                {
                                    prnInfo.m_VSpace_Color_R[0] = (uint)setColor.R;
                                }

                                if (prnInfo.m_VSpace_Color_G.Count == 0)
                                {
                                    prnInfo.m_VSpace_Color_G.Add((uint)setColor.G);                                         //緑色抽出
                                }
                                else
                                {
                                    prnInfo.m_VSpace_Color_G[0] = (uint)setColor.G;
                                }

                                if (prnInfo.m_VSpace_Color_B.Count == 0)
                                {
                                    prnInfo.m_VSpace_Color_B.Add((uint)setColor.B);                                         //青色抽出
                                }
                                else
                                {
                                    prnInfo.m_VSpace_Color_B[0] = (uint)setColor.B;
                                }
                            }
                            #endregion
                            // For a centre-cut order the source image is copied into WGMediaOut
                            // with a prm prefix and used as the 8-bit image path; otherwise the
                            // path is generated once the second media number is known.
                            if (HasWGOrderCenterCut == true)
                            {
                                string dirMediaOutPrn;
                                dirMediaOutPrn = Path.GetFullPath(CCommonCtrlConfig.contConfig.PathReference.TempPath +
                                                                          Path.DirectorySeparatorChar + orderData.orderData.Order_ID + Path.DirectorySeparatorChar + "WGMediaOut");

                                try
                                {
                                    if (!Directory.Exists(dirMediaOutPrn))
                                    {
                                        Directory.CreateDirectory(dirMediaOutPrn);
                                    }
                                }
                                catch (Exception exp)
                                {
                                    m_OrderLog.LogToMemory(0, string.Format("ProcCreateMediaOutImage()_3 Exception : {0} : {1}", exp.Message, exp.GetType()));
                                    if (exp.StackTrace != null)
                                    {
                                        CCommonLog.putLogStackTrace(m_OrderLog, exp.StackTrace);
                                    }
                                }


                                string[] fileName = SaveImageInfoStruct.m_VCreated_Image[0].m_VFrame_Info[0].m_FOriginal_Image_Source.m_FFile_Path.Split(Path.DirectorySeparatorChar);
                                // Same naming as the first copy but with prm before the joined
                                // segments, e.g. C:\Temp\A\img.jpg becomes
                                // <WGMediaOut>\prm_A_img.jpg.
                                string outputName = dirMediaOutPrn + Path.DirectorySeparatorChar + "prm";
                                for (int i = 2; i < fileName.Length; ++i)
                                {
                                    outputName += "_" + fileName[i];
                                }
                                try
                                {
                                    if (File.Exists(outputName))
                                    {
                                        File.Delete(outputName);
                                    }
                                    File.Copy(SaveImageInfoStruct.m_VCreated_Image[0].m_VFrame_Info[0].m_FOriginal_Image_Source.m_FFile_Path, outputName);
                                    // The path is switched only after a successful copy; if the
                                    // copy fails, prnInfo keeps the created-image path it took
                                    // from the print information.
                                    prnInfo.m_VCreated_Image[0].m_FCreated_Image_Path = outputName;
                                }
                                catch (Exception exp)
                                {
                                    m_OrderLog.LogToMemory(0, string.Format("ProcCreateMediaOutImage()_4 Exception : {0} : {1}", exp.Message, exp.GetType()));
                                    if (exp.StackTrace != null)
                                    {
                                        CCommonLog.putLogStackTrace(m_OrderLog, exp.StackTrace);
                                    }
                                }
                            }
                            // 精算印刷情報登録
                            //二つ目のがCDメディアとして出力する画像
                            int mediaNo2 = RegistrationMediaOutImageListItem(ref orderData, jobId, pieceID, prnInfo.m_FPrintRept, jugeNo, false, orderData.orderData.OutImageForm);
                            // The second media list entry receives the CD/8-bit image; without a
                            // centre cut its path is the prn_ form in the work folder, e.g. <work
                            // folder>\prn_0_4.jpg for mediaNo2 4 and format 1.
                            if (HasWGOrderCenterCut == false)
                            {
                                prnInfo.m_VCreated_Image[0].m_FCreated_Image_Path = GetCreatedImagePath(orderData, dirMediaOutImage, jobId, mediaNo2, true);
                            }
                            // The reprint count is taken from the judge item rather than from the
                            // copied print information.
                            prnInfo.m_FPrintRept = orderData.judgeTbl[piecePos].item[JudgePos].PrintRept;

                            if (orderData.orderData.MediaOutThumbnail == 1)
                            {
                                // The 8-bit thumbnail is named
                                // prn_Thumbnail_<jobId>_<mediaNo2>.thm in the work folder.
                                string strThumbnailFileName = Path.GetFullPath(dirMediaOutImage + @"\prn_Thumbnail_" + jobId + "_" + mediaNo2 + ".thm");
                                prnInfo.m_VCreated_Image[0].m_VCreated_Thumbnail_Path.Add(strThumbnailFileName);
                            }
                            // 8bitプリントメディア設定
                            OutPrintMediaImage(orderID, jobId, mediaNo2, ref prnInfo, orderData, pieceID, prnInfo.m_FPrint_Kind, (int)SaveImageInfoStruct.m_VIsSavePassFrame[0], wholeData, orderData.judgeTbl[piecePos].item[JudgePos].printType);

                            // 精算Save Image情報CD出力設定
                            // 2回レコードの追加を行うので、構造体をディープコピーする
                            XMLACC.XmlAccess.XMLStruct2Mem<XMLACC.SaveImage_Info>(SaveImageInfoStruct, out byte[] saveImgMem);
                            // saveImageInfoCDStruct starts as an independent copy of the normal
                            // save structure, so changing its path, thumbnail list and kind leaves
                            // the data behind the Normal record untouched.
                            XMLACC.XmlAccess.XMLMem2Struct<XMLACC.SaveImage_Info>(saveImgMem, out XMLACC.SaveImage_Info saveImageInfoCDStruct);

                            // 精算出力画像レコードには8bitプリント用画像、サムネイルパスを持たないので、構造体にはCD出力情報として格納する
                            saveImageInfoCDStruct.m_VCreated_Image[0].m_FCreated_Image_Path = prnInfo.m_VCreated_Image[0].m_FCreated_Image_Path;
                            // Only the second thumbnail entry of prnInfo is added, and only when
                            // at least two exist; with one or none, the CD record keeps just the
                            // thumbnail paths inherited from the normal structure.
                            if (prnInfo.m_VCreated_Image[0].m_VCreated_Thumbnail_Path.Count > 1)
                            {
                                saveImageInfoCDStruct.m_VCreated_Image[0].m_VCreated_Thumbnail_Path.Add(prnInfo.m_VCreated_Image[0].m_VCreated_Thumbnail_Path[1]);
                            }
                            //出力画像構造体なので、CD出力は1を入力
                            saveImageInfoCDStruct.m_FSaveImage_Kind = (uint)XMLACC.SaveImage_Info.eSaveImage_Kind.CDMEDIA_OUT;

                            // 精算出力画像情報登録
                            m_ManageOrderData.InsertSaveImage_OutImage_Info(orderID, "Normal", jobId, (uint)mediaNo2, saveImageInfoCDStruct);
                        }
                    }
                    catch (Exception e)
                    {
                        // Logs the method tag, the message with the exception type, and the stack
                        // trace; nothing is rethrown.
                        m_OrderLog.LogToMemory(0, "[PRINT IMAGE MEDIA]  Exception : ProcCreateMediaOutImage_Normal()");
                        m_OrderLog.LogToMemory(0, e.Message + " : " + e.GetType());
                        CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
                    }
                }
            }
        }
        #endregion
        #region ファイル名取得
        /// <summary>
        /// 指定ファイル名(パス付き)形式を取得
        /// </summary>
        /// <param name="orderData"></param>
        /// <param name="outImageDir"></param>
        /// <param name="Job_ID"></param>
        /// <param name="Media_No"></param>
        /// <param name="isPrnImg">
        /// true : prn_付の画像ファイル名に設定、
        /// false : prn_を付けないファイル名に設定する。
        /// </param>
        /// <returns></returns>
        private string GetCreatedImagePath(tOrderData orderData, string outImageDir, uint Job_ID, int Media_No, bool isPrnImg)
        {
            string createImageFile;
            // Joins the full form of outImageDir with the name from GetImageFileName; e.g. job 0,
            // media 2 and format 3 give <full dir>\0_2.bmp, or <full dir>\prn_0_2.bmp when
            // isPrnImg is true.
            string createImageFileName = GetImageFileName(orderData, Job_ID, Media_No);
            if (isPrnImg == false)
            {
                createImageFile = Path.GetFullPath(outImageDir) + Path.DirectorySeparatorChar + createImageFileName;
            }
            else
            {
                createImageFile = Path.GetFullPath(outImageDir) + "\\prn_" + createImageFileName;
            }
            return createImageFile;
        }

        /// <summary>
        /// 指定ファイル名取得
        /// </summary>
        /// <param name="orderData"></param>
        /// <param name="Job_ID"></param>
        /// <param name="Media_No"></param>
        /// <returns></returns>
        private string GetImageFileName(tOrderData orderData, uint Job_ID, int Media_No)
        {
            //ファイル作成
            string createImageFileName = Job_ID.ToString() + "_" + Media_No.ToString() + GetMediaOutImageFileExtension(orderData.orderData.MediaOutFormat);
            // The name is <Job_ID>_<Media_No> followed by the extension picked by MediaOutFormat,
            // with no directory part.
            return createImageFileName;
        }
        #endregion

        #region 拡張子取得
        /// <summary>
        /// 画像種別拡張子取得
        /// </summary>
        /// <param name="iMediaOutFormat">画像形式</param>
        /// <returns></returns>
        private string GetMediaOutImageFileExtension(int iMediaOutFormat)
        {
            // Maps the format code to an extension: 2 gives fpx, 3 gives bmp, 4 and 5 give tif,
            // and 1 or any other value gives jpg, so the result is never empty.
            string fileExtension = ".jpg";

            switch (iMediaOutFormat)
            {
                case 2:
                    fileExtension = ".fpx";
                    break;
                case 3:
                    fileExtension = ".bmp";
                    break;
                case 4:
                    fileExtension = ".tif";
                    break;
                case 5:
                    fileExtension = ".tif";
                    break;
                case 1:
                default:
                    {
                        fileExtension = ".jpg";
                    }
                    break;
            }
            return fileExtension;
        }
        #endregion
        #region メディア速度向上対応


        /// <summary>
        /// メディア生成を高速化できるかを確認する。
        /// </summary>
        /// <param name="orderData"></param>
        /// <param name="saveImageInfoStruct"></param>
        /// <returns></returns>
        private bool CheckMediaSpeedUp(tOrderData orderData, XMLACC.SaveImage_Info saveImageInfoStruct)
        {
            // Source reuse is allowed only for orders whose register kind is WILD_GROOVE, and then
            // only when ISO image paths exist, when the frame carries none-image information, or
            // when UseInputImage equals WG_SmartUploader_ENABLE and the source has a JPEG
            // extension; every other case returns false.
            if (orderData.orderData.Order_Register_Kind == (uint)XMLACC.JobData.eOrderRegisterKind.WILD_GROOVE)
            {
                if (0 < orderData.orderData.WGOrderInfo.ISOImagePath.Count)
                {
                    return true;
                }
                if (saveImageInfoStruct.m_VCreated_Image[0].m_VFrame_Info[0].m_VWG_None_Image_Info.Count > 0)
                {
                    return true;
                }
                if (orderData.orderData.UseInputImage == (uint)JobData.eUseInputImage.WG_SmartUploader_ENABLE)
                {
                    if (CheckJpeg(saveImageInfoStruct.m_VCreated_Image[0].m_VFrame_Info[0].m_FOriginal_Image_Source.m_FFile_Path) == true)
                    {
                        return true;
                    }
                    return false;
                }
                return false;
            }
            return false;
        }

        private bool CheckJpeg(string fileName)
        {
            bool result = false;

            // The extension is compared upper-cased, so img.JPG and img.jpeg both match; a file
            // name with no extension gives an empty string and false.
            switch (Path.GetExtension(fileName).ToUpper())
            {
                case ".JPEG":
                case ".JPG":
                case ".JPE":
                case ".JFIF":
                    result = true;
                    break;
            }


            return result;
        }

        #endregion
        #endregion

        #region ディスプレイ表示
        /// <summary>
        /// 印刷枚数に応じたディスプレイ表示制御
        /// 印刷進捗表示  1/x
        /// </summary>
        /// <param name="orderData"></param>
        /// <param name="event305D"></param>
        private void completePrintDisplay(ref tOrderData orderData, ref List<object> screenEvent, ZENROTIX.Controller.ManageQueue.EventMessageCompletePrint event305D)
        {
            // Adds every output count in the completion event to the running count; an event with
            // an empty OutInfo adds nothing but still refreshes the display.
            for (int count = 0; count < event305D.OutInfo.Length; count++)
            {
                orderData.dispData.count += (int)event305D.OutInfo[count].uiOutCnt;
            }

            // countAll is raised to match count when more prints have completed than were
            // expected, so 5 of 4 becomes 5 of 5 and the shown count never exceeds the total.
            if (orderData.dispData.count > orderData.dispData.countAll)
            {
                orderData.dispData.countAll = orderData.dispData.count;
            }
            {
                // The progress bar value is set first, then the screen update is queued, then a
                // Prn_DS_1 message is appended to the same event list the caller sends.
                setPrintProgressBarValue(ref orderData);
                disp_0x0040(orderData, ref screenEvent, true);
                OpeScreenMessageOnly opeScreenMessageOnlyEvent = new OpeScreenMessageOnly();
                opeScreenMessageOnlyEvent.messageID = eOpeScrnMessage.Prn_DS_1;
                screenEvent.Add(opeScreenMessageOnlyEvent);
            }

        }
        /// <summary>
        /// 前に印刷したプリントの印刷状況を格納
        /// </summary>
        /// <param name="orderData"></param>
        /// <param name="screenEvent"></param>
        private void completeNfCopyDisplay(ref tOrderData orderData, ref List<object> screenEvent)
        {
            // Refreshes the progress bar's maximum and value from the order's display data before
            // queuing the screen update into screenEvent.
            setPrintProgressBarMaxValue(ref orderData);
            setPrintProgressBarValue(ref orderData);
            disp_0x0010(orderData, ref screenEvent, true);
        }

        /// <summary>
        /// 指定プリントのPass判定確認
        /// </summary>
        /// <param name="orderData"></param>
        /// <returns></returns>
        private bool chekcAllPass(tOrderData orderData)
        {
            // Returns false at the first item whose passKomaFlg is false; with no print entries or
            // no items at all, the result is true.
            for (int i = 0; i < orderData.printTbl.Count; i++)
            {
                for (int j = 0; j < orderData.printTbl[i].item.Count; j++)
                {
                    if (orderData.printTbl[i].item[j].passKomaFlg == false)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 終了数をカウント
        /// </summary>
        /// <param name="orderData"></param>
        /// <param name="addNum"></param>
        /// <param name="IsIncrement"></param>
        private void addCountAll(tOrderData orderData, int addNum, bool IsIncrement)
        {
            // IsIncrement true adds addNum to countAll, so 3 plus 2 gives 5; false replaces
            // countAll with addNum.
            if (IsIncrement)
            {
                orderData.dispData.countAll += addNum;
            }
            else
            {
                orderData.dispData.countAll = addNum;
            }
        }
        #endregion ディスプレイ表示
    }
}
