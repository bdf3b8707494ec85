/*
 * Fills the EZLab section of an output-image print request from order, frame, guide and
 * print-channel data, then sends it. Several fields are later overridden for label/forms index
 * prints. The file also checks whether a printer's CMS data path is missing (a factory CV P state)
 * and whether a printer's model name matches one fixed name. It adds index-print entries to a
 * list, skipping blank frames and letting a later entry with the same source path replace the
 * previous one. Finally, it builds an index-print Print_Info whose feed length is computed,
 * rejected when zero, and clamped to the paper's limits.
 */
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.OutDeviceIf;
using ZENROTIX.OutImageCreate;
using System;
using System.Diagnostics;
using System.Collections.Generic;
using ZENROTIX.Controller.Common.TalmevexException;

namespace ZENROTIX.Controller.ManageOrder
{
    public partial class OrderStateMachine
    {
        #region EZLab対応追加
        /// <summary>
        /// Writes every EZLab field into outImg.PrtInf[0] and sends outImg. The orderData it
        /// receives is returned without being changed. The i and j arguments select the item in
        /// printOutImageTbl. Print_No values of 20000 and above are treated as index prints, and
        /// 32000 through 35000 as label/forms index prints. Later blocks overwrite earlier ones, so
        /// the order of steps decides the final field values.
        /// </summary>
        private tOrderData ProcPrintReq_Sub2_EzLab(tOrderData orderData,int i,int j,OutDeviceIf.OutDeviceIf.T_OUT_IMAGE outImg,Print_Info printInfoXmlStruct, PrintCH_Settings printCHData,CONFIGXML configData, Piece_Info pieceData,bool isMedia)
        {
            //印画SW
            if (orderData.orderData.EzLabOutPrintSW == 0 && orderData.printOutImageTbl[i].item[j].Print_No < 20000)
            {
                // ORDER情報.EZLab印画SWが"0:印画なし"のときは、インデックスプリント以外で印画枚数に0をセットする
                outImg.PrtInf[0].PrintRept = 0;
            }
            
            #region EZLab情報
            // A fresh info object is created for each call, so a field no branch sets keeps the
            // type's default value.
            outImg.PrtInf[0].EzLabPrtInf = new OutDeviceIf.OutDeviceIf.T_EZLAB_PRINT_INFO();

            Frame_Info printInfoXmlFrame = Collect.GetFrameInfo(printInfoXmlStruct);
            // ガイドID
            outImg.PrtInf[0].EzLabPrtInf.GuiInfo = printInfoXmlFrame.m_VGui_Info[0];
            // 印画種別
            if (orderData.printOutImageTbl[i].item[j].Print_No < 20000)
            {
                // Print_No below 20000 covers normal and template prints. Higher numbers are
                // reported as INDEX.
                outImg.PrtInf[0].EzLabPrtInf.ImgType = "NORMAL";  // 通常/雛形/インデックス印画
            }
            else
            {
                outImg.PrtInf[0].EzLabPrtInf.ImgType = "INDEX";  // 通常/雛形/インデックス印画
            }
            // ピースID
            outImg.PrtInf[0].EzLabPrtInf.PID = orderData.printOutImageTbl[i].item[j].Piece_ID;
            // フレームNo
            outImg.PrtInf[0].EzLabPrtInf.FID = printInfoXmlFrame.m_FFrame_No;
            // ソース種別
            if (pieceData.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count > 0)
            {
                outImg.PrtInf[0].EzLabPrtInf.SrcType = "FILM";  // Film/Media
            }
            else
            {
                // 入力フィルムがないときはMEDIA
                outImg.PrtInf[0].EzLabPrtInf.SrcType = "MEDIA";  // Film/Media
            }

            // 印画タイプ
            outImg.PrtInf[0].EzLabPrtInf.PrtType = "EDIT";  // 編集/通常
            // PrtType stays EDIT unless every nested condition holds: print kind 0, back print
            // type 1 or 6, no micro-rotate, and either no created image or a created image with
            // compositing off.
            if (printInfoXmlStruct.m_FPrint_Kind == 0)		// 0:通常印画/1:雛形印画/2:ｲﾝﾃﾞｯｸｽ印画
            {
                if (orderData.orderData.Printtype == 1 || orderData.orderData.Printtype == 6)	// バック面印画情報(0:なし/1:バーコード/2:透かし/3:文字/5:DPOF/6:バーコード(パターン高速))
                {
                    if (orderData.printOutImageTbl[i].item[j].IsMicroRotate == false)
                    {
                        // 顧客支持モードは付加ではなく置換実施されるが、EZLabサーバー側は付加なので、置換の時は処理させない
                        if (printInfoXmlStruct.m_VCreated_Image.Count == 0
                                        || printInfoXmlStruct.m_VCreated_Image[0].m_FUse_Composite == 0)
                        {
                            outImg.PrtInf[0].EzLabPrtInf.PrtType = "NORMAL";  // 編集/通常
                        }
                    }
                }
            }

            // DAC
            if (printInfoXmlFrame.m_VGui_Info.Count > 0)
            {
                // When a guide exists but has no scan-adjust kind, dac is left at its default
                // rather than set to either value.
                if (printInfoXmlFrame.m_VGui_Info[0].m_VScnAdjKind.Count > 0)
                {
                    // Scan-adjust kind 0 maps to DAC_ON. Any other value maps to DAC_OFF.
                    if (printInfoXmlFrame.m_VGui_Info[0].m_VScnAdjKind[0] == 0)
                    {
                        outImg.PrtInf[0].EzLabPrtInf.dac = "DAC_ON"; // DAC ON/OFF
                    }
                    else
                    {
                        outImg.PrtInf[0].EzLabPrtInf.dac = "DAC_OFF"; // DAC ON/OFF
                    }
                }
            }
            else
            {
                outImg.PrtInf[0].EzLabPrtInf.dac = "DAC_OFF"; // DAC ON/OFF
            }


            // Border
            if (printInfoXmlFrame.m_VGui_Info.Count > 0)
            {
                if (printInfoXmlFrame.m_VGui_Info[0].m_Vprintsize.Count > 0)
                {
                    // The first print-size value picks which size's WbHaba setting supplies the
                    // border. That setting is divided by ten, so 30 gives 3.
                    uint size = printInfoXmlFrame.m_VGui_Info[0].m_Vprintsize[0];

                    // A size value outside 0 to 2 matches no case, and BorderWidth keeps its
                    // default.
                    switch (size)
                    {
                        case 0:
                            outImg.PrtInf[0].EzLabPrtInf.BorderWidth = printCHData.m_FPrint_Setting.m_FPrint_C_Size.m_FWbHaba / 10;
                            break;
                        case 1:
                            outImg.PrtInf[0].EzLabPrtInf.BorderWidth = printCHData.m_FPrint_Setting.m_FPrint_P_Size.m_FWbHaba / 10;
                            break;
                        case 2:
                            outImg.PrtInf[0].EzLabPrtInf.BorderWidth = printCHData.m_FPrint_Setting.m_FPrint_H_Size.m_FWbHaba / 10;
                            break;
                    }
                }
            }


            // カラースペース
            outImg.PrtInf[0].EzLabPrtInf.ColorSpace = printInfoXmlFrame.m_VWorkColorSpac[0];

            //印画SW：DB.EZLab印画SW=”0/1”をセット 
            outImg.PrtInf[0].EzLabPrtInf.EZLabPrintSW = orderData.orderData.EzLabOutPrintSW;
            // インデックス印画時は、正常にWebを閉じるためにINDEX情報をセットする
            if (outImg.PrtInf[0].Print_No >= 20000)
            {
                // This check reads outImg's Print_No, not the table item's. For Print_No 20000 it
                // sets IsIndex to 1. The label branch further down replaces that with 2.
                outImg.PrtInf[0].EzLabPrtInf.IsIndex = 1;
            }
            //データ作成SW：DB.EZLabデータ作成SW=” 0/1”をセット
            outImg.PrtInf[0].EzLabPrtInf.EZLabMediaSW = orderData.orderData.EzLabOutMediaSW;
            // EZLabIndexSW is only ever raised to 1 here. When the order's index switch is off,
            // the default remains.
            if (orderData.orderData.OutIndexSw == eOnOff.On)
            {
                outImg.PrtInf[0].EzLabPrtInf.EZLabIndexSW = 1;
            }
            #region EZLab出力回転情報
            // Ensures a crop object exists before its fields are written below.
            if (outImg.PrtInf[0].EzLabPrtInf.CropInfo == null)
            {
                outImg.PrtInf[0].EzLabPrtInf.CropInfo = new OutDeviceIf.OutDeviceIf.T_CROP_INFO();
            }
            // CropRect is copied whenever the item has crop info. Rotation and tilt are added only
            // when EZLab printing is on or the index switch is on. The CD rotation is added only
            // when media creation is on.
            if (orderData.printOutImageTbl[i].item[j].CropInfo != null)
            {
                outImg.PrtInf[0].EzLabPrtInf.CropInfo.CropRect = orderData.printOutImageTbl[i].item[j].CropInfo.CropRect;
                if (orderData.orderData.EzLabOutPrintSW == 1 || orderData.orderData.OutIndexSw == eOnOff.On)
                {
                    outImg.PrtInf[0].EzLabPrtInf.CropInfo.rotate = orderData.printOutImageTbl[i].item[j].CropInfo.rotate;
                    outImg.PrtInf[0].EzLabPrtInf.CropInfo.Tilt = orderData.printOutImageTbl[i].item[j].CropInfo.Tilt;
                }
                if (orderData.orderData.EzLabOutMediaSW == 1)
                {
                    outImg.PrtInf[0].EzLabPrtInf.CDRotate = orderData.printOutImageTbl[i].item[j].CropInfo.cdRotate;
                }
            }
            #endregion
            // The original-order lookup is optional. Any exception is logged at NEGLIGIBLE level
            // and the request is still built and sent, without the Original_* fields.
            try
            {
                Frame_Info frame_Info = new Frame_Info();
                // Looks up the frame by order ID, piece ID and the frame number of the first
                // created image. The Original_* fields are copied only when the lookup succeeds
                // and returns EZLab-in frame data.
                if (m_ManageOrderData.selectFrameInfoToStruct(orderData.orderData.Order_ID, orderData.printOutImageTbl[i].item[j].Piece_ID, printInfoXmlStruct.m_VCreated_Image[0].m_VFrame_Info[0].m_FFrame_No, ref frame_Info))
                {
                    if (frame_Info.m_VEZLabIn_Frame_Info.Count > 0)
                    {
                        outImg.PrtInf[0].EzLabPrtInf.Original_Order_ID = frame_Info.m_VEZLabIn_Frame_Info[0].m_FOriginal_Order_ID;
                        outImg.PrtInf[0].EzLabPrtInf.Original_Piece_ID = frame_Info.m_VEZLabIn_Frame_Info[0].m_FOriginal_Piece_ID;
                        outImg.PrtInf[0].EzLabPrtInf.Original_Frame_No = frame_Info.m_VEZLabIn_Frame_Info[0].m_FOriginal_Frame_No;
                    }
                }
            }
            catch (Exception e)
            {
                // Records the exception message and type, then the stack trace, as two separate
                // log entries.
                m_OrderLog.LogToMemory(CTalmevexLogCommon.NKCLOG_LEVEL.NEGLIGIBLE, String.Format("Exception : {0} : {1}", e.Message, e.GetType().ToString()));
                CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
            }

            // クリエイとFP作成する場合
            FrontPrintCreate fpc = new FrontPrintCreate(printInfoXmlFrame, pieceData, configData);
            // A front-print string is attached only when it can be created and the print is not an
            // index print (Print_No below 20000).
            if (fpc.CreateFPString(0) && outImg.PrtInf[0].Print_No < 20000)
            {
                outImg.PrtInf[0].EzLabPrtInf.Frontprint = fpc.GetFPString();

                if (printInfoXmlFrame.m_VGui_Info.Count > 0)
                {
                    if (printInfoXmlFrame.m_VGui_Info[0].m_VFrontPrintSW.Count > 0)
                    {
                        // Front-print switch values 0 to 3 map to None, Right, Left and Center.
                        // Any other value leaves the justification unset.
                        switch (printInfoXmlFrame.m_VGui_Info[0].m_VFrontPrintSW[0])
                        {
                            case 0:
                                outImg.PrtInf[0].EzLabPrtInf.FrontprintJustify = "None";
                                break;
                            case 1:
                                outImg.PrtInf[0].EzLabPrtInf.FrontprintJustify = "Right";
                                break;
                            case 2:
                                outImg.PrtInf[0].EzLabPrtInf.FrontprintJustify = "Left";
                                break;
                            case 3:
                                outImg.PrtInf[0].EzLabPrtInf.FrontprintJustify = "Center";
                                break;
                        }
                    }
                }
            }

            //通し番号をセット
            if (orderData.printOutImageTbl[i].item[j].Piece_ID == 1)
            {
                // Piece 1 needs no offset, so frame number 5 gives KomaNum 4.
                outImg.PrtInf[0].EzLabPrtInf.KomaNum = printInfoXmlFrame.m_FFrame_No - 1;
            }
            else
            {
                // For later pieces, the item counts of all earlier pieces are summed. Piece IDs
                // start at 1, so Piece_ID minus one entries are summed.
                int addNum = 0;
                for (int addLoop = 0; addLoop < orderData.printOutImageTbl[i].item[j].Piece_ID - 1; addLoop++)
                {
                    // Example: Piece_ID 3 adds acquireTbl[0] and acquireTbl[1]. If those hold 10
                    // and 8 items, addNum becomes 18.
                    addNum = addNum + orderData.acquireTbl[addLoop].item.Count;//numとピースIDは１スタートのため
                }
                // Continuing the example, frame 5 gives 18 + 5 - 1 = 22, which is a running frame
                // index across all pieces.
                outImg.PrtInf[0].EzLabPrtInf.KomaNum = (uint)(addNum + printInfoXmlFrame.m_FFrame_No - 1);
            }
            // EZLab専用 Media情報
            if (outImg.PrtInf[0].paperInfo.m_VKind.Count > 0)
            {
                // Media takes the first paper kind only when one exists. Otherwise it keeps its
                // default.
                outImg.PrtInf[0].EzLabPrtInf.Media = outImg.PrtInf[0].paperInfo.m_VKind[0];
            }

            #endregion

            this.m_OrderLog.LogToMemory(CTalmevexLogCommon.NKCLOG_LEVEL.NOTIFY, String.Format("[{0}]OutImage送信(EZLab)[Print_No={1}]", orderData.orderData.Order_No_Disp, outImg.PrtInf[0].Print_No));
            // The micro-rotate flag is only ever set to true here, never cleared.
            if (orderData.printOutImageTbl[i].item[j].IsMicroRotate)
            {
                outImg.PrtInf[0].IsMicroRotate = true;
            }
            // For a media request, the image path is redirected to the first EZLab media output
            // path. With no path configured, the request keeps its original path and a log entry
            // is written.
            if (isMedia)
            {
                // メディア出力の場合は、いったんメディアオーダーで出力して、その後オーダーに戻して印刷
                if (orderData.orderData.EzLabMediaOutPath.Count > 0)
                {
                    // EZLabデータ作成のパス設定に変更
                    outImg.PrtInf[0].OutImagePath = orderData.orderData.EzLabMediaOutPath[0];
                    // The else-if below applies only when isMedia is false. It marks a non-index
                    // print as a media request when media creation is on, printing is off and the
                    // index switch is on.
                    outImg.PrtInf[0].EzLabPrtInf.IsMediaReq = true;
                }
                else
                {
                    m_OrderLog.LogToMemory(CTalmevexLogCommon.NKCLOG_LEVEL.NEGLIGIBLE, String.Format("[{0}]  ◆◆◆ EzLabMediaOutPath.Count == 0 ◆◆◆", orderData.orderData.Order_No_Disp));
                }
            }
            else if (orderData.orderData.EzLabOutMediaSW == 1 && orderData.orderData.EzLabOutPrintSW == 0 && orderData.orderData.OutIndexSw == eOnOff.On && outImg.PrtInf[0].Print_No < 20000)
            {
                // インデックス印字/メディア作成/印刷出力無の場合は、インデックスプリント情報に、512:出力しない/513:出力するを設定するため、メディア作成の情報をセットする
                outImg.PrtInf[0].EzLabPrtInf.IsMediaReq = true;
            }
            // For Print_No 32000 to 35000, the values written above are replaced by fixed ones.
            // PID becomes 1, FID becomes j, the source is MEDIA, the print type is NORMAL, DAC is
            // off, there is no border, printing is on and media creation is off. Because this
            // range is also at least 20000, the print count was not zeroed at the start.
            if (orderData.printOutImageTbl[i].item[j].Print_No >= 32000 && orderData.printOutImageTbl[i].item[j].Print_No <= 35000)
            {
                ////////  ラベル/formsインデックスの場合

                // ガイドID
                outImg.PrtInf[0].EzLabPrtInf.GuiInfo = printInfoXmlFrame.m_VGui_Info[0];
                // 印画種別
                outImg.PrtInf[0].EzLabPrtInf.ImgType = "LABELINDEX";
                // ピースID
                outImg.PrtInf[0].EzLabPrtInf.PID = 1;
                // フレームNo
                outImg.PrtInf[0].EzLabPrtInf.FID = (uint)j;

                // ソース種別
                outImg.PrtInf[0].EzLabPrtInf.SrcType = "MEDIA";  // Film/Media

                // 印画タイプ
                outImg.PrtInf[0].EzLabPrtInf.PrtType = "NORMAL";  // 編集/通常

                // DAC
                outImg.PrtInf[0].EzLabPrtInf.dac = "DAC_OFF"; // DAC ON/OFF

                // Border
                outImg.PrtInf[0].EzLabPrtInf.BorderWidth = 0;

                // カラースペース
                outImg.PrtInf[0].EzLabPrtInf.ColorSpace = printInfoXmlFrame.m_VWorkColorSpac[0];

                //印画SW：DB.EZLab印画SW=”0/1”をセット 
                outImg.PrtInf[0].EzLabPrtInf.EZLabPrintSW = 1;
                //データ作成SW：DB.EZLabデータ作成SW=” 0/1”をセット
                outImg.PrtInf[0].EzLabPrtInf.EZLabMediaSW = 0;
                // Overrides the IsIndex value of 1 set earlier, since 32000 is also at least
                // 20000.
                outImg.PrtInf[0].EzLabPrtInf.IsIndex = 2; // ラベルプリント連携

                #region EZLab出力回転情報
                if (outImg.PrtInf[0].EzLabPrtInf.CropInfo == null)
                {
                    outImg.PrtInf[0].EzLabPrtInf.CropInfo = new OutDeviceIf.OutDeviceIf.T_CROP_INFO();
                }
                // Reads the size of the bitmap at OutImagePath. That path may already have been
                // redirected to the media output path above.
                OutImageCreate.OutImageCreate.BitmapInfoStruct bmp;
                OutImageCreate.OutImageCreate.GetBitmapImgSize(outImg.PrtInf[0].OutImagePath, out bmp);
                outImg.PrtInf[0].EzLabPrtInf.CropInfo.CropRect[0] = 0;
                outImg.PrtInf[0].EzLabPrtInf.CropInfo.CropRect[1] = 0;
                // The crop covers the whole bitmap from the origin. Height is stored in element 2
                // and width in element 3.
                outImg.PrtInf[0].EzLabPrtInf.CropInfo.CropRect[2] = bmp.bmpHeight;
                outImg.PrtInf[0].EzLabPrtInf.CropInfo.CropRect[3] = bmp.bmpWidth;
                #endregion
            }

            //画像を送信
            OD4EZLab_OutImage(outImg);
            // The request has already been sent by OD4EZLab_OutImage. The caller gets back the
            // orderData it passed in.
            return orderData;
        }
        #endregion


