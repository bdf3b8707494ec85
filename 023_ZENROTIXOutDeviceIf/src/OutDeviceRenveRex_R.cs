/*
 * Turns queued requests into work for the DLL. StartJobFunc creates a MediaOutOrder, each
 * OutImageFunc call appends image entries built from saved image, piece and frame data, and
 * EndJobFunc sets the final number, action, totals, label and composite images. CopyReq2Pub then
 * writes the order to XML in a GUID-named folder and asks the DLL to write it, while
 * RetrieveImages instead moves a picking-out order's images into a folder, with retry dialogs. The
 * remaining helpers wrap DLL delete and list calls and derive film names, shooting dates and DPOF
 * items from frame data and the operator settings in CONFIGXML.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.Controller.Common;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.Controller.Common.XMLACC;
using System.IO;


namespace ZENROTIX.OutDeviceIf
{
    public partial class OutDeviceRenveRex : OutDeviceIf
    {
        #region ラベルプリント情報
        // ラベルプリント情報を作成する
        private MediaOutLabelPrint_Info GetLabelPrintInfo4WG(string RefID, string ShopNo)
        {
            // Builds a fixed three-line label: "Order: <RefID>", "Store: <ShopNo>", and an empty
            // type 2 line.
            MediaOutLabelPrint_Info labelInfo = new MediaOutLabelPrint_Info();
            LabelPrintLineInfo[] lines = new LabelPrintLineInfo[3];
            lines[0].Type = 1;
            lines[0].Str = string.Format("Order: {0}", RefID);
            lines[1].Type = 1;
            lines[1].Str = string.Format("Store: {0}", ShopNo);
            lines[2].Type = 2;
            lines[2].Str = string.Empty;

            for (int i = 0; i < lines.Length; i++)
            {
                // Lines are numbered from 1, so array index 0 becomes LineNo 1.
                labelInfo.MediaOutLabelPrintLineInfo.Add(GetLabelPrintLineInfo(i + 1, lines[i].Type, lines[i].Str));
            }
            return labelInfo;
        }

        // ラベルプリント行情報を作成する
        private MediaOutLabelPrintLine_Info GetLabelPrintLineInfo(int LineNo, int Type, string Str)
        {
            MediaOutLabelPrintLine_Info lineInfo = new MediaOutLabelPrintLine_Info();
            lineInfo.LineNo = LineNo;
            lineInfo.PrintType = Type;
            // An empty string adds no text, so such a line is written with an empty PrintText
            // list.
            if (Str != string.Empty)
            {
                lineInfo.PrintText.Add(Str);
            }
            return lineInfo;
        }
        #endregion

        #region 出力開始
        // メディアへの書き込みの準備をする
        private MediaOutOrder StartJobFunc(T_START_JOB start_Job)
        {
            // A CPickingOutStartJob yields a CPickingOutMediaOutOrder carrying its destination
            // folder, rename flag and file names; any other start job yields a plain order.
            MediaOutOrder mediaOutOrder = (start_Job is CPickingOutStartJob)
                        ? new CPickingOutMediaOutOrder(
                            ((CPickingOutStartJob)start_Job).DstDir, ((CPickingOutStartJob)start_Job).ChangeFileName, ((CPickingOutStartJob)start_Job).StrFileNames)
                        : new MediaOutOrder();

            // mediaOutOrder を初期化する
            mediaOutOrder.OrderNo = null;
            // The fields are reset to empty values. CID and Action stay null here and are filled
            // later by OutImageFunc and EndJobFunc.
            mediaOutOrder.strOrderNo = null;
            mediaOutOrder.CID = null;
            mediaOutOrder.Quality = 0;
            mediaOutOrder.Action = null;
            mediaOutOrder.Copies = 0;
            mediaOutOrder.ImageNum = 0;
            mediaOutOrder.MediaOutImageInfo.Clear();

            // Copies comes from the start request; Quality is set later from the first image or by
            // the action.
            mediaOutOrder.Copies = start_Job.CopyNum;

            // オーダー番号
            if (start_Job.Order_ID != null)
            {
                mediaOutOrder.strOrderNo = start_Job.Order_ID;
            }
            else
            {
                // Without an order id, strOrderNo becomes "-", and later end and image requests
                // are matched against that value.
                mediaOutOrder.strOrderNo = "-";
            }

            // Upload orders carry one sales info entry whose lists each receive exactly one value
            // from the start request.
            if (start_Job.isUpload)
            {
                // アップロード情報
                mediaOutOrder.m_VMediaOutImageDataSalesInfo.Add(new MediaOutImageDataSalesInfo());
                mediaOutOrder.m_VMediaOutImageDataSalesInfo[0].m_VIDS_userid.Add(start_Job.IDS_userid);
                mediaOutOrder.m_VMediaOutImageDataSalesInfo[0].m_VIDS_password.Add(start_Job.IDS_password);
                mediaOutOrder.m_VMediaOutImageDataSalesInfo[0].m_VIDS_customerId.Add(start_Job.IDS_customerId);
                mediaOutOrder.m_VMediaOutImageDataSalesInfo[0].m_VIDS_serviceType.Add(start_Job.IDS_serviceType);
                mediaOutOrder.m_VMediaOutImageDataSalesInfo[0].m_VIDS_EZCOrderNum.Add(start_Job.IDS_EZCOrderNum);
                mediaOutOrder.m_VMediaOutImageDataSalesInfo[0].m_VIDS_MachineName.Add(start_Job.IDS_MachineName);
                mediaOutOrder.m_VMediaOutImageDataSalesInfo[0].m_VIDS_ReorderCount.Add(start_Job.IDS_ReorderCount);

                // Bulk upload settings are added, as a single entry, only when
                // IDS_uploadCollectionId differs from "".
                if (start_Job.IDS_uploadCollectionId != "")
                {

                    mediaOutOrder.m_VMediaOutImageDataSalesInfo[0].m_VIDS_Bulkupload.Add(new IDS_Bulkupload());
                    mediaOutOrder.m_VMediaOutImageDataSalesInfo[0].m_VIDS_Bulkupload[0].m_FIDS_uploadCollectionId = start_Job.IDS_uploadCollectionId;
                    mediaOutOrder.m_VMediaOutImageDataSalesInfo[0].m_VIDS_Bulkupload[0].m_VIDS_clientCustomerIds = start_Job.IDS_clientCustomerIds;
                    mediaOutOrder.m_VMediaOutImageDataSalesInfo[0].m_VIDS_Bulkupload[0].m_FIDS_groupCustomerId = start_Job.IDS_groupCustomerId;
                    mediaOutOrder.m_VMediaOutImageDataSalesInfo[0].m_VIDS_Bulkupload[0].m_VIDS_uploadDateType = start_Job.IDS_uploadDateType;
                    mediaOutOrder.m_VMediaOutImageDataSalesInfo[0].m_VIDS_Bulkupload[0].m_VIDS_uploadNumberOfDays = start_Job.IDS_uploadNumberOfDays;
                    mediaOutOrder.m_VMediaOutImageDataSalesInfo[0].m_VIDS_Bulkupload[0].m_VIDS_uploadDataSpecification = start_Job.IDS_uploadDataSpecification;
                    mediaOutOrder.m_VMediaOutImageDataSalesInfo[0].m_VIDS_Bulkupload[0].m_VIDS_numberOfDownloads = start_Job.IDS_numberOfDownloads;
                    mediaOutOrder.m_VMediaOutImageDataSalesInfo[0].m_VIDS_Bulkupload[0].m_VIDS_passwordForDownload = start_Job.IDS_passwordForDownload;
                    mediaOutOrder.m_VMediaOutImageDataSalesInfo[0].m_VIDS_Bulkupload[0].m_VIDS_uploadCollectionNameBinary = start_Job.IDS_uploadCollectionNameBinary;
                    mediaOutOrder.m_VMediaOutImageDataSalesInfo[0].m_VIDS_Bulkupload[0].m_VIDS_uploadIdNameBinary = start_Job.IDS_uploadIdNameBinary;
                    mediaOutOrder.m_VMediaOutImageDataSalesInfo[0].m_VIDS_Bulkupload[0].m_FIDS_isErrorAttentionDlogDisp = start_Job.IDS_isErrorAttentionDlogDisp;
                }

            }

            return mediaOutOrder;

        }
        #endregion

        #region 出力終了

        // メディアへの書き込みの終了をする
        private void EndJobFunc(T_MEDIA_END_JOB end_Job, MediaOutOrder mediaOutOrder)
        {
            // オーダー番号が取れない時の検査
            if (end_Job.Order_No_Disp != null)
            {
                // The display number keeps its last eight characters and is left-padded with
                // zeros: "1234" gives "00001234" and "1234567890" gives "34567890". A null number
                // gives "0".
                string orderNo = end_Job.Order_No_Disp;
                if (orderNo.Length > 8)
                {
                    orderNo = orderNo.Substring(orderNo.Length - 8);
                }
                mediaOutOrder.OrderNo = orderNo.PadLeft(8, '0');
            }
            else
            {
                mediaOutOrder.OrderNo = "0";
            }

            // CIDが無ければ"-"をセット
            if (mediaOutOrder.CID == null)
            {
                // Stays "-" when no image request set a CID.
                mediaOutOrder.CID = "-";
            }

            // アクションが取れない時の検査
            if (end_Job.Action != null)
            {
                mediaOutOrder.Action = end_Job.Action;
            }
            else
            {
                // A missing action defaults to "ONCE".
                mediaOutOrder.Action = "ONCE";
            }

            if (mediaOutOrder.Action == "FORCE")
            {
                // "FORCE" replaces the quality taken from the first image with 95.
                mediaOutOrder.Quality = 95;
            }
            //  画像出力なしのinfo要求時は、集計情報を作成
            if (end_Job.Action == "INFO_NO_IMAGE")
            {
                // For "INFO_NO_IMAGE" a totals entry is added. CT_ORDER counts one disk,
                // LABEL_ONLY zero, and other modes keep the constructor's zeros. The image total
                // is the entry count, and the video and play-time counts stay 0.
                mediaOutOrder.Action = end_Job.Action;

                mediaOutOrder.MediaOutOrderTotalInfo.Add(new MediaOutOrderTotal_Info());

                if (end_Job.mediaOutMod == eMediaOutOrderType.CT_ORDER)
                {
                    // 出力枚数１
                    mediaOutOrder.MediaOutOrderTotalInfo[0].DivDiskNum = 1;
                    mediaOutOrder.MediaOutOrderTotalInfo[0].OutDiskNum = 1;
                }
                if (end_Job.mediaOutMod == eMediaOutOrderType.LABEL_ONLY)
                {
                    // 出力枚数０
                    mediaOutOrder.MediaOutOrderTotalInfo[0].DivDiskNum = 0;
                    mediaOutOrder.MediaOutOrderTotalInfo[0].OutDiskNum = 0;
                }

                // 画像枚数
                mediaOutOrder.MediaOutOrderTotalInfo[0].TotalImageNum = mediaOutOrder.MediaOutImageInfo.Count;
                // パソコン動画の出力枚数
                mediaOutOrder.MediaOutOrderTotalInfo[0].PCVideoDiskNum = 0;
                // 動画の出力枚数(未対応項目のため０固定)
                mediaOutOrder.MediaOutOrderTotalInfo[0].VideoDiskNum = 0;
                // 再生時間１の枚数
                mediaOutOrder.MediaOutOrderTotalInfo[0].PlayTime1Num = 0;
                // 再生時間２の枚数
                mediaOutOrder.MediaOutOrderTotalInfo[0].PlayTime2Num = 0;

            }

            // ImageNum is recomputed from the entries each time an order ends, and DeleteImage is
            // cleared.
            mediaOutOrder.ImageNum = mediaOutOrder.MediaOutImageInfo.Count;
            mediaOutOrder.DeleteImage = 0;

            // ISO作成時は、画質95、画像の枚数1、画像削除フラグ0
            if (end_Job.Action == "DVDISO")
            {
                // "DVDISO" forces quality 95 and ImageNum 1, whatever the number of entries.
                mediaOutOrder.Quality = 95;
                mediaOutOrder.ImageNum = 1;
                mediaOutOrder.DeleteImage = 0;
            }

            // ラベルプリント
            if (end_Job.bPrintLabel != 0)
            {
                // Clearing first keeps a single label entry. The label uses the unpadded display
                // number and the shop info from the end request.
                mediaOutOrder.MediaOutLabelPrintInfo.Clear();
                mediaOutOrder.MediaOutLabelPrintInfo.Add(GetLabelPrintInfo4WG(end_Job.Order_No_Disp, end_Job.ShopInfo));
            }

            // リファレンスIDがブランクの時はセットしない
            if (end_Job.ReferenceID != string.Empty)
            {
                // ReferenceID is compared with string.Empty before being added, so a blank id adds
                // nothing.
                mediaOutOrder.RefID.Add(end_Job.ReferenceID);
            }

            // 合成画像リストの反映
            if (end_Job.SaveCompositeImage == "true")
            {
                // Reads CompositeImageList_<order id>.xml from the temp folder. Each list entry
                // fills the first matching image entry that has no composite yet, so an image
                // receives at most one composite and each entry attaches to at most one image.
                string file = "CompositeImageList_" + end_Job.Order_ID + ".xml";
                string filter = Path.Combine(Path.GetFullPath(CCommonCtrlConfig.contConfig.PathReference.TempPath), file);
                if (File.Exists(filter))
                {
                    CCompositeImageList list;
                    XmlAccess.XMLFile2Struct<CCompositeImageList>(filter, out list);
                    for (int i = 0; i < list.list.Count; i++)
                    {
                        for (int j = 0; j < mediaOutOrder.MediaOutImageInfo.Count; j++)
                        {
                            // Entries with Input_Src_ID 130 or above match media or other images
                            // by comparing srcImageFileName with FrameNo. Lower values match nega
                            // or posi images by comparing the Frame_Code text with FrameNo.
                            if (list.list[i].Input_Src_ID >= 130)
                            {
                                // メディア入力の場合はファイル名で照合する
                                if ((mediaOutOrder.MediaOutImageInfo[j].Source == ((int)InputKind.media).ToString() || mediaOutOrder.MediaOutImageInfo[j].Source == ((int)InputKind.other).ToString())
                                     && (list.list[i].srcImageFileName == mediaOutOrder.MediaOutImageInfo[j].FrameNo)
                                     && (mediaOutOrder.MediaOutImageInfo[j].m_VCompositeImageInfo.Count == 0)
                                    )
                                {
                                    CompositeImage_Info compImgInfo = new CompositeImage_Info();
                                    compImgInfo.CompositeImagePath = list.list[i].compositeImageFilePath;
                                    // The composite takes the width and height of the image entry
                                    // it is attached to.
                                    compImgInfo.CompositeImageHeight = mediaOutOrder.MediaOutImageInfo[j].ImageHeight;
                                    compImgInfo.CompositeImageWidth = mediaOutOrder.MediaOutImageInfo[j].ImageWidth;
                                    mediaOutOrder.MediaOutImageInfo[j].m_VCompositeImageInfo.Add(compImgInfo);
                                    break;
                                }
                            }
                            else
                            {
                                if (mediaOutOrder.MediaOutImageInfo[j].Source == ((int)InputKind.nega).ToString() || mediaOutOrder.MediaOutImageInfo[j].Source == ((int)InputKind.posi).ToString())
                                {
                                    if (list.list[i].Frame_Code.ToString() == mediaOutOrder.MediaOutImageInfo[j].FrameNo)
                                        if (mediaOutOrder.MediaOutImageInfo[j].m_VCompositeImageInfo.Count == 0)
                                    {
                                        CompositeImage_Info compImgInfo = new CompositeImage_Info();
                                        compImgInfo.CompositeImagePath = list.list[i].compositeImageFilePath;
                                        compImgInfo.CompositeImageHeight = mediaOutOrder.MediaOutImageInfo[j].ImageHeight;
                                        compImgInfo.CompositeImageWidth = mediaOutOrder.MediaOutImageInfo[j].ImageWidth;
                                        mediaOutOrder.MediaOutImageInfo[j].m_VCompositeImageInfo.Add(compImgInfo);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    // The list file and its .tmp companion are deleted after merging, so a later
                    // end request for the same order finds no list.
                    File.Delete(filter);

                    string tmp = "CompositeImageList_" + end_Job.Order_ID + ".tmp";
                    string tmpPath = Path.Combine(Path.GetFullPath(CCommonCtrlConfig.contConfig.PathReference.TempPath), tmp);
                    if (File.Exists(tmpPath)) {
                        File.Delete(tmpPath);
                    }
                }

            }
            CCommonLog.outimagelog.LogToMemory(LogMsg.Level.TRACE, String.Format("[OD4Publisher][{0}]■■■メディア出力終了", end_Job.Order_No_Disp));
        }
        #endregion

        #region 出力画像情報
        /*
         * 出力画像情報を mediaOutOrder に格納する
         */
        private void OutImageFunc(T_OUT_MEDIA_IMAGE out_Image, MediaOutOrder mediaOutOrder, int judgeFlag)
        {
            // imageNum is the length of stSaveImage and bounds the loop below; stOption is indexed
            // with the same loop variable.
            int imageNum = out_Image.stSaveImage.Length;
            SaveImage_Info saveImage = (SaveImage_Info)out_Image.stSaveImage[0];
            Piece_Info pieceInfo = out_Image.pieceInfo;
            CONFIGXML configXml = out_Image.configXml;
            Frame_Info FrameInf;
            // When a template is set, the frame info sits one created image deeper than without a
            // template.
            if (saveImage.m_VCreated_Image[0].m_VTemplete_Info.Count != 0)
            {
                FrameInf = saveImage.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0];
            }
            else
            {
                FrameInf = saveImage.m_VCreated_Image[0].m_VFrame_Info[0];
            }

            // 素材・ラベルのみの場合、CIDなしを強制的にセットする
            if ((out_Image.mediaOutMod == eMediaOutOrderType.CT_ORDER) || (out_Image.mediaOutMod == eMediaOutOrderType.LABEL_ONLY))
            {

                // Material-only and label-only orders get CID "-" and quality 95. judgeFlag is
                // forced to 1 so the CID block below is skipped.
                mediaOutOrder.CID = "-";
                mediaOutOrder.Quality = 95;
                judgeFlag = 1;
            }

            // Runs only for the first image request after a start request (judgeFlag 0), so CID
            // and Quality come from that request.
            if (judgeFlag == 0)
            {
                try
                {
                    // CID作成
                    if (pieceInfo.m_VScanning_Info.Count != 0)
                    {
                        // The scan's FFID code, in upper case, is compared with this text. When
                        // they are equal, or when parsing fails, the CID is "-".
                        string idcheck = "0XFFFFFFFF";
                        string CIDFrameNo = pieceInfo.m_VScanning_Info[0].m_FFID_Code.ToUpper();
                        if (CIDFrameNo != idcheck)
                        {
                            CCommonLog.outimageCreateLog.LogToMemory(LogMsg.Level.TRACE, string.Format("CID : {0}", pieceInfo.m_VScanning_Info[0].m_FFID_Code));
                            // Splits at a lowercase 'x' and parses the rest as hex. Example:
                            // "0x0001E240" is 123456; 123456 % 1000000 / 1000 = 123 and 123456 %
                            // 1000 = 456, giving "123 - 456". A code written with an uppercase 'X'
                            // has no second part and ends in the catch with "-".
                            string[] basepCIDNo = pieceInfo.m_VScanning_Info[0].m_FFID_Code.Split('x');
                            int Cvalue = Convert.ToInt32(basepCIDNo[1], 16);
                            int lCID = Cvalue % 1000000 / 1000;

                            int lCIDFrameNo = Cvalue % 1000;
                            string FCIDFrameNo = lCID.ToString("d3") + " - " + lCIDFrameNo.ToString("d3");

                            mediaOutOrder.CID = FCIDFrameNo;
                        }
                        else
                        {
                            mediaOutOrder.CID = "-";
                        }
                    }
                    else
                    {
                        // スキャン情報がない
                        mediaOutOrder.CID = "-";
                    }
                }
                catch (Exception e)
                {
                    CCommonLog.outimagelog.LogToMemory(LogMsg.Level.ERROR, "[OD4Publisher]Exception : CID読み取り : " + e.Message + " : " + e.GetType());
                    CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
                    CCommonLog.outimagelog.FileOut();
                    mediaOutOrder.CID = "-";
                }
                // Quality is taken from the saved image even when the CID block failed.
                mediaOutOrder.Quality = (int)saveImage.m_FQuality;
            }


            for (int i = 0; i < imageNum; i++)
            {
                // j is the index of the entry about to be added, so the lines below fill that
                // entry.
                int j = mediaOutOrder.MediaOutImageInfo.Count;

                // 保存する画像が元画像か判定
                if (saveImage.m_FSaveImage_Kind == 0)
                {
                    // Kind 0 adds a new image entry on every iteration; other kinds are handled in
                    // the else branch.
                    try
                    {
                        mediaOutOrder.MediaOutImageInfo.Add(new MediaOutImage_Info());

                        if (saveImage.m_VCreated_Image[0].m_FCreated_Image_Path != null)
                        {
                            mediaOutOrder.MediaOutImageInfo[j].ImagePath = saveImage.m_VCreated_Image[0].m_FCreated_Image_Path;
                        }

                        // For film input the original is named with the frame number string plus
                        // ".RAW"; for media input the source file name is used.
                        if (FrameInf.m_FOriginal_Image_Source.m_FFile_Name != null)
                        {
                            mediaOutOrder.MediaOutImageInfo[j].OrgImageInfo.Add(new OrgImage_Info());

                            // 元画像ファイル名
                            if (pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count != 0)
                            {
                                mediaOutOrder.MediaOutImageInfo[j].OrgImageInfo[0].OrgImageFileName = FrameInf.m_VFrame_No_Str[0].Trim() + ".RAW";
                            }
                            else if (pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count == 0)
                            {
                                mediaOutOrder.MediaOutImageInfo[j].OrgImageInfo[0].OrgImageFileName = FrameInf.m_FOriginal_Image_Source.m_FFile_Name;
                            }
                        }

                        // テンプレートが設定されているかどうか
                        if (saveImage.m_VCreated_Image[0].m_VTemplete_Info.Count != 0)
                        {
                            // The thumbnail path comes from the nested created image when a
                            // template is set, otherwise from the created image itself; no entry
                            // is added when the path list is empty.
                            if (saveImage.m_VCreated_Image[0].m_VCreated_Image[0].m_VCreated_Thumbnail_Path.Count != 0)
                            {
                                mediaOutOrder.MediaOutImageInfo[j].ThmImageInfo.Add(new ThmImage_Info());
                                mediaOutOrder.MediaOutImageInfo[j].ThmImageInfo[0].ThmImagePath = saveImage.m_VCreated_Image[0].m_VCreated_Image[0].m_VCreated_Thumbnail_Path[0];
                            }
                        }
                        else
                        {
                            // テンプレート情報がない場合
                            if (saveImage.m_VCreated_Image[0].m_VCreated_Thumbnail_Path.Count != 0)
                            {
                                mediaOutOrder.MediaOutImageInfo[j].ThmImageInfo.Add(new ThmImage_Info());
                                mediaOutOrder.MediaOutImageInfo[j].ThmImageInfo[0].ThmImagePath = saveImage.m_VCreated_Image[0].m_VCreated_Thumbnail_Path[0];
                            }
                        }
                        // 作成画像の幅、高さ
                        mediaOutOrder.MediaOutImageInfo[j].ImageHeight = (int)saveImage.m_VCreated_Image[0].m_FTarget_Size_H;
                        mediaOutOrder.MediaOutImageInfo[j].ImageWidth = (int)saveImage.m_VCreated_Image[0].m_FTarget_Size_W;

                        // 入力種類
                        if (pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count != 0)
                        {
                            // Film attributes 1, 3, 5 and 6 mean negative and 2 and 4 positive;
                            // other attribute values leave Source null. Input without film
                            // attributes is media.
                            if (pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute[0] == 1 || pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute[0] == 3 ||
                              pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute[0] == 5 || pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute[0] == 6)
                            {
                                mediaOutOrder.MediaOutImageInfo[j].Source = ((int)InputKind.nega).ToString();
                            }
                            else if (pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute[0] == 2 || pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute[0] == 4)
                            {
                                mediaOutOrder.MediaOutImageInfo[j].Source = ((int)InputKind.posi).ToString();
                            }
                        }
                        else if (pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count == 0)
                        {
                            mediaOutOrder.MediaOutImageInfo[j].Source = ((int)InputKind.media).ToString();
                        }
                        else
                        {
                            mediaOutOrder.MediaOutImageInfo[j].Source = ((int)InputKind.other).ToString();
                            CCommonLog.outimagelog.LogToMemory(LogMsg.Level.WARN, "[OD4Publisher]入力種類 : その他");
                        }
                        // フィルム名称
                        try
                        {
                            // Film names come from the scanned film code through
                            // GetSourceName4Film, and media uses the configured MSourceName. An
                            // exception here is only logged, and the entry keeps its other values.
                            if (pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count != 0)
                            {
                                if (pieceInfo.m_VScanning_Info.Count != 0)
                                {
                                    mediaOutOrder.MediaOutImageInfo[j].SourceName = GetSourceName4Film((uint)CheckFilmCode.FilmCodeAnalysis(pieceInfo.m_VScanning_Info[0].m_FFilm_Code));
                                }
                            }
                            else if (pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count == 0)
                            {
                                mediaOutOrder.MediaOutImageInfo[j].SourceName = ctrlConfig.MediaOutput.MSourceName;
                            }
                            else
                            {
                                if (mediaOutOrder.MediaOutImageInfo[j].Source == ((int)InputKind.other).ToString())
                                {
                                    mediaOutOrder.MediaOutImageInfo[j].Source = "-";
                                }
                                else
                                {
                                    mediaOutOrder.MediaOutImageInfo[j].Source = "-";
                                    CCommonLog.outimagelog.LogToMemory(LogMsg.Level.ERROR, "[OD4Publisher]入力種類 : 該当なし");
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            CCommonLog.outimagelog.LogToMemory(LogMsg.Level.ERROR, "[OD4Publisher]入力種類 : 取得エラー : " + e.Message + " : " + e.GetType());
                            CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
                            CCommonLog.outimagelog.FileOut();
                        }
                        // 回転角
                        if ((FrameInf.m_VGui_Info.Count != 0) &&
                            (FrameInf.m_VGui_Info[0].m_VTopBottomInf.Count != 0))
                        {
                            // Unknown rotation or size codes leave the field null.
                            switch (FrameInf.m_VGui_Info[0].m_VTopBottomInf[0])
                            {
                                case (int)Rotation.up:     // 上
                                    mediaOutOrder.MediaOutImageInfo[j].Rotation = ((int)Rotation.up).ToString();
                                    break;
                                case (int)Rotation.right:   // 右
                                    mediaOutOrder.MediaOutImageInfo[j].Rotation = ((int)Rotation.right).ToString();
                                    break;
                                case (int)Rotation.down:  // 下
                                    mediaOutOrder.MediaOutImageInfo[j].Rotation = ((int)Rotation.down).ToString();
                                    break;
                                case (int)Rotation.left:    // 左
                                    mediaOutOrder.MediaOutImageInfo[j].Rotation = ((int)Rotation.left).ToString();
                                    break;
                                default:
                                    break;
                            }
                        }

                        // サイズ区分
                        if ((FrameInf.m_VGui_Info.Count != 0) &&
                            (FrameInf.m_VGui_Info[0].m_Vprintsize.Count != 0))
                        {
                            switch (FrameInf.m_VGui_Info[0].m_Vprintsize[0])
                            {
                                case (int)CPH.C:      // 大
                                    mediaOutOrder.MediaOutImageInfo[j].SizeType = CPH.C.ToString();
                                    break;
                                case (int)CPH.P:   // パノラマ
                                    mediaOutOrder.MediaOutImageInfo[j].SizeType = CPH.P.ToString();
                                    break;
                                case (int)CPH.H:   // ハイビジョン
                                    mediaOutOrder.MediaOutImageInfo[j].SizeType = CPH.H.ToString();
                                    break;
                                default:
                                    break;
                            }
                        }

                        // 撮影日
                        if (pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count == 0)
                        {
                            // Media dates come from the frame date fields; film dates exist only
                            // for APS film. A null result is stored as "-".
                            mediaOutOrder.MediaOutImageInfo[j].Date = GetShootingData4Media(FrameInf);

                        }
                        else
                        {
                            mediaOutOrder.MediaOutImageInfo[j].Date = GetShootingData4Film(FrameInf, pieceInfo, configXml);
                        }
                        if (mediaOutOrder.MediaOutImageInfo[j].Date == null) { mediaOutOrder.MediaOutImageInfo[j].Date = "-"; }

                        // フレーム番号
                        if (pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count != 0)
                        {
                            // For film, the frame code is rewritten as decimal integer text.
                            if (FrameInf.m_FOriginal_Image_Source.m_VFrame_Code.Count != 0)
                            {
                                int num = Convert.ToInt32(FrameInf.m_FOriginal_Image_Source.m_VFrame_Code[0].ToString(), 10);
                                mediaOutOrder.MediaOutImageInfo[j].FrameNo = num.ToString();
                            }
                            else
                            {
                                CCommonLog.outimagelog.LogToMemory(LogMsg.Level.TRACE, "[OD4Publisher]FrameInf.m_FOriginal_Image_Source.m_VFrame_Code.Count = 0");
                            }
                        }
                        //フィルムNo
                        mediaOutOrder.MediaOutImageInfo[j].FilmNoInfo.Add(new FilmNoInfo());
                        // FilmNo is set to the input piece id for every entry.
                        mediaOutOrder.MediaOutImageInfo[j].FilmNoInfo[0].FilmNo = pieceInfo.m_FPiece_ID;

                        // フレームNo
                        if (pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count == 0)
                        {
                            // For media, the original file name becomes FrameNo; the film branch
                            // above does not run for media, so nothing set earlier is replaced.
                            if (FrameInf != null)
                            {
                                mediaOutOrder.MediaOutImageInfo[j].FrameNo = FrameInf.m_FOriginal_Image_Source.m_FFile_Name;
                            }
                            else
                            {
                                CCommonLog.outimagelog.LogToMemory(LogMsg.Level.WARN, "[OD4Publisher]元画像ファイル名取得エラー");
                            }
                        }
                        // 空白背景処理の必要性情報出力
                        if (FrameInf.m_VWG_None_Image_Info.Count > 0)
                        {
                            // Blank-background info on the frame sets the single NoneImage value
                            // to 1.
                            if (mediaOutOrder.MediaOutImageInfo[j].NoneImage.Count > 0)
                            {
                                mediaOutOrder.MediaOutImageInfo[j].NoneImage[0] = 1;
                            }
                            else
                            {
                                mediaOutOrder.MediaOutImageInfo[j].NoneImage.Add(1);
                            }
                        }
                        // オプション情報
                        if (out_Image.stOption != null)
                        {
                            // Options are read with the loop index i.
                            AddOpInfoData((T_OPTION)out_Image.stOption[i], mediaOutOrder.MediaOutImageInfo[j]);
                        }
                        // DPOF情報
                        SetDPOFInfo(ref mediaOutOrder, pieceInfo, configXml, FrameInf, j);
                    }
                    catch (Exception e)
                    {
                        // An exception leaves the partly filled entry in the list, and the loop
                        // moves on to the next iteration.
                        CCommonLog.outimagelog.LogToMemory(LogMsg.Level.ERROR, "[OD4Publisher]Exception : OutImageFunc()  SaveImage_Kind = 0 : " + e.Message + " : " + e.GetType());
                        CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
                    }


                }
                // 作成画像の場合
                else
                {
                    try
                    {
                        // Created images with division count 2 or 3 become entries of their own,
                        // filled the same way as kind 0.
                        if (out_Image.OutImageForm == 2 || out_Image.OutImageForm == 3)
                        {
                            j = mediaOutOrder.MediaOutImageInfo.Count;
                            mediaOutOrder.MediaOutImageInfo.Add(new MediaOutImage_Info());

                            if (saveImage.m_VCreated_Image[0].m_FCreated_Image_Path != null)
                            {
                                mediaOutOrder.MediaOutImageInfo[j].ImagePath = saveImage.m_VCreated_Image[0].m_FCreated_Image_Path;
                            }

                            if (FrameInf.m_FOriginal_Image_Source.m_FFile_Name != null)
                            {
                                mediaOutOrder.MediaOutImageInfo[j].OrgImageInfo.Add(new OrgImage_Info());
                                // 元画像ファイル名
                                if (pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count != 0)
                                {
                                    mediaOutOrder.MediaOutImageInfo[j].OrgImageInfo[0].OrgImageFileName = FrameInf.m_VFrame_No_Str[0].Trim() + ".RAW";
                                }
                                else if (pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count == 0)
                                {
                                    mediaOutOrder.MediaOutImageInfo[j].OrgImageInfo[0].OrgImageFileName = FrameInf.m_FOriginal_Image_Source.m_FFile_Name;
                                }
                            }
                            // 作成画像の幅、高さ
                            mediaOutOrder.MediaOutImageInfo[j].ImageHeight = (int)saveImage.m_VCreated_Image[0].m_FTarget_Size_H;
                            mediaOutOrder.MediaOutImageInfo[j].ImageWidth = (int)saveImage.m_VCreated_Image[0].m_FTarget_Size_W;
                            // 入力種類
                            if (pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count != 0)
                            {
                                if (pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute[0] == 1 || pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute[0] == 3 ||
                                    pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute[0] == 5 || pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute[0] == 6)
                                {
                                    mediaOutOrder.MediaOutImageInfo[j].Source = ((int)InputKind.nega).ToString();
                                }
                                else if (pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute[0] == 2 || pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute[0] == 4)
                                {
                                    mediaOutOrder.MediaOutImageInfo[j].Source = ((int)InputKind.posi).ToString();
                                }
                            }
                            else if (pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count == 0)
                            {
                                mediaOutOrder.MediaOutImageInfo[j].Source = ((int)InputKind.media).ToString();
                            }
                            else
                            {
                                mediaOutOrder.MediaOutImageInfo[j].Source = ((int)InputKind.other).ToString();
                                CCommonLog.outimagelog.LogToMemory(LogMsg.Level.WARN, "[OD4Publisher]入力種類 : その他");
                            }
                            // フィルム名称
                            try
                            {
                                if (pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count != 0)
                                {
                                    if (pieceInfo.m_VScanning_Info.Count != 0)
                                    {
                                        mediaOutOrder.MediaOutImageInfo[j].SourceName = GetSourceName4Film((uint)CheckFilmCode.FilmCodeAnalysis(pieceInfo.m_VScanning_Info[0].m_FFilm_Code));
                                    }
                                }
                                else if (pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count == 0)
                                {
                                    mediaOutOrder.MediaOutImageInfo[j].SourceName = ctrlConfig.MediaOutput.MSourceName;
                                }
                                else
                                {
                                    if (mediaOutOrder.MediaOutImageInfo[j].Source == ((int)InputKind.other).ToString())
                                    {
                                        mediaOutOrder.MediaOutImageInfo[j].Source = "-";
                                    }
                                    else
                                    {
                                        mediaOutOrder.MediaOutImageInfo[j].Source = "-";
                                        CCommonLog.outimagelog.LogToMemory(LogMsg.Level.ERROR, "[OD4Publisher]入力種類 : 該当なし");
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                CCommonLog.outimagelog.LogToMemory(LogMsg.Level.ERROR, "[OD4Publisher]入力種類 : 取得エラー : " + e.Message + " : " + e.GetType());
                                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
                                CCommonLog.outimagelog.FileOut();
                            }
                            // 回転角
                            if ((FrameInf.m_VGui_Info.Count != 0) && (FrameInf.m_VGui_Info[0].m_VTopBottomInf.Count != 0))
                            {
                                switch (FrameInf.m_VGui_Info[0].m_VTopBottomInf[0])
                                {
                                    case (int)Rotation.up:     //上
                                        mediaOutOrder.MediaOutImageInfo[j].Rotation = ((int)Rotation.up).ToString();
                                        break;
                                    case (int)Rotation.right:   // 右
                                        mediaOutOrder.MediaOutImageInfo[j].Rotation = ((int)Rotation.right).ToString();
                                        break;
                                    case (int)Rotation.down:  // 下
                                        mediaOutOrder.MediaOutImageInfo[j].Rotation = ((int)Rotation.down).ToString();
                                        break;
                                    case (int)Rotation.left:    // 左
                                        mediaOutOrder.MediaOutImageInfo[j].Rotation = ((int)Rotation.left).ToString();
                                        break;
                                    default:
                                        break;
                                }
                            }
                            // サイズ区分
                            if ((FrameInf.m_VGui_Info.Count != 0) && (FrameInf.m_VGui_Info[0].m_Vprintsize.Count != 0))
                            {
                                switch (FrameInf.m_VGui_Info[0].m_Vprintsize[0])
                                {
                                    case (int)CPH.C:      // 大
                                        mediaOutOrder.MediaOutImageInfo[j].SizeType = CPH.C.ToString();
                                        break;
                                    case (int)CPH.P:   // パノラマ
                                        mediaOutOrder.MediaOutImageInfo[j].SizeType = CPH.P.ToString();
                                        break;
                                    case (int)CPH.H:   // ハイビジョン
                                        mediaOutOrder.MediaOutImageInfo[j].SizeType = CPH.H.ToString();
                                        break;
                                    default:
                                        break;
                                }
                            }

                            // 撮影日
                            if (pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count == 0)
                            {
                                mediaOutOrder.MediaOutImageInfo[j].Date = GetShootingData4Media(FrameInf);
                            }
                            else
                            {
                                mediaOutOrder.MediaOutImageInfo[j].Date = GetShootingData4Film(FrameInf, pieceInfo, configXml);
                            }
                            if (mediaOutOrder.MediaOutImageInfo[j].Date == null) { mediaOutOrder.MediaOutImageInfo[j].Date = "-"; }

                            // フレーム番号
                            if (pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count != 0)
                            {
                                if (FrameInf.m_FOriginal_Image_Source.m_VFrame_Code.Count != 0)
                                {
                                    int num = Convert.ToInt32(FrameInf.m_FOriginal_Image_Source.m_VFrame_Code[0].ToString(), 10);
                                    mediaOutOrder.MediaOutImageInfo[j].FrameNo = num.ToString();
                                }
                                else
                                {
                                    CCommonLog.outimagelog.LogToMemory(LogMsg.Level.TRACE, "[OD4Publisher]FrameInf.m_FOriginal_Image_Source.m_VFrame_Code.Count = 0");
                                }
                            }
                            //フィルムNo
                            mediaOutOrder.MediaOutImageInfo[j].FilmNoInfo.Add(new FilmNoInfo());
                            mediaOutOrder.MediaOutImageInfo[j].FilmNoInfo[0].FilmNo = pieceInfo.m_FPiece_ID;

                            // フレームNo
                            if (pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count == 0)
                            {
                                if (FrameInf != null)
                                {
                                    mediaOutOrder.MediaOutImageInfo[j].FrameNo = FrameInf.m_FOriginal_Image_Source.m_FFile_Name;
                                }
                                else
                                {
                                    CCommonLog.outimagelog.LogToMemory(LogMsg.Level.WARN, "[OD4Publisher]元画像ファイル名取得エラー");
                                }
                            }
                            // 空白背景処理の必要性情報出力
                            if (FrameInf.m_VWG_None_Image_Info.Count > 0)
                            {
                                if (mediaOutOrder.MediaOutImageInfo[j].NoneImage.Count > 0)
                                {
                                    mediaOutOrder.MediaOutImageInfo[j].NoneImage[0] = 1;
                                }
                                else
                                {
                                    mediaOutOrder.MediaOutImageInfo[j].NoneImage.Add(1);
                                }
                            }
                            // オプション情報
                            if (out_Image.stOption != null)
                            {
                                AddOpInfoData((T_OPTION)out_Image.stOption[i], mediaOutOrder.MediaOutImageInfo[j]);
                            }
                            // DPOF情報
                            SetDPOFInfo(ref mediaOutOrder, pieceInfo, configXml, FrameInf, j);

                        }
                        else
                        {
                            // 直前の画像情報にプリント画像情報を格納する
                            j = mediaOutOrder.MediaOutImageInfo.Count;

                            // Otherwise the created image is attached as the print image of the
                            // most recently added entry (j - 1). With no entries yet, index -1
                            // throws, and the catch continues with the next iteration.
                            mediaOutOrder.MediaOutImageInfo[j - 1].PrnImageInfo.Add(new PrnImage_Info());
                            mediaOutOrder.MediaOutImageInfo[j - 1].PrnImageInfo[0].PrnImagePath = saveImage.m_VCreated_Image[0].m_FCreated_Image_Path;
                            mediaOutOrder.MediaOutImageInfo[j - 1].PrnImageInfo[0].PrnImageHeight = (int)saveImage.m_VCreated_Image[0].m_FTarget_Size_H;
                            mediaOutOrder.MediaOutImageInfo[j - 1].PrnImageInfo[0].PrnImageWidth = (int)saveImage.m_VCreated_Image[0].m_FTarget_Size_W;
                            if (saveImage.m_VCreated_Image[0].m_VCreated_Thumbnail_Path.Count > 1)
                            {
                                // The print thumbnail is the second thumbnail path, used only when
                                // there are at least two.
                                mediaOutOrder.MediaOutImageInfo[j - 1].PrnImageInfo[0].PrnThmImagePath.Add(saveImage.m_VCreated_Image[0].m_VCreated_Thumbnail_Path[1]);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        CCommonLog.outimagelog.LogToMemory(LogMsg.Level.ERROR, "[OD4Publisher]Exception : OutImageFunc()  Set PrintImage Info : " + e.Message + " : " + e.GetType());
                        CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
                        // continue skips the break below, so the loop goes on only after a
                        // failure.
                        continue;
                    }
                    // After one successful pass through this branch the loop ends, whatever
                    // imageNum is.
                    break;
                }
            }
        }
        #endregion 


        #region 補完関数
        // オーダー削除
        private bool DeleteJobFunc(T_DELETE_JOB delete_Job)
        {
            bool result;
            eNKPBErrorInfo errorCode;
            // Uses the order id, or the job id as text when the id is null, as the order number
            // for renveRex_Abort. On failure the DLL's last error is logged.
            string orderNo = delete_Job.Order_ID;
            CCommonLog.outimagelog.LogToMemory(LogMsg.Level.TRACE, String.Format("[OD4Publisher]delete_Jobをデキュー  OrderNo:{0}", orderNo));
            if (orderNo == null)
            {
                orderNo = delete_Job.Job_ID.ToString();
            }
            result = renveRex_Abort(orderNo);
            if (result)
            {
                errorCode = eNKPBErrorInfo.NKPB_EErrorInfo_ErrorNone;
                CCommonLog.outimagelog.LogToMemory(LogMsg.Level.INFO, String.Format("[OD4Publisher][{0}]オーダー削除成功 : ErrorCode={1}", orderNo, errorCode));
            }
            else
            {
                errorCode = (eNKPBErrorInfo)renveRex_GetLastError();
                CCommonLog.outimagelog.LogToMemory(LogMsg.Level.ERROR, String.Format("[OD4Publisher]オーダー削除エラー : Error={0}", errorCode));
            }
            return result;
        }

        // オーダーリスト取得
        private bool OrderListJob(T_ORDERLIST_JOB orderInfo, ref T_NKPB_ORDERLIST[] stOrderList, out uint ErrorCode)
        {
            // Uses two calls. The first passes capacity 0; on a false return, orderNum holds the
            // count the DLL needs, and a new array of that size is filled by the second call. The
            // result flag and the error number go back to ProcessStart.
            CCommonLog.outimagelog.LogToMemory(LogMsg.Level.INFO, "[OD4Publisher]書き込み中オーダー情報取得-開始");

            // 処理の終了状態
            bool result;
            // エラーコード
            eNKPBErrorInfo errorCode = eNKPBErrorInfo.NKPB_EErrorInfo_ErrorNone;
            // 配列要素数初期化
            uint orderNum = orderInfo.needNum;
            // 出力装置からのオーダー情報の取得
            if (renveRex_GetOrderList(0, ref stOrderList, ref orderNum) == false)
            {
                // 配列要素数を再度取得
                uint nowOrderNum = orderNum;
                // オーダー情報変数領域確保
                stOrderList = new T_NKPB_ORDERLIST[nowOrderNum];
                // 再度オーダー情報取得
                if (renveRex_GetOrderList(nowOrderNum, ref stOrderList, ref orderNum))
                {
                    result = true;
                    CCommonLog.outimagelog.LogToMemory(LogMsg.Level.TRACE, "[OD4Publisher]書き込み処理中のオーダー情報取得成功");
                }
                else
                {
                    result = false;
                    errorCode = (eNKPBErrorInfo)renveRex_GetLastError();
                    CCommonLog.outimagelog.LogToMemory(LogMsg.Level.ERROR, String.Format("[OD4Publisher]書き込み中オーダー情報取得エラー Error:{0}", errorCode));
                }
            }
            else
            {
                result = false;
                errorCode = (eNKPBErrorInfo)renveRex_GetLastError();
            }

            ErrorCode = (uint)errorCode;
            return result;
        }

        // メディア書き込み履歴情報の取得要求
        private bool LogListJob(T_LOGLIST_JOB logInfo, ref T_NKPB_ORDERLIST[] stOrderList, out uint ErrorCode)
        {
            // Uses the same two-call pattern as OrderListJob, applied to the write history.
            CCommonLog.outimagelog.LogToMemory(LogMsg.Level.INFO, "[OD4Publisher]メディア書き込み履歴情報取得-開始");

            bool result = true;
            eNKPBErrorInfo errorCode = eNKPBErrorInfo.NKPB_EErrorInfo_ErrorNone;
            // 配列要素数初期化
            uint orderNum = logInfo.needNum;
            // 出力装置からの履歴情報の取得
            if (renveRex_GetOrderLogList(0, ref stOrderList, ref orderNum) == false)
            {
                // 配列要素を再度取得
                uint nowOrderNum = orderNum;
                // オーダー情報変数領域確保
                stOrderList = new T_NKPB_ORDERLIST[nowOrderNum];
                // 再度オーダー情報取得
                if (renveRex_GetOrderLogList(nowOrderNum, ref stOrderList, ref orderNum))
                {
                    result = true;
                    CCommonLog.outimagelog.LogToMemory(LogMsg.Level.TRACE, "[OD4Publisher]メディア書き込み履歴情報取得成功");
                }
                else
                {
                    result = false;
                    errorCode = (eNKPBErrorInfo)renveRex_GetLastError();
                    CCommonLog.outimagelog.LogToMemory(LogMsg.Level.ERROR, String.Format("[OD4Publisher]メディア書き込み履歴情報取得エラー Error:{0}", errorCode));

                }
            }
            else
            {
                result = false;
                errorCode = (eNKPBErrorInfo)renveRex_GetLastError();
            }
            ErrorCode = (uint)errorCode;
            return result;
        }
        #endregion

        #region 書き込み要求

        /// <summary>
        /// Writes the order to &lt;temp&gt;\&lt;folderGuid&gt;\&lt;strOrderNo&gt;MediaOutOrder.xml
        /// and asks the DLL to write media from it. Returns true when the DLL accepts the request
        /// or reports no error; otherwise returns false with the error number in ErrCode.
        /// </summary>
        private bool CopyReq2Pub(string ServiceName, MediaOutOrder mediaOutOrder, out uint ErrCode, string folderGuid, string Order_No_Disp, string SaveCompositeImage)
        {
            // 戻り値
            bool result;
            // 要求メディア情報
            T_NKPB_COPYINFO copyReq = new T_NKPB_COPYINFO();

            // GUID名のフォルダにメディア出力情報ファイルを作成する
            String giudDir = CreateFolder(folderGuid, Order_No_Disp);
            // Example: strOrderNo "A1" gives "<guid folder>\A1MediaOutOrder.xml".
            String strFileName = giudDir + Path.DirectorySeparatorChar + mediaOutOrder.strOrderNo + "MediaOutOrder.xml";

            copyReq.szServiceName = ServiceName;

            try
            {
                // 合成画像保存の場合、既存の合成画像情報を上書きしない
                if (SaveCompositeImage == "true")
                {
                    // With composite saving, an existing file is kept. If it was written for an
                    // "INFO" request, its action becomes "ONCE" and the saved order replaces the
                    // in-memory one; otherwise the existing file is left as it is, and that file
                    // is what the DLL reads.
                    if (!File.Exists(strFileName))
                    {
                        if (XmlAccess.XMLStruct2File<MediaOutOrder>(mediaOutOrder, strFileName) == false)
                        {
                            CCommonLog.outimagelog.LogToMemory(LogMsg.Level.ERROR, String.Format("[OD4Publisher]MediaOutOrderXMLファイル作成エラー : {0}", strFileName));
                        }
                    }
                    else
                    {
                        MediaOutOrder moo;
                        XmlAccess.XMLFile2Struct<MediaOutOrder>(strFileName, out moo);

                        // 既存ファイルがINFO要求で作成されたものだった場合
                        if (moo.Action == "INFO")
                        {
                            moo.Action = "ONCE";
                            if (XmlAccess.XMLStruct2File<MediaOutOrder>(moo, strFileName) == false)
                            {
                                CCommonLog.outimagelog.LogToMemory(LogMsg.Level.ERROR, String.Format("[OD4Publisher]MediaOutOrderXMLファイル作成エラー : {0}", strFileName));
                            }
                            // Reloading makes the request use exactly what was written, including
                            // composite data saved earlier.
                            XmlAccess.XMLFile2Struct<MediaOutOrder>(strFileName, out mediaOutOrder);
                        }
                    }

                }
                else
                {
                    if (XmlAccess.XMLStruct2File<MediaOutOrder>(mediaOutOrder, strFileName) == false)
                    {
                        CCommonLog.outimagelog.LogToMemory(LogMsg.Level.ERROR, String.Format("[OD4Publisher]MediaOutOrderXMLファイル作成エラー : {0}", strFileName));
                    }
                }


            }
            catch (Exception e)
            {
                // An XML failure is only logged; the DLL is still asked to copy from the path.
                CCommonLog.outimagelog.LogToMemory(LogMsg.Level.ERROR, "[OD4Publisher]CopyReq2Pub() : " + e.Message + " : " + e.GetType());
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
            }

            copyReq.szCommandFilePath = strFileName;

            // 書き込み要求
            result = renveRex_Copy(ref copyReq);
            // 取得したエラー値の格納
            eNKPBErrorInfo errorCode = (eNKPBErrorInfo)renveRex_GetLastError();

            // Cleared on every call so Queuing_3B31 does not reuse an id from an earlier failure.
            ErrorOrderID = string.Empty;
            // A true return, or an ErrorNone last error after a false return, both count as
            // success.
            if ((result == true) || ((int)errorCode == (int)eNKPBErrorInfo.NKPB_EErrorInfo_ErrorNone))
            {
                result = true;
            }
            else
            {
                // エラー値が出てたら
                result = false;
                errorCode = (eNKPBErrorInfo)renveRex_GetLastError();
                CCommonLog.outimagelog.LogToMemory(LogMsg.Level.ERROR, "[OD4Publisher]メディア書き込み開始エラー");
                CCommonLog.outimagelog.LogToMemory(LogMsg.Level.TRACE, String.Format("[OD4Publisher]メディア書き込み指示結果{0}", result));
                CCommonLog.outimagelog.LogToMemory(LogMsg.Level.TRACE, String.Format("[OD4Publisher]メディア書き込みエラー結果{0}", (int)errorCode));
                // Saved so that an error callback without an order id can still be attributed to
                // this order.
                ErrorOrderID = mediaOutOrder.strOrderNo;

                // メディア出力用情報ファイルを一時ファイルに保存
                string filePath;
                // GetTempFileName creates an empty file in the user's temp folder. The command
                // file is copied over it, and its location is logged with the order number.
                filePath = System.IO.Path.GetTempFileName();
                System.IO.File.Copy(copyReq.szCommandFilePath, filePath, true);
                CCommonLog.outimagelog.LogToMemory(LogMsg.Level.TRACE, String.Format("[OD4Publisher]  オーダーID : {0}, MediaOutOrder.xml 保存先 : {1}",
                                                                                                     mediaOutOrder.OrderNo, filePath));
            }

            ErrCode = (uint)errorCode;
            return result;
        }

        #endregion

        #region フィルム名称・DPOF
        /*
         * フィルムコードからフィルム名を取得する
         */
        private string GetSourceName4Film(uint FilmCode)
        {
            // Maps analysed film codes to names. 0, 100 and 200 give "NONE", 8, 16 and 17 all give
            // "6x6", and 5 gives "240". Any other code logs a warning and returns null, which
            // leaves SourceName null.
            string retstr;
            retstr = string.Empty;
            if (FilmCode == 0) { retstr = "NONE"; }

            else if (FilmCode == 100) { retstr = "NONE"; }
            else if (FilmCode == 200) { retstr = "NONE"; }

            else if (FilmCode == 1) { retstr = "135F"; }
            else if (FilmCode == 2) { retstr = "135H"; }
            else if (FilmCode == 3) { retstr = "135P"; }
            else if (FilmCode == 4) { retstr = "135HD"; }
            else if (FilmCode == 5) { retstr = "240"; }
            else if (FilmCode == 6) { retstr = "110"; }

            else if (FilmCode == 7) { retstr = "6x4.5"; }
            else if ((FilmCode == 8) || (FilmCode == 16) || (FilmCode == 17)) { retstr = "6x6"; }
            else if (FilmCode == 9) { retstr = "6x7"; }
            else if (FilmCode == 10) { retstr = "6x8"; }
            else if (FilmCode == 11) { retstr = "6x9"; }
            else if (FilmCode == 13) { retstr = "CROP"; }
            else if (FilmCode == 14) { retstr = "135FP"; }
            else if (FilmCode == 15) { retstr = "135FPS"; }
            else if (FilmCode == 12) { retstr = "6x12"; }
            else
            {
                retstr = null;
                CCommonLog.outimagelog.LogToMemory(LogMsg.Level.WARN, "[OD4Publisher]入力メディア名称アンマッチ");
            }
            return retstr;
        }

        // DPOF情報をセットする
        public bool SetDPOFInfo(ref MediaOutOrder mediaOutOrder, Piece_Info pieceInfo, CONFIGXML configXml, Frame_Info FrameInf, int count)
        {
            try
            {
                // Media input uses DPOF and EXIF data, while film input uses only APS dates. A
                // piece without input media type adds nothing.
                bool r = false;
                MediaDPOFStruct stDPOF = new MediaDPOFStruct();
                if (pieceInfo.m_VInput_Media_Type.Count > 0)
                {
                    if (pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count == 0)
                    {   // 媒体画像入力
                        r = MakeDPOFDateInfo4Media(FrameInf, configXml, ref stDPOF);
                    }
                    else
                    {
                        r = MakeDPOFDateInfo4Film(FrameInf, pieceInfo, ref stDPOF, configXml);
                    }
                }


                if (r == true)
                {
                    // One DPOFInfo entry is created only when at least one item exists: a
                    // non-empty date, a non-null FID or a non-null comment. The items are then
                    // added to entry 0.
                    if (((stDPOF.stDate != null) && (stDPOF.stDate != string.Empty)) ||
                        (stDPOF.stFID != null) ||
                        (stDPOF.stComment != null))
                    {
                        mediaOutOrder.MediaOutImageInfo[count].DPOFInfo.Add(new Media_DPOF_Info());
                    }

                    if ((stDPOF.stDate != null) && (stDPOF.stDate != string.Empty))
                    {
                        mediaOutOrder.MediaOutImageInfo[count].DPOFInfo[0].DPOFInfo_DTM.Add(stDPOF.stDate);
                    }
                    if (stDPOF.stFID != null)
                    {
                        mediaOutOrder.MediaOutImageInfo[count].DPOFInfo[0].DPOFInfo_FID.Add(stDPOF.stFID);
                    }
                    if (stDPOF.stComment != null)
                    {
                        mediaOutOrder.MediaOutImageInfo[count].DPOFInfo[0].DPOFInfo_CMT.Add(stDPOF.stComment);
                    }
                }

                // Returns true even when no DPOF data was added; false is returned only on an
                // exception.
                return true;
            }
            catch (Exception e)
            {
                CCommonLog.outimagelog.LogToMemory(LogMsg.Level.ERROR, "[OD4Publisher]Exception : SetDPOFInfo() : " + e.Message + " : " + e.GetType());
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
                return false;
            }

        }

        public bool MakeDPOFDateInfo4Film(Frame_Info FrameInf, Piece_Info pieceInfo, ref MediaDPOFStruct mediaDPOFStruct, CONFIGXML coufigXml)
        {

            try
            {
                // Film input provides only a date; FID and comment are always null.
                mediaDPOFStruct.stDate = GetDPOFData4Film(FrameInf, pieceInfo, coufigXml);

                mediaDPOFStruct.stFID = null;

                mediaDPOFStruct.stComment = null;

                return true;
            }
            catch (Exception e)
            {
                CCommonLog.outimagelog.LogToMemory(LogMsg.Level.ERROR, "[OD4Publisher]Exception : MakeDPOFDateInfo4Film() : " + e.Message + " : " + e.GetType());
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
                return false;
            }

        }

        public bool MakeDPOFDateInfo4Media(Frame_Info FrameInf, CONFIGXML configData, ref MediaDPOFStruct mediaDPOFStruct)
        {
            Operator_Selections Selections = configData.m_FSystem_Data_Setting.m_FOperator_Selections;
            try
            {
                string retstr = null;
                // When IsPrintOutDate4Media decides no date is wanted, false is returned and
                // SetDPOFInfo adds nothing.
                if (IsPrintOutDate4Media(FrameInf, Selections) == false) { return false; }

                // 入力メディア判定
                if ((Selections.m_FInput_Operation.m_FInput_Media_Judge == 0) ||
                    (Selections.m_FInput_Operation.m_FInput_Media_Judge == 2))
                {
                    // Judge values 0 and 2 prefer the DPOF date of the original image, provided
                    // the frame has date info; FID and comment also come from the DPOF data.
                    if ((FrameInf.m_VFrame_Date_Info.Count != 0) &&
                        (FrameInf.m_FOriginal_Image_Source.m_VFrame_DPOF_Info.Count != 0) &&
                        (FrameInf.m_FOriginal_Image_Source.m_VFrame_DPOF_Info[0].m_VDscDate.Count != 0))
                    {
                        retstr = FrameInf.m_FOriginal_Image_Source.m_VFrame_DPOF_Info[0].m_VDscDate[0];
                    }
                    // DPOFの日付が無い場合はEXIFから取得する
                    if (retstr == null)
                    {

                        // With a date item selected, the EXIF date is formatted by the configured
                        // EXIF mode. Otherwise the mode is set to DATE first, so only the date
                        // part is kept.
                        if ((Selections.m_FFront_Print.m_FFrontPrint_DPOF_Item_Media == (uint)DPOF_SW.DTM) ||
                            (Selections.m_FFront_Print.m_FFrontPrint_DPOF_Item_Media == (uint)DPOF_SW.DTM_FID) ||
                            (Selections.m_FFront_Print.m_FFrontPrint_DPOF_Item_Media == (uint)DPOF_SW.DTM_CMT) ||
                            (Selections.m_FFront_Print.m_FFrontPrint_DPOF_Item_Media == (uint)DPOF_SW.DTM_FID_CMT))
                        {
                            GetEXIFDate(FrameInf, configData, ref retstr);
                        }
                        else
                        {
                            Selections.m_FFront_Print.m_FFrontPrint_Exif_Item_Media = (uint)EXIF_SW.DATE;
                            GetEXIFDate(FrameInf, configData, ref retstr);
                        }
                    }

                    if (FrameInf.m_FOriginal_Image_Source.m_VFrame_DPOF_Info.Count > 0)
                    {
                        // FIDをセット
                        if (FrameInf.m_FOriginal_Image_Source.m_VFrame_DPOF_Info[0].m_VDscFID.Count > 0)
                        {
                            mediaDPOFStruct.stFID = FrameInf.m_FOriginal_Image_Source.m_VFrame_DPOF_Info[0].m_VDscFID[0];
                        }

                        // Commentをセット
                        if (FrameInf.m_FOriginal_Image_Source.m_VFrame_DPOF_Info[0].m_VDscComment.Count > 0)
                        {
                            mediaDPOFStruct.stComment = FrameInf.m_FOriginal_Image_Source.m_VFrame_DPOF_Info[0].m_VDscComment[0];
                        }

                    }
                }
                else
                {
                    // Other judge values use EXIF only. When the configured mode is not DATE_TIME,
                    // DATE or TIME, it is switched to DATE for the call and restored afterwards.
                    if ((Selections.m_FFront_Print.m_FFrontPrint_DPOF_Item_Media == (uint)DPOF_SW.DTM) ||
                        (Selections.m_FFront_Print.m_FFrontPrint_DPOF_Item_Media == (uint)DPOF_SW.DTM_FID) ||
                        (Selections.m_FFront_Print.m_FFrontPrint_DPOF_Item_Media == (uint)DPOF_SW.DTM_CMT) ||
                        (Selections.m_FFront_Print.m_FFrontPrint_DPOF_Item_Media == (uint)DPOF_SW.DTM_FID_CMT))
                    {
                        if ((Selections.m_FFront_Print.m_FFrontPrint_Exif_Item_Media == (uint)EXIF_SW.DATE_TIME) ||
                           (Selections.m_FFront_Print.m_FFrontPrint_Exif_Item_Media == (uint)EXIF_SW.DATE) ||
                           (Selections.m_FFront_Print.m_FFrontPrint_Exif_Item_Media == (uint)EXIF_SW.TIME))
                        {
                            GetEXIFDate(FrameInf, configData, ref retstr);
                        }
                        else
                        {
                            uint tempDtmSet = Selections.m_FFront_Print.m_FFrontPrint_Exif_Item_Media;
                            Selections.m_FFront_Print.m_FFrontPrint_Exif_Item_Media = (uint)EXIF_SW.DATE;
                            GetEXIFDate(FrameInf, configData, ref retstr);
                            Selections.m_FFront_Print.m_FFrontPrint_Exif_Item_Media = tempDtmSet;
                        }
                    }
                    else
                    {
                        uint tempDtmSet = Selections.m_FFront_Print.m_FFrontPrint_Exif_Item_Media;
                        Selections.m_FFront_Print.m_FFrontPrint_Exif_Item_Media = (uint)EXIF_SW.DATE;
                        GetEXIFDate(FrameInf, configData, ref retstr);
                        Selections.m_FFront_Print.m_FFrontPrint_Exif_Item_Media = tempDtmSet;
                    }

                }

                // retstr stays null when neither DPOF nor EXIF supplied a date.
                mediaDPOFStruct.stDate = retstr;


                return true;
            }
            catch (Exception e)
            {
                CCommonLog.outimagelog.LogToMemory(LogMsg.Level.ERROR, "[OD4Publisher]Exception : GetShootingData4Media() : " + e.Message + " : " + e.GetType());
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
                return false;
            }
        }
        #endregion

        /*
         * EXIFの撮影日時を取得する
         */
        private void GetEXIFDate(Frame_Info FrameInf, CONFIGXML configXML, ref string retstr)
        {
            try
            {
                // DateTimeOriginal is preferred and DateTimeDigitized is the fallback; with
                // neither, retstr keeps its value.
                if (FrameInf.m_FOriginal_Image_Source.m_VEXIF_Info.Count != 0)
                {
                    if (FrameInf.m_FOriginal_Image_Source.m_VEXIF_Info[0].m_VDateTimeOriginal.Count != 0)
                    {
                        string strDate = FrameInf.m_FOriginal_Image_Source.m_VEXIF_Info[0].m_VDateTimeOriginal[0];
                        MakeEXIFDate(ref retstr, strDate, configXML);
                    }
                    else if (FrameInf.m_FOriginal_Image_Source.m_VEXIF_Info[0].m_VDateTimeDigitized.Count != 0)
                    {
                        string strDate = FrameInf.m_FOriginal_Image_Source.m_VEXIF_Info[0].m_VDateTimeDigitized[0];
                        MakeEXIFDate(ref retstr, strDate, configXML);
                    }
                }
            }
            catch (Exception e)
            {
                CCommonLog.outimagelog.LogToMemory(LogMsg.Level.ERROR, "[OD4Publisher]Exception : GetEXIFDate() : " + e.Message + " : " + e.GetType());
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);

            }


        }

        /*
         * EXIF出力項目の設定に従って撮影日時文字列を作成する
         */
        private void MakeEXIFDate(ref string retstr, string dateTime, CONFIGXML configData)
        {
            try
            {
                // DATE_TIME keeps both date and time through MakeShootingDate, turning "YYYY:MM:DD
                // hh:mm:ss" into "YYYY.MM.DD hh:mm:ss". A blank value leaves retstr unchanged.
                if (configData.m_FSystem_Data_Setting.m_FOperator_Selections.m_FFront_Print.m_FFrontPrint_Exif_Item_Media == (uint)EXIF_SW.DATE_TIME)
                {

                    string work = dateTime.Trim();
                    if (work != string.Empty)
                    {
                        retstr = MakeShootingDate(work);
                    }
                }
                else
                {
                    string str = dateTime;
                    // The value is split at spaces. TIME keeps the second part, "hh:mm:ss"; any
                    // other mode keeps the first part with colons turned into dots, "YYYY.MM.DD".
                    string[] stArray = str.Split(' ');
                    if (stArray.Length == 0)
                    {
                        CCommonLog.outimagelog.LogToMemory(LogMsg.Level.WARN, String.Format("[OD4Publisher]MakeEXIFDate()  stArray.Length = {0}", stArray.Length));
                    }

                    if (configData.m_FSystem_Data_Setting.m_FOperator_Selections.m_FFront_Print.m_FFrontPrint_Exif_Item_Media == (uint)EXIF_SW.TIME)
                    {
                        if (stArray.Length > 1)
                        {
                            retstr = stArray[1];    // 時刻部分
                        }
                        else
                        {
                            CCommonLog.outimagelog.LogToMemory(LogMsg.Level.WARN, String.Format("[OD4Publisher]MakeEXIFDate()  FrontPrint_Exif_Item_Media == EXIF_SW.TIME  stArray.Count = {0}", stArray.Length));
                        }
                    }
                    else
                    {

                        retstr = stArray[0].Replace(":", ".");
                    }
                }
            }
            catch (Exception e)
            {
                CCommonLog.outimagelog.LogToMemory(LogMsg.Level.ERROR, "[OD4Publisher]Exception : MakeEXIFDate() : " + e.Message + " : " + e.GetType());
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);

            }

        }

        /*
         * メディア入力の撮影日時（フレーム日付情報から作成）
         */
        private string GetShootingData4Media(Frame_Info FrameInf)
        {
            string retstr = null;
            try
            {
                CONFIGXML configData = CCommonConfigXml.configXml;

                // フレーム情報から取得
                if ((FrameInf.m_VFrame_Date_Info.Count != 0) && (retstr == null))
                {
                    // Builds a 14-digit string from the first frame date. For year 7, month 3, day
                    // 9 and time 4:05:06 it gives "0007" + "03" + "09" + "04" + "05" + "06" =
                    // "00070309040506". A frame without date info gives null.
                    string work4 = FrameInf.m_VFrame_Date_Info[0].m_FYear.ToString("d4");
                    string work5 = FrameInf.m_VFrame_Date_Info[0].m_FMonth.ToString("d2");
                    string work6 = FrameInf.m_VFrame_Date_Info[0].m_FDay.ToString("d2");		// 時分秒は２桁とする
                    string work1 = FrameInf.m_VFrame_Date_Info[0].m_FHour.ToString("d2");
                    string work2 = FrameInf.m_VFrame_Date_Info[0].m_FMinute.ToString("d2");
                    string work3 = FrameInf.m_VFrame_Date_Info[0].m_FSecond.ToString("d2");
                    retstr = work4 + work5 + work6 + work1 + work2 + work3;
                }
            }
            catch (Exception e)
            {
                retstr = null;
                CCommonLog.outimagelog.LogToMemory(LogMsg.Level.ERROR, "[OD4Publisher]撮影日取得エラー : " + e.Message + " : " + e.GetType());
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
                CCommonLog.outimagelog.FileOut();
            }
            return retstr;
        }

        /*
         * メディア入力時に日付を出力するか判定する
         */
        public bool IsPrintOutDate4Media(Frame_Info frameInfo, Operator_Selections opeSelect)
        {
            // Judge values 1 and 3 need an EXIF original or digitized date; every other value
            // always allows a date.
            if ((opeSelect.m_FInput_Operation.m_FInput_Media_Judge == 1) ||
                (opeSelect.m_FInput_Operation.m_FInput_Media_Judge == 3))
            {
                if ((frameInfo.m_FOriginal_Image_Source.m_VEXIF_Info.Count != 0) &&
                    ((frameInfo.m_FOriginal_Image_Source.m_VEXIF_Info[0].m_VDateTimeOriginal.Count != 0) || (frameInfo.m_FOriginal_Image_Source.m_VEXIF_Info[0].m_VDateTimeDigitized.Count != 0)))
                {
                    return true;
                }
            }
            else
            {
                return true;
            }

            return false;
        }

        /*
         * フィルム入力の撮影年月日
         */
        private string GetShootingData4Film(Frame_Info FrameInf, Piece_Info pieceInfo, CONFIGXML configXml)
        {
            // Only frames that have date info, whose analysed film code is 5, and that pass
            // IsPrintOutDate4Film get a date. The year is unpadded, and month and day have two
            // digits: year 123, month 4, day 5 gives "1230405". All other cases, and exceptions,
            // return null.
            string retstr = null;
            try
            {
                // APS(240)フィルムの場合のみ
                if ((FrameInf.m_VFrame_Date_Info.Count != 0) &&
                    ((uint)CheckFilmCode.FilmCodeAnalysis(pieceInfo.m_VScanning_Info[0].m_FFilm_Code) == 5) && (IsPrintOutDate4Film(FrameInf, configXml) == true))
                {
                    string work4 = FrameInf.m_VFrame_Date_Info[0].m_FYear.ToString();
                    string work5 = GetDay(FrameInf.m_VFrame_Date_Info[0].m_FMonth);
                    string work6 = GetDay(FrameInf.m_VFrame_Date_Info[0].m_FDay);
                    retstr = work4 + work5 + work6;
                }
            }
            catch (Exception e)
            {
                CCommonLog.outimagelog.LogToMemory(LogMsg.Level.ERROR, "[OD4Publisher]Exception : GetShootingData4Film() : " + e.Message + " : " + e.GetType());
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
            }
            return retstr;
        }

        /*
         * フィルム入力のDPOF日付
         */
        private string GetDPOFData4Film(Frame_Info FrameInf, Piece_Info pieceInfo, CONFIGXML coufigXml)
        {
             // When the front-print setting is DATE_TIME and APS magnetic data exists, the frame's
             // front-print switch is read from the first magnetic file. A successful read with
             // switch 0 returns null, so no date is printed.
             string retstr = null;
             try
             {
                 // 印字指定が日付時刻の場合、APSマグネ情報のフロント印字SWを確認する
                 if ((coufigXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FFront_Print.m_FInjiSitei == (uint)EXIF_SW.DATE_TIME) &&
                     (pieceInfo.m_VAPSFilm_Mag_Info != null) && (pieceInfo.m_VAPSFilm_Mag_Info.Count > 0))
                 {
                     T_APSDATAINFO ixInfo = new T_APSDATAINFO();
                     string MagDataPath = pieceInfo.m_VAPSFilm_Mag_Info[0].m_VMag_File_Path[0];
                     // The frame number selects which frame of the magnetic file is read.
                     int KomaNo = (int)FrameInf.m_FFrame_No;

                     bool retBool = GetIxDataInfo(MagDataPath, KomaNo, ref ixInfo);

                     if ((retBool == true) && (ixInfo.FrontSW == 0))
                     {
                         return retstr;
                     }
                 }


                 // APS(240)フィルムの撮影年月日
                 if ((FrameInf.m_VFrame_Date_Info.Count != 0) &&
                     ((uint)CheckFilmCode.FilmCodeAnalysis(pieceInfo.m_VScanning_Info[0].m_FFilm_Code) == 5) &&
                     (FrameInf.m_VFrame_Date_Info[0].m_VAPS_Mag_Date_Info.Count > 0))
                 {
                     // Date parts are joined with dots, without padding. Year 123, month 4, day 5
                     // gives "123.4.5" for YYMMDD, "4.5.123" for MMDDYY and "5.4.123" for DDMMYY;
                     // NONE or an unknown format leaves null.
                     uint work7;
                     work7 = FrameInf.m_VFrame_Date_Info[0].m_VAPS_Mag_Date_Info[0].m_FDate_Format;

                     switch (work7)
                     {
                         case (uint)APS_DATE_FORMAT.YYMMDD:			// 年月日の場合
                             retstr = FrameInf.m_VFrame_Date_Info[0].m_FYear.ToString() + "." + FrameInf.m_VFrame_Date_Info[0].m_FMonth.ToString() + "." + FrameInf.m_VFrame_Date_Info[0].m_FDay.ToString();
                             break;
                         case (uint)APS_DATE_FORMAT.MMDDYY:			// 月日年の場合
                             retstr = FrameInf.m_VFrame_Date_Info[0].m_FMonth.ToString() + "." + FrameInf.m_VFrame_Date_Info[0].m_FDay.ToString() + "." + FrameInf.m_VFrame_Date_Info[0].m_FYear.ToString();
                             break;
                         case (uint)APS_DATE_FORMAT.DDMMYY:			// 日月年の場合
                             retstr = FrameInf.m_VFrame_Date_Info[0].m_FDay.ToString() + "." + FrameInf.m_VFrame_Date_Info[0].m_FMonth.ToString() + "." + FrameInf.m_VFrame_Date_Info[0].m_FYear.ToString();
                             break;
                         default:
                             break;
                     }
                 }
             }
             catch (Exception e)
             {
                 CCommonLog.outimagelog.LogToMemory(LogMsg.Level.ERROR, "[OD4Publisher]Exception : GetDPOFData4Film() : " + e.Message + " : " + e.GetType());
                 CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
             }
             return retstr;
        }


        /*
         * フィルム入力時に日付を出力するか判定する
         */
        public bool IsPrintOutDate4Film(Frame_Info frameInfo, CONFIGXML configData)
        {
            try
            {
                // Without APS magnetic date info, no date is printed. With DATE_TIME, the frame's
                // first front-print switch must be above 0; any other setting allows the date.
                // Missing lists throw and end in false.
                if (frameInfo.m_VFrame_Date_Info[0].m_VAPS_Mag_Date_Info.Count == 0)
                {
                    // APS日付情報なし
                    return false;
                }
                else if (configData.m_FSystem_Data_Setting.m_FOperator_Selections.m_FFront_Print.m_FInjiSitei == (uint)EXIF_SW.DATE_TIME)
                {
                    if ((frameInfo.m_VGui_Info[0].m_VFrontPrintSW.Count > 0) &&
                        (frameInfo.m_VGui_Info[0].m_VFrontPrintSW[0] > 0))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }

                }
                return true;
            }
            catch (Exception e)
            {
                CCommonLog.outimagelog.LogToMemory(LogMsg.Level.ERROR, "[OD4Publisher]Exception : GetShootingData4Film() : " + e.Message + " : " + e.GetType());
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
                return false;
            }
        }

        #region オプション情報

        // オプション情報を画像情報に追加する
        private void AddOpInfoData(T_OPTION option, MediaOutImage_Info mediaImgInfo)
        {
            // New entries are added to each option list and entry 0 is filled; a missing string is
            // stored as "-".
            mediaImgInfo.CustomData.Add(new Custom_Data());
            mediaImgInfo.CustomData.Add(new Custom_Data());
            mediaImgInfo.CVP1Info.Add(new CVP1_Info());
            mediaImgInfo.CVP2Info.Add(new CVP2_Info());
            mediaImgInfo.FrontPrintInfo.Add(new FrontPrint_Info());

            if (option.CustomImageData != null)
            {
                mediaImgInfo.CustomData[0].CustomImageData = option.CustomImageData;
            }
            else
            {
                mediaImgInfo.CustomData[0].CustomImageData = "-";
            }
            if (option.CustomEditData != null)
            {
                mediaImgInfo.CustomData[0].CustomEditData = option.CustomEditData;
            }
            else
            {
                mediaImgInfo.CustomData[0].CustomEditData = "-";
            }
            if (option.CVP1 != null)
            {
                mediaImgInfo.CVP1Info[0].CVP1 = option.CVP1;
            }
            else
            {
                mediaImgInfo.CVP1Info[0].CVP1 = "-";
            }
            if (option.CVP2 != null)
            {
                mediaImgInfo.CVP2Info[0].CVP2 = option.CVP2;
            }
            else
            {
                mediaImgInfo.CVP2Info[0].CVP2 = "-";
            }
            if (option.Front != null)
            {
                mediaImgInfo.FrontPrintInfo[0].Front = option.Front;
            }
            else
            {
                mediaImgInfo.FrontPrintInfo[0].Front = "-";
            }
            // None, or an unknown position, leaves FrontPos null.
            if (option.FrontPos != (uint)FPosition.None)
            {
                switch (option.FrontPos)
                {
                    case (uint)FPosition.Right:
                        mediaImgInfo.FrontPrintInfo[0].FrontPos = "RIGHT";
                        break;
                    case (uint)FPosition.Left:
                        mediaImgInfo.FrontPrintInfo[0].FrontPos = "LEFT";
                        break;
                    case (uint)FPosition.Center:
                        mediaImgInfo.FrontPrintInfo[0].FrontPos = "CENTER";
                        break;
                    default:
                        break;
                }
            }
        }
        
        #endregion

        #region フレーム抜取り
        public static void AbortRetrieving(string strOrderID)
        {
            // Sets the abort flag only when strOrderID is the order RetrieveImages is moving now.
            // For any other id, or when no retrieval is running, nothing changes.
            lock (m_lockObject)
            {
                if (m_strCurrentOrderID == strOrderID)
                {
                    m_bAbortRetrieving = true;
                }
            }
        }

        private void RetrieveImages(CPickingOutMediaOutOrder order)
        {
            // Records the running order and clears any earlier abort flag before the first move.
            lock (m_lockObject)
            {
                m_strCurrentOrderID = order.strOrderNo;
                m_bAbortRetrieving = false;
            }

            bool error = false;
            // When StrFileNames holds fewer than twice as many names as there are images, name i
            // goes with image i; otherwise every second name is used. Example: 3 images with 6
            // names use names 0, 2 and 4; with 4 names, they use 0, 1 and 2.
            int _orderInterval = (order.StrFileNames.Count < order.MediaOutImageInfo.Count * 2) ? 1 : 2;

            for (int i = 0; i < order.MediaOutImageInfo.Count; ++i)
            {
                try
                {
                    // The folder is created on the first pass. A retry of image 0 runs this again,
                    // which CreateDirectory allows when the folder exists.
                    if (i == 0)
                    {
                        Directory.CreateDirectory(order.DstDir);
                    }

                    MediaOutImage_Info info = order.MediaOutImageInfo[i];

                    // オーダー番号＋通し番号
                    string _destName;
                    if (order.ChangeFileName == true)
                    {
                        // Renamed files are OrderNo followed by a four-digit index: "00001234"
                        // with index 7 gives "000012340007".
                        _destName = Path.Combine(order.DstDir, order.OrderNo + (i).ToString("0000"));
                    }
                    // 通し番号_元のファイル名
                    else
                    {
                        string imgFileName = string.Empty;
                        // Film frames take their name from StrFileNames; other images use the
                        // original file name without its extension. The result is "0007_" plus
                        // that name, or "0007_" alone when no name is found.
                        if (info.Source == ((int)InputKind.nega).ToString() || info.Source == ((int)InputKind.posi).ToString())
                        {
                            if (order.StrFileNames.Count > i * _orderInterval)
                                imgFileName = order.StrFileNames[i * _orderInterval];
                        }
                        else
                        {
                            imgFileName = (info.OrgImageInfo.Count > 0) ? Path.GetFileNameWithoutExtension(info.OrgImageInfo[0].OrgImageFileName) : string.Empty;
                        }
                        _destName = Path.Combine(order.DstDir, (i).ToString("0000_") + imgFileName);
                    }

                    // ファイル名が長すぎる場合は切り詰める
                    if (_destName.Length + 4 > NKPB_COPYRESULTRESERVE)
                    {
                        _destName = _destName.Substring(0, NKPB_COPYRESULTRESERVE - 4);
                    }
                    _destName += Path.GetExtension(info.ImagePath);


                    // The abort flag is checked before each move. An abort ends the loop as an
                    // error, so no completion message is shown, but the finished event is still
                    // queued.
                    if (m_bAbortRetrieving)
                    {
                        error = true;
                        break;
                    }

                    // File.Move throws IOException when the destination already exists, which
                    // leads to the error dialog like any other failure.
                    File.Move(info.ImagePath, _destName);

                }
                catch (Exception e)
                {
                    // When the user chooses retry, --i makes the next iteration repeat the same
                    // image; otherwise the loop stops as an error.
                    if (AskRetryRetrieving(e, order.DstDir))
                    {
                        // リトライする
                        --i;
                    }
                    else
                    {
                        error = true;
                        break;
                    }
                }
            }

            lock (m_lockObject)
            {
                // Clearing the id makes later AbortRetrieving calls for this order do nothing.
                m_strCurrentOrderID = string.Empty;
            }

            if (!error)
            {
                // エラー無い場合のみ完了表示する
                ShowRetrievingFinishedMessage(order.OrderNo, order.DstDir);
            }
            // The finished event is queued with result true in every case, including errors and
            // aborts.
            EnqueueRetrievingFinishedEvent(order.strOrderNo);
        }

        // フレーム抜取りエラー時の確認
        private bool AskRetryRetrieving(Exception e, string strDstDir)
        {
            // errorCode stays -1 when HResult cannot be read, which selects the default branch.
            int errorCode = -1;
            // HResult から Win32 エラーコードを取り出す
            System.Reflection.PropertyInfo pInfo = e.GetType().GetProperty("HResult", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            if (pInfo != null)
            {
                // The low 16 bits of an HRESULT built from a Win32 error are that error:
                // 0x80070070 gives 0x70, which is 112, ERROR_DISK_FULL.
                errorCode = (int)pInfo.GetValue(e, null) & 0xffff;
            }

            List<string> strArg = new List<string>();
            // Backslashes become forward slashes in the folder path shown in the dialog.
            strArg.Add(strDstDir.Replace('\\', '/'));

            // Path not found, write protection and not ready show dialog 10015 and return the
            // user's retry choice. Disk full shows 10014, and every other code shows 15005; both
            // end without a retry. Each wait blocks until the dialog side releases its semaphore.
            switch ((eWin32ErrorCode)errorCode)
            {
                case eWin32ErrorCode.ERROR_PATH_NOT_FOUND:  // メディアが入ってない
                case eWin32ErrorCode.ERROR_WRITE_PROTECT:   // 書き込み禁止
                case eWin32ErrorCode.ERROR_NOT_READY:       // 準備ができていない
                    CtrlCommon.DispErrorAttention(10015, 0, strArg);
                    commonGlobal.ErrAttn10015Semaphore.WaitOne();
                    return commonGlobal.ErrAttn10015SemaphoreResult;

                case eWin32ErrorCode.ERROR_DISK_FULL:  // 残容量不足
                    CtrlCommon.DispErrorAttention(10014, 0, strArg);
                    commonGlobal.ErrAttn10014Semaphore.WaitOne();
                    return false;

                default:                                    // 不明
                    CtrlCommon.DispErrorAttention(15005, 0, strArg);
                    commonGlobal.ErrAttn15005Semaphore.WaitOne();
                    return false;
            }
        }

        private void ShowRetrievingFinishedMessage(string strOrderNo, string strDstDir)
        {
            // Shows completion attention 10016 with the folder path; unlike the error dialogs, it
            // does not wait.
            strDstDir = strDstDir.Replace('\\', '/');
            List<string> strArg = new List<string>();
            strArg.Add(strDstDir);
            CtrlCommon.DispErrorAttention(10016, 0, strArg);
        }

        private void EnqueueRetrievingFinishedEvent(string strOrderID)
        {
            // Queues EVENT_3B31 with result true for the retrieved order; Order_No_Disp, JobID and
            // OutMediaNum keep their default values.
            EventMessageEndOutJob stOutJobEndInfo = new EventMessageEndOutJob();
            stOutJobEndInfo.MessageID = EvtMsg.EVENT_3B31;
            stOutJobEndInfo.Order_ID = strOrderID;
            stOutJobEndInfo.result = true;
            queBuf.EnqueueEvent(stOutJobEndInfo);
        }

        #endregion 
    }
}