        #region 確定CV P値かどうかを判定(True：確定CV P値)
        /// <summary>確定CV P値かどうかを判定</summary>
        /// <param name="prnInf">プリンタ情報</param>
        /// <param name="papInf">用紙情報</param>
        /// <param name="printCHData">印画設定情報</param>
        /// <returns>true:確定CV P値</returns>
        /// <remarks>
        /// 印画CMSデータのパスを取得し、確定CV P設定値かどうか判定する
        /// </remarks>
        private bool IsFactoryCVPWrite(Printers_Info prnInf, Paper_Info papInf, int WkSpace, PrintCH_Settings printCHData)
        {
            // Stays false when the maintenance password level is below 134, so no CMS path is
            // looked up and nothing is deleted.
            bool isFactoryCVP = false;	// 初期化

            // デバック画面 パスワードレベルが実効モード以下だったら処理しない
            if (CCommonCtrlConfig.contConfig.Debug.PasswordLevelMainte >= 134)
            {
                // 印画CMSデータのパス取得
                CmsData cms = new CmsData(CCommonPRINTERPROFILEINFOxml.printerProfileXml);
                // The two trailing arguments are passed as null. An empty result means no CMS data
                // path was found, which is treated as the factory CV P value.
                string cmsPath = cms.GetPrintCmsDataPath(prnInf, papInf, WkSpace, null, null);
                // In either outcome the CMS data file for the returned path is deleted before
                // returning, even when that path is empty.
                if (cmsPath == String.Empty)
                {
                    isFactoryCVP = true;	// 確定CV P値:True
                }
                // 値が見つかっても見つからなくても消しておく
                CmsData.DelCmsDataFile(prnInf, cmsPath);
            }

            return isFactoryCVP;
        }
        #endregion

        #region メディア印画を特定機種へ送らないための判定処理
        /// <summary>
        ///  メディア印画を特定機種へ送らないための判定
        /// </summary>
        /// <param name="prnInf">プリンタ情報</param>
        /// <returns></returns>
        private bool IsImettoPrinter(Printers_Info prnInf)
        {
            // Returns true only when the printer has at least one machine type name and the first
            // one compares equal to the fixed name. An empty name list gives false. Only a true
            // result is logged.
            bool isImettoPrinter = false;

            // 機種名をチェック
            if (prnInf.m_VMachineTypeName.Count > 0 &&
                prnInf.m_VMachineTypeName[0].CompareTo("Lexta") == 0)
            {
                isImettoPrinter = true;
            }

            if (isImettoPrinter)
            {
                this.m_OrderLog.LogToMemory(CTalmevexLogCommon.NKCLOG_LEVEL.INFORM, string.Format("IsImettoPrinter[{0}]", isImettoPrinter));
            }

            return isImettoPrinter;
        }
        #endregion

        #region インデックス印画のPrint_Infoリストを抽出
        /// <summary>
        /// Adds one index-print entry to the list passed by ref. The list is changed in place, and
        /// the last element may be replaced.
        /// </summary>
        private void addIndexPrintInfo(
             ref  List<Print_Info> indexPrintInfo
           , Print_Info indexPrintInfoOne
        )
        {
            // The blank-frame flag is read from the direct frame info when there is one. Otherwise
            // it is read from the first nested created image's frame info. A non-zero flag skips
            // the entry entirely.
            if (indexPrintInfoOne.m_VCreated_Image[0].m_VFrame_Info.Count > 0)
            {
                // ブランクフレームの場合はインデックスに追加しない
                if (indexPrintInfoOne.m_VCreated_Image[0].m_VFrame_Info[0].m_VIsBlankImage.Count > 0)
                {
                    if (indexPrintInfoOne.m_VCreated_Image[0].m_VFrame_Info[0].m_VIsBlankImage[0] != 0)
                    {
                        return;
                    }
                }
            }
            else
            {
                // If neither level has frame info, there is no blank check and the entry goes on
                // to be added.
                if (indexPrintInfoOne.m_VCreated_Image[0].m_VCreated_Image.Count > 0 &&
                    indexPrintInfoOne.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info.Count > 0)
                {
                    // ブランクフレームの場合はインデックスに追加しない
                    if (indexPrintInfoOne.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].m_VIsBlankImage.Count > 0)
                    {
                        if (indexPrintInfoOne.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].m_VIsBlankImage[0] != 0)
                        {
                            return;
                        }
                    }
                }
            }

            // Only the last list element is compared, so entries with the same source path that
            // are not adjacent are both kept.
            if (indexPrintInfo.Count > 0)
            {
                int indexPrintInfoCount = indexPrintInfo.Count - 1;
                string orgPath;
                if (indexPrintInfo[indexPrintInfoCount].m_VCreated_Image[0].m_VFrame_Info.Count > 0)
                {
                    orgPath = indexPrintInfo[indexPrintInfoCount].m_VCreated_Image[0].m_VFrame_Info[0].m_FOriginal_Image_Source.m_FFile_Path;
                }
                else
                {
                    orgPath = indexPrintInfo[indexPrintInfoCount].m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].m_FOriginal_Image_Source.m_FFile_Path;
                }
                string newPath;
                if (indexPrintInfoOne.m_VCreated_Image[0].m_VFrame_Info.Count > 0)
                {
                    newPath = indexPrintInfoOne.m_VCreated_Image[0].m_VFrame_Info[0].m_FOriginal_Image_Source.m_FFile_Path;
                }
                else
                {
                    newPath = indexPrintInfoOne.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].m_FOriginal_Image_Source.m_FFile_Path;
                }

                // Paths compare with ordinal string equality. Two adjacent entries for the same
                // source file leave only the newer one, in the last position.
                if (orgPath == newPath)
                {
                    // 指定ファイル名称のファイルパスは、後勝ち
                    indexPrintInfo.RemoveAt(indexPrintInfoCount);
                    // The list length is unchanged in this branch: one element is removed and one
                    // is added.
                    indexPrintInfo.Add(indexPrintInfoOne);
                }
                else
                {
                    indexPrintInfo.Add(indexPrintInfoOne);
                }
            }
            else
            {
                // An empty list always takes the first non-blank entry without any comparison.
                indexPrintInfo.Add(indexPrintInfoOne);
            }
        }
        #endregion

        #region インデックス印画用のPrint_Infoを作成
        /// <summary>
        /// Builds the index print info and returns the feed length through paperLength. A computed
        /// length of 0 throws talmevexIndexPrintLengthException. Any other value is clamped into the min
        /// and max of the selected resolution.
        /// </summary>
        private Print_Info makeIndexPrintSub4(
              ALLPRNXML allPrinterInfo
            , uint printerNo
            , uint paperNo
            , int maxIndexNum
            , CONFIGXML configXml
            , out int paperLength
            , int paperW
            , Piece_Info pieceData
            , string Order_No_Disp = null
        )
        {
            // Print_Info作成
            Print_Info printInfo = new Print_Info();
            // Builds exactly one created image holding one template entry. The kind and ID
            // placeholders added as 0 are overwritten below.
            printInfo.m_VCreated_Image.Add(new Created_Image());
            printInfo.m_VCreated_Image[0].m_VTemplete_Info.Add(new Templete_Info());
            printInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Kind.Add(0);
            printInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTempleteID.Add(0);
            printInfo.m_VSizeRate.Add(1000);
            // The finish count comes from the first index repeat value of the piece's first index
            // info.
            printInfo.m_FPrintRept = pieceData.m_VIndex_Info[0].m_VIndexRept[0]; // インデックスプリントの仕上枚数
            printInfo.m_FPaper_Fitting = 0; // インデックス印画は 短辺フィットとする
            printInfo.m_FOffset_Position_X = 0; // 印画オフセット Ｘ方向
            printInfo.m_FOffset_Position_Y = 0; // 印画オフセット Ｙ方向
            printInfo.m_VWbHaba.Add(0);
            printInfo.m_VSpace_Color_R.Add(255);    // カラースペース R（前面印刷領域以外の部分の埋め色(White)）
            printInfo.m_VSpace_Color_G.Add(255);    // カラースペース G
            printInfo.m_VSpace_Color_B.Add(255);    // カラースペース B
            // The configured resolution is divided by ten, so 3000 gives 300. The raw value is
            // kept in resol below so it can be matched against Resol_Info entries.
            printInfo.m_FOutput_Resolution = (uint)(allPrinterInfo.m_VPrinters_Info[(int)printerNo].m_VPaper_Info[(int)paperNo].m_VSetResolusion[0] / 10); // 出力解像度(dpi)
            printInfo.m_VPaperName.Add(allPrinterInfo.m_VPrinters_Info[(int)printerNo].m_VPaper_Info[(int)paperNo].m_FPaperName);	// 印刷が用紙名

            // テンプレート指定
            printInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Kind[0] = 4;						// インデックスプリント
            // Template kind 4 marks an index print. The template ID comes from the piece's first
            // index ID.
            printInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTempleteID[0] = (int)pieceData.m_VIndex_Info[0].m_VIndex_ID[0];		// テンプレートID

            m_OrderLog.LogToMemory(CTalmevexLogCommon.NKCLOG_LEVEL.NOTIFY, String.Format("[{1}]makeIndexPrintSub4()  TempleteID : {0}", (uint)pieceData.m_VIndex_Info[0].m_VIndex_ID[0], Order_No_Disp));

            // ここから送り用紙長さのみを計算
            int min = allPrinterInfo.m_VPrinters_Info[(int)printerNo].m_VPaper_Info[(int)paperNo].m_VResol_Info[0].m_FLengthMin; // 送り方向最小
            // min and max default to the first Resol_Info entry and are replaced by an entry whose
            // resolution equals the configured one.
            int max = allPrinterInfo.m_VPrinters_Info[(int)printerNo].m_VPaper_Info[(int)paperNo].m_VResol_Info[0].m_FLengthMax; // 送り方向最大
            int resol = allPrinterInfo.m_VPrinters_Info[(int)printerNo].m_VPaper_Info[(int)paperNo].m_VSetResolusion[0];
            // The first matching entry wins. When nothing matches, the first entry's limits stay
            // in use.
            foreach (Resol_Info resolInfo in allPrinterInfo.m_VPrinters_Info[(int)printerNo].m_VPaper_Info[(int)paperNo].m_VResol_Info)
            {
                if (resolInfo.m_FResolusion == resol)
                {
                    min = resolInfo.m_FLengthMin;
                    max = resolInfo.m_FLengthMax;
                    break;
                }
            }

			uint resolW = 0;
			// The film code is passed as resolW only when the input media has film attributes.
			// Media input passes 0.
			if (pieceData.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count != 0)
			{
				resolW = pieceData.m_VScanning_Info[0].m_FFilm_Code;
			}
			// The length is computed from the template ID, the maximum index count, the
			// configuration, the minimum length, the paper width and resolW.
			paperLength = (int)ZENROTIX.OutImageCreate.IndexPrint.GetIndexPrintLength(
					  printInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTempleteID[0]
					, maxIndexNum
					, configXml
					, min
					, paperW
					, resolW
			);
            // The zero check runs before clamping, so a 0 result throws instead of being raised to
            // min.
            if (paperLength == 0)
            {
                throw new talmevexIndexPrintLengthException();
            }
            // Example: with min 1000 and max 3000, a result of 3500 becomes 3000 and a result of
            // 800 becomes 1000. paperLength is the out value the caller receives.
            if (paperLength > max)
            {
                paperLength = max;
            }
            if (paperLength < min)
            {
                paperLength = min;
            }

            // 用紙LengthをPrn_Infoに設定
            printInfo.m_FPaper_Size_H = (uint)paperLength;
            // The height takes the clamped feed length and the width is the caller's paperW
            // unchanged. The same length is also returned through paperLength.
            printInfo.m_FPaper_Size_W = (uint)paperW;
            return (printInfo);
        }
        #endregion
    }
}
