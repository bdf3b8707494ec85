/*
 * Keeps the temporary full-scan images of an order in step with its print and media output.
 * DeleteInpTmp_Delete_Sub1 removes a frame's full-scan file when its path lies under a TMP
 * segment. The CreateInpTmpImage_* entry points recreate a missing temporary image through
 * CreateInpTmpImage. After a successful request they clear the matching delete-possible flags in
 * orderData.acquireTbl so the image is kept until it is used. CreateInpTmpImage queues a
 * CreateFullScan request on m_orderSubThread and blocks on one of two shared semaphores, chosen by
 * returnType, before it returns. PRINT__EVENT_3081 copies the label-index print request into the
 * order and adds its label count to the display total.
 */
using System;
using System.Collections.Generic;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.DB.manageOrder;
using System.IO;

namespace ZENROTIX.Controller.ManageOrder
{
    /***********************************************************
     * State Machine implementation 
     ***********************************************************/
    public partial class OrderStateMachine
    {
        /// <summary>
        /// Deletes the first full-scan image of one frame, and only when that file exists and the
        /// path segment at SplitName.driveKind reads TMP in any letter case. Any exception is
        /// logged and not rethrown, so a failed delete leaves the file in place and the caller
        /// continues.
        /// </summary>
        private void DeleteInpTmp_Delete_Sub1(string Order_ID, uint Piece_ID, uint Frame_No)
        {
            try
            {
                Frame_Info fiData = new Frame_Info();

                // fiData is filled by reference. The lookup's return value is not used here, so
                // the path-count check below is what keeps the [0] index from running on an empty
                // list.
                m_ManageOrderData.selectFrameInfoToStruct(Order_ID, Piece_ID, Frame_No, ref fiData);

                if (fiData.m_FOriginal_Image_Source.m_VFullScan_Image_Path.Count > 0)
                {
                    // The path is split on the platform separator, and the segment position comes
                    // from commonGlobal.SplitName. The comparison uses ToUpper, so a segment of
                    // tmp, Tmp or TMP all match.
                    string[] strPath = fiData.m_FOriginal_Image_Source.m_VFullScan_Image_Path[0].Split(Path.DirectorySeparatorChar);
                    if (strPath[(int)commonGlobal.SplitName.driveKind].ToUpper() == "TMP" &&
                        File.Exists(fiData.m_FOriginal_Image_Source.m_VFullScan_Image_Path[0]) == true)
                    {
                        File.Delete(fiData.m_FOriginal_Image_Source.m_VFullScan_Image_Path[0]);
                    }
                }
            }
            catch (System.Exception e)
            {
                // ジョブが破棄された際に例外が起こる可能性あり
                m_OrderLog.LogToMemory(0, string.Format("DeleteInpTmp_Delete_Sub1() Exception : {0} : {1}",
                    e.Message, e.GetType()));
                CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
            }
        }

        /// <summary>
        /// Recreates the temporary image for one frame through selection route 1 and then marks the
        /// frame as not yet deletable. Errors from the lookup, the image request or the table
        /// indexing are logged and swallowed.
        /// </summary>
        private void CreateInpTmpImage_3401(tOrderData orderData, uint Piece_ID, uint Frame_No)
        {
            try
            {
                //8.0Cパフォーマンス対応
                Frame_Info fiData = new Frame_Info();

                // The && short-circuits, so CreateInpTmpImage is not called when the frame info
                // cannot be loaded. The flags change only when an image request was actually
                // queued and waited for.
                if (m_ManageOrderData.selectFrameInfoToStruct(orderData.orderData.Order_ID, Piece_ID, Frame_No, ref fiData) &&
                    CreateInpTmpImage(orderData, Piece_ID, Frame_No, fiData, 1))
                {
                    // This route indexes acquireTbl directly with 1-based IDs, without
                    // GetDeleteFlgIndex. For example, Piece_ID 2 and Frame_No 5 clear the flags of
                    // acquireTbl[1].item[4]. Both the print and the media delete-possible flags
                    // are reset, together with AlredyImageDeleteFlg.
                    orderData.acquireTbl[(int)Piece_ID - 1].item[(int)Frame_No - 1].PrintImageDeletePossibleFlg = false;
                    orderData.acquireTbl[(int)Piece_ID - 1].item[(int)Frame_No - 1].MediaImageDeletePossibleFlg = false;
                    orderData.acquireTbl[(int)Piece_ID - 1].item[(int)Frame_No - 1].AlredyImageDeleteFlg = false;
                }
            }
            catch (System.Exception e)
            {
                // ジョブが破棄された際に例外が起こる可能性あり
                m_OrderLog.LogToMemory(0, string.Format("CreateInpTmpImage_3401() Exception : {0} : {1}",
                    e.Message, e.GetType()));
                CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
            }
        }

        /// <summary>
        /// Handles image creation for a print request on route 2 and then clears only the
        /// print-side delete-possible flag of each frame it recreated. Orders whose Printtype is
        /// PRI_TYPE_READ are skipped completely.
        /// </summary>
        private void CreateInpTmpImage_OutImageCreate_Print(tOrderData orderData, Print_Info printInfoData)
        {
            try
            {
                if (orderData.orderData.Printtype != (uint)MainControl.PriType.PRI_TYPE_READ)
                {
                    //OutImageCreateのイベントに入ってきた場合は、
					//Print_Info.m_VCreated_Imageごとにプリント作成を行い、
					//全ての作成が終わったタイミングで削除可能フラグの更新を行います。
                    if (printInfoData.m_VCreated_Image[0].m_VFrame_Info.Count > 0)
                    {
                        // When the first created image carries its own frame list, only its first
                        // frame is handled. The full-scan path of that frame decides both the TMP
                        // check and the piece ID.
                        string[] strPath = printInfoData.m_VCreated_Image[0].m_VFrame_Info[0].m_FOriginal_Image_Source.m_VFullScan_Image_Path[0].Split(Path.DirectorySeparatorChar);
                        if (strPath[(int)commonGlobal.SplitName.driveKind].ToUpper() == "TMP")
                        {
                            // The piece ID is read from a fixed path segment. A non-numeric
                            // segment makes uint.Parse throw, and the outer catch logs it, so no
                            // flag is changed.
                            uint Piece_ID = uint.Parse(strPath[(int)commonGlobal.SplitName.pieceID]);
                            // Passing 2 makes CreateInpTmpImage wait on InpTmpCreateSemaphore2
                            // rather than the route used by CreateInpTmpImage_3401.
                            if (CreateInpTmpImage(orderData, Piece_ID, printInfoData.m_VCreated_Image[0].m_VFrame_Info[0].m_FFrame_No, printInfoData.m_VCreated_Image[0].m_VFrame_Info[0], 2) == true)
                            {
                                //２回印刷対応
                                int index = 0;
                                // itemIndex holds the 1-based frame number, not a list index.
                                // GetDeleteFlgIndex converts it into the position inside
                                // acquireTbl.
                                int itemIndex = (int)printInfoData.m_VCreated_Image[0].m_VFrame_Info[0].m_FFrame_No;
                                // Finds the judgeTbl entry for this piece and, inside it, the item
                                // with this frame number. Only the first match of each is used.
                                for (int ii = 0; ii < orderData.judgeTbl.Count; ii++)
                                {
                                    if (orderData.judgeTbl[ii].Piece_ID == Piece_ID)
                                    {
                                        for (int jj = 0; jj < orderData.judgeTbl[ii].item.Count; jj++)
                                        {
                                            if (itemIndex == orderData.judgeTbl[ii].item[jj].Frame_No)
                                            {
                                                // The flags are touched only if GetDeleteFlgIndex
                                                // returns true. For a duplex order, a single-sided
                                                // piece with a blank image leaves them unchanged.
                                                if (GetDeleteFlgIndex(orderData, Piece_ID, itemIndex, ii, jj, ref index))
                                                {
                                                    orderData.acquireTbl[(int)Piece_ID - 1].item[index].PrintImageDeletePossibleFlg = false;
                                                    //削除フラグの変更には「AlredyImageDeleteFlg:保存済み」になるまで削除しない
                                                    orderData.acquireTbl[(int)Piece_ID - 1].item[index].AlredyImageDeleteFlg = false;
                                                }
                                                // Leaves the item loop after the first frame match,
                                                // whether or not an index was found.
                                                break;
                                            }
                                        }
                                        // Leaves the piece loop once the piece has been found. If
                                        // no piece or frame matches, no flag changes, but the log
                                        // line below is still written.
                                        break;
                                    }
                                }

                                m_OrderLog.LogToMemory(3,
                                    string.Format("CreateInpTmpImage_OutImageCreate_Print() : プリント作成 : Order_ID={0} : Piece_ID={1} : Frame_No={2} : PrintType={3}",
                                     orderData.orderData.Order_No_Disp, Piece_ID,
                                    printInfoData.m_VCreated_Image[0].m_VFrame_Info[0].m_FFrame_No,
                                    orderData.orderData.Printtype));
                            }
                        }
                    }
                    else
                    {
                        // Without a top-level frame list, each nested created image is handled on
                        // its own, with its first frame deciding the TMP check and the piece.
                        for (int m = 0; m < printInfoData.m_VCreated_Image[0].m_VCreated_Image.Count; m++)
                        {
                            string[] strPath = printInfoData.m_VCreated_Image[0].m_VCreated_Image[m].m_VFrame_Info[0].m_FOriginal_Image_Source.m_VFullScan_Image_Path[0].Split(Path.DirectorySeparatorChar);
                            if (strPath[(int)commonGlobal.SplitName.driveKind].ToUpper() == "TMP")
                            {
                                uint Piece_ID = uint.Parse(strPath[(int)commonGlobal.SplitName.pieceID]);
                                if (CreateInpTmpImage(orderData, Piece_ID, printInfoData.m_VCreated_Image[0].m_VCreated_Image[m].m_VFrame_Info[0].m_FFrame_No, printInfoData.m_VCreated_Image[0].m_VCreated_Image[m].m_VFrame_Info[0], 2) == true)
                                {
                                    //２回印刷対応
                                    int index = (int)printInfoData.m_VCreated_Image[0].m_VCreated_Image[m].m_VFrame_Info[0].m_FFrame_No;
                                    // The nested path subtracts 1 from the frame number directly
                                    // instead of calling GetDeleteFlgIndex. For example, frame 3
                                    // maps to item[2].
                                    orderData.acquireTbl[(int)Piece_ID - 1].item[index - 1].PrintImageDeletePossibleFlg = false;
                                    //削除フラグの変更には「AlredyImageDeleteFlg:保存済み」になるまで削除しない
                                    orderData.acquireTbl[(int)Piece_ID - 1].item[index - 1].AlredyImageDeleteFlg = false;
                                    m_OrderLog.LogToMemory(3,
                                        string.Format("CreateInpTmpImage_OutImageCreate_Print() : プリント作成 : Order_ID={0} : Piece_ID={1} : Frame_No={2} : PrintType={3}",
                                         orderData.orderData.Order_No_Disp, Piece_ID,
                                        printInfoData.m_VCreated_Image[0].m_VCreated_Image[m].m_VFrame_Info[0].m_FFrame_No,
                                        orderData.orderData.Printtype));
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                // ジョブが破棄された際に例外が起こる可能性あり
                m_OrderLog.LogToMemory(0, string.Format("CreateInpTmpImage_OutImageCreate() Exception : {0} : {1}",
                    e.Message, e.GetType()));
                CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
            }
        }

        /// <summary>
        /// Mirrors the print handler for saved media images. The only difference is that it clears
        /// MediaImageDeletePossibleFlg instead of the print flag. It has no print-type filter, so
        /// it runs for every Printtype.
        /// </summary>
        private void CreateInpTmpImage_OutImageCreate_Media(tOrderData orderData, SaveImage_Info saveImageInfoData)
        {
            try
            {
                //OutImageCreateのイベントに入ってきた場合は、
                //SaveImage_Info.m_VCreated_Imageごとにメディア画像作成を行い、
                //全ての作成が終わったタイミングで削除可能フラグの更新を行います。
                if (saveImageInfoData.m_VCreated_Image[0].m_VFrame_Info.Count > 0)
                {
                    string[] strPath = saveImageInfoData.m_VCreated_Image[0].m_VFrame_Info[0].m_FOriginal_Image_Source.m_VFullScan_Image_Path[0].Split(Path.DirectorySeparatorChar);
                    if (strPath[(int)commonGlobal.SplitName.driveKind].ToUpper() == "TMP")
                    {
                        uint Piece_ID = uint.Parse(strPath[(int)commonGlobal.SplitName.pieceID]);
                        // This also uses route 2, so print and media requests share
                        // InpTmpCreateSemaphore2.
                        if (CreateInpTmpImage(orderData, Piece_ID, saveImageInfoData.m_VCreated_Image[0].m_VFrame_Info[0].m_FFrame_No, saveImageInfoData.m_VCreated_Image[0].m_VFrame_Info[0], 2) == true)
                        {
                            int index = 0;
                            int itemIndex = (int)saveImageInfoData.m_VCreated_Image[0].m_VFrame_Info[0].m_FFrame_No;
                            for (int ii = 0; ii < orderData.judgeTbl.Count; ii++)
                            {
                                if (orderData.judgeTbl[ii].Piece_ID == Piece_ID)
                                {
                                    for (int jj = 0; jj < orderData.judgeTbl[ii].item.Count; jj++)
                                    {
                                        if (itemIndex == orderData.judgeTbl[ii].item[jj].Frame_No)
                                        {
                                            if (GetDeleteFlgIndex(orderData, Piece_ID, itemIndex, ii, jj, ref index))
                                            {
                                                // Only the media flag and AlredyImageDeleteFlg are
                                                // reset. The print flag keeps whatever value it
                                                // already had.
                                                orderData.acquireTbl[(int)Piece_ID - 1].item[index].MediaImageDeletePossibleFlg = false;
                                                //削除フラグの変更には「AlredyImageDeleteFlg:保存済み」になるまで削除しない
                                                orderData.acquireTbl[(int)Piece_ID - 1].item[index].AlredyImageDeleteFlg = false;
                                            }
                                            break;
                                        }
                                    }
                                    break;
                                }
                            }
                            m_OrderLog.LogToMemory(3,
                                string.Format("CreateInpTmpImage_OutImageCreate_Media() : メディア画像作成 : Order_ID={0} : Piece_ID={1} : Frame_No={2} : PrintType={3}",
                                 orderData.orderData.Order_No_Disp, Piece_ID,
                                saveImageInfoData.m_VCreated_Image[0].m_VFrame_Info[0].m_FFrame_No,
                                orderData.orderData.Printtype));
                        }
                    }
                }
                else
                {
                    // Each nested created image is processed independently, so some frames may be
                    // recreated while others are skipped because their path has no TMP segment.
                    for (int m = 0; m < saveImageInfoData.m_VCreated_Image[0].m_VCreated_Image.Count; m++)
                    {
                        string[] strPath = saveImageInfoData.m_VCreated_Image[0].m_VCreated_Image[m].m_VFrame_Info[0].m_FOriginal_Image_Source.m_VFullScan_Image_Path[0].Split(Path.DirectorySeparatorChar);
                        if (strPath[(int)commonGlobal.SplitName.driveKind].ToUpper() == "TMP")
                        {
                            uint Piece_ID = uint.Parse(strPath[(int)commonGlobal.SplitName.pieceID]);
                            if (CreateInpTmpImage(orderData, Piece_ID, saveImageInfoData.m_VCreated_Image[0].m_VCreated_Image[m].m_VFrame_Info[0].m_FFrame_No, saveImageInfoData.m_VCreated_Image[0].m_VCreated_Image[m].m_VFrame_Info[0], 2) == true)
                            {
                                int index = (int)saveImageInfoData.m_VCreated_Image[0].m_VCreated_Image[m].m_VFrame_Info[0].m_FFrame_No;
                                // Frame numbers are 1-based here, so frame 1 clears item[0] of the
                                // piece's acquireTbl entry.
                                orderData.acquireTbl[(int)Piece_ID - 1].item[index - 1].MediaImageDeletePossibleFlg = false;

                                //削除フラグの変更には「AlredyImageDeleteFlg:保存済み」になるまで削除しない
                                orderData.acquireTbl[(int)Piece_ID - 1].item[index - 1].AlredyImageDeleteFlg = false;
                                m_OrderLog.LogToMemory(3,
                                    string.Format("CreateInpTmpImage_OutImageCreate_Media() : メディア画像作成 : Order_ID={0} : Piece_ID={1} : Frame_No={2} : PrintType={3}",
                                     orderData.orderData.Order_No_Disp, Piece_ID,
                                    saveImageInfoData.m_VCreated_Image[0].m_VCreated_Image[m].m_VFrame_Info[0].m_FFrame_No,
                                    orderData.orderData.Printtype));
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                // ジョブが破棄された際に例外が起こる可能性あり
                m_OrderLog.LogToMemory(0, string.Format("CreateInpTmpImage_OutImageCreate_Media() Exception : {0} : {1}",
                    e.Message, e.GetType()));
                CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
            }
        }

        /// <summary>
        /// Returns true only when a CreateFullScan request was queued and the wait on the route's
        /// semaphore has ended. Otherwise it returns false and does nothing. It has no outer try,
        /// so indexing errors reach the calling handler's catch.
        /// </summary>
        private bool CreateInpTmpImage(tOrderData orderData, uint Piece_ID, uint Frame_No, Frame_Info frameInfoData, int returnType)
        {
            Boolean executed = false;

            // All four conditions must hold. The piece must report MEDIA_KIND_NONE, the frame must
            // be flagged as a full-scan image (value 1), the full-scan file must be missing on
            // disk, and the first acquireTbl entry must not be using the edit image. An existing
            // file therefore never triggers a new request.
            if ((DeleteInpTmp_Print_Sub00(orderData, Piece_ID)) == eAcquireItemMedia.MEDIA_KIND_NONE &&
                frameInfoData.m_FFullScanImage == 1u &&
                File.Exists(frameInfoData.m_FOriginal_Image_Source.m_VFullScan_Image_Path[0]) == false &&
                orderData.acquireTbl[0].IsEditImageLoad != (uint)TableCtrl.IsEditImageLoad_CONST.OK_UsingEditImage)
            {
                // The request carries the IDs, the target full-scan path, the original file path
                // and the first full-scan size. media is fixed to MEDIA_KIND_NONE, matching the
                // check above.
                CreateFullScan createFullScanInp = new CreateFullScan();

                createFullScanInp.Order_ID          = orderData.orderData.Order_ID;
                createFullScanInp.Piece_ID          = Piece_ID;
                createFullScanInp.Frame_No          = Frame_No;
                createFullScanInp.FullScanPath      = frameInfoData.m_FOriginal_Image_Source.m_VFullScan_Image_Path[0];
                createFullScanInp.OriginalPath      = frameInfoData.m_FOriginal_Image_Source.m_FFile_Path;
                createFullScanInp.Frame_No_InOrder  = frameInfoData.m_VFrame_No_InOrder[0];
                createFullScanInp.Width             = (int)frameInfoData.m_FOriginal_Image_Source.m_VFullScan_Image_Size_W[0];
                createFullScanInp.Height            = (int)frameInfoData.m_FOriginal_Image_Source.m_VFullScan_Image_Size_H[0];
                createFullScanInp.media             = eAcquireItemMedia.MEDIA_KIND_NONE;
                createFullScanInp.returnType        = returnType;

                // A trim rectangle is set only when the first DPOF entry has at least one trim
                // record. Otherwise trimRect keeps its default.
                List<Frame_DPOF_Info> listFrameDPOF = frameInfoData.m_FOriginal_Image_Source.m_VFrame_DPOF_Info;
                if (listFrameDPOF.Count > 0)
                {
                    if (listFrameDPOF[0].m_VDPOF_Trim_Info.Count > 0)
                    {
                        createFullScanInp.trimRect.X        = listFrameDPOF[0].m_VDPOF_Trim_Info[0].m_FLeft;
                        createFullScanInp.trimRect.Y        = listFrameDPOF[0].m_VDPOF_Trim_Info[0].m_FTop;
                        // Width and height are derived from the edges. For example, left 100,
                        // right 700, top 50 and bottom 450 give a 600 by 400 rectangle at (100,
                        // 50).
                        createFullScanInp.trimRect.Width    = listFrameDPOF[0].m_VDPOF_Trim_Info[0].m_FRight - listFrameDPOF[0].m_VDPOF_Trim_Info[0].m_FLeft;
                        createFullScanInp.trimRect.Height   = listFrameDPOF[0].m_VDPOF_Trim_Info[0].m_FBottom - listFrameDPOF[0].m_VDPOF_Trim_Info[0].m_FTop;
                    }
                }

                // Only in JDS system mode does the request also get auto-correction, APF paths,
                // color space, thumbnail sizes and rotation.
                if (CRegAcc.System == SYSTEM_MODE.JDS)
                {
                    try
                    {
                        // The GUI scan-adjust kind takes priority over the digital auto-correction
                        // value. Either one turns auto-correction on only when it equals
                        // eFuncFlg.useV8.
                        if (frameInfoData.m_VGui_Info[0].m_VScnAdjKind.Count > 0)
                        {
                            if ((uint)commonGlobal.eFuncFlg.useV8 == frameInfoData.m_VGui_Info[0].m_VScnAdjKind[0])
                            {
                                createFullScanInp.autoCorrSW = eOnOff.ON;
                            }
                            else
                            {
                                createFullScanInp.autoCorrSW = eOnOff.OFF;
                            }
                        }
                        else if (frameInfoData.m_VDigitalAutoCorrection.Count > 0)
                        {
                            if ((uint)commonGlobal.eFuncFlg.useV8 == frameInfoData.m_VDigitalAutoCorrection[0])
                            {
                                createFullScanInp.autoCorrSW = eOnOff.ON;
                            }
                            else
                            {
                                createFullScanInp.autoCorrSW = eOnOff.OFF;
                            }
                        }
                        else
                        {
                            // With neither setting recorded, auto-correction defaults to ON.
                            createFullScanInp.autoCorrSW = eOnOff.ON;
                        }
                    }
                    catch (System.Exception e)
                    {
                        // ジョブが破棄された際に例外が起こる可能性あり
                        m_OrderLog.LogToMemory(0, "ProcReorder() : " + e.Message + " : " + e.GetType());
                        CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
                        // An error while reading these settings is logged, and auto-correction
                        // falls back to ON so the request can still be sent.
                        createFullScanInp.autoCorrSW = eOnOff.ON;
                    }

                    // These are read at [0] without a count check, unlike the thumbnail sizes
                    // below.
                    createFullScanInp.APF_FullScan_Image_Path = frameInfoData.m_FOriginal_Image_Source.m_VAPF_FullScan_Image_Path[0];
                    createFullScanInp.APF_Thumbnail_Image_Path = frameInfoData.m_FOriginal_Image_Source.m_VAPF_Thumbnail_Image_Path[0];
                    // The color space stays NOMAL unless the first recorded work color space
                    // equals the SYS_FILE_COLOR_SPACE kind.
                    createFullScanInp.colorSpace = eColorSpace.NOMAL;
                    if (frameInfoData.m_FOriginal_Image_Source.m_VAPF_OrgWorkColorSpac.Count > 0)
                    {
                        if ((uint)AstraClassData.addedLastUpdate.eEvent_ID_930.AstraColorSpaceKind.SYS_FILE_COLOR_SPACE == frameInfoData.m_FOriginal_Image_Source.m_VAPF_OrgWorkColorSpac[0])
                        {
                            createFullScanInp.colorSpace = eColorSpace.WORK_COLOR_SPACE;
                        }
                    }
                    //Print情報からサムネイルサイズを取得
                    if (frameInfoData.m_FOriginal_Image_Source.m_VThumbnail_Image_Size_H.Count > 0)
                    {
                        // Each thumbnail dimension is copied only when present, so one side can be
                        // set while the other keeps the request's default.
                        createFullScanInp.Thumbnail_Image_Size_H = frameInfoData.m_FOriginal_Image_Source.m_VThumbnail_Image_Size_H[0];
                    }
                    if (frameInfoData.m_FOriginal_Image_Source.m_VThumbnail_Image_Size_W.Count > 0)
                    {
                        createFullScanInp.Thumbnail_Image_Size_W = frameInfoData.m_FOriginal_Image_Source.m_VThumbnail_Image_Size_W[0];
                    }
                    createFullScanInp.Rotation_Angle = frameInfoData.m_FOriginal_Image_Source.m_VRotation_Angle[0];
                }

                ICCS ickData = new ICCS();

                // ICCS data for the same order, piece and frame is loaded to inspect the media
                // kind.
                this.m_ManageOrderData.selectIccsToStruct(createFullScanInp.Order_ID, createFullScanInp.Piece_ID, createFullScanInp.Frame_No, ref ickData);
                // Only the first media kind of the first frame parameter is checked. A USB digital
                // camera source marks the request with DigicameRawFile = 1.
                if (Convert.ToInt32(ickData.m_VFramPara[0].m_VMediaInf[0].m_VMedKind[0]) == (int)commonGlobal.MEDIA_KIND_NUM.MEDIA_KIND_DIGITAL_CAMERA_USB)
                {
                    createFullScanInp.DigicameRawFile = 1;
                }

                // The request is handed to the order sub-thread. This method then blocks instead
                // of waiting for a return value.
                m_orderSubThread.EnqueueEvent(createFullScanInp, true);
                m_OrderLog.LogToMemory(3, string.Format("CreateInpTmpImage() : 画像作成開始 : returnType={0}", returnType));

                //２つの作画ルート：同じルートからの作画要求スレッドは完了してから次の要求が飛んでくる
                if (returnType == 1)
                {
                    // WaitOne waits at most 60000 milliseconds, and its result is not checked.
                    // executed becomes true both when the semaphore is signalled and when the wait
                    // times out.
                    commonGlobal.InpTmpCreateSemaphore1.WaitOne(60000, false);
                }
                else
                {
                    commonGlobal.InpTmpCreateSemaphore2.WaitOne(60000, false);
                }
                
                m_OrderLog.LogToMemory(3, string.Format("CreateInpTmpImage() : 画像作成完了"));
                executed = true;
            }
            return executed;
        }

        /// <summary>
        /// 削除できるフラグのインデックスを渡します。
        /// </summary>
        public Boolean GetDeleteFlgIndex(tOrderData orderData, uint pieceID, int frameNo,
                                        int judgeTblNo, int itemNo, ref int index)
        {
            // Maps a judge-table item to the index of its flags in acquireTbl[pieceID - 1].item.
            // It returns false when no index applies or when an exception occurs.
            Boolean ret = false;
            try
            {
                // A non-empty DuplexPrintingInfo marks a duplex order. Orders without it always
                // map frameNo to frameNo - 1.
                if (0 < orderData.orderData.DuplexPrintingInfo.Count)
                {
                    //両面印刷する場合
                    if ((int)IMAGE_PLANE_TYPE_STATE.CHSID_DOUBLE_SIDE == orderData.acquireTbl[(int)pieceID - 1].CHSID)
                    {
                        // For a double-sided piece, item positions need not follow frame numbers,
                        // so the list is searched for the same Frame_No. If nothing matches, ret
                        // stays false and index keeps the caller's value.
                        for (int ii = 0; ii < orderData.acquireTbl[(int)pieceID - 1].item.Count; ii++)
                        {
                            if (orderData.judgeTbl[judgeTblNo].item[itemNo].Frame_No ==
                                orderData.acquireTbl[(int)pieceID - 1].item[ii].Frame_No)
                            {
                                index = ii;
                                ret = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // For other pieces of a duplex order, an index is returned only when the
                        // first IsBlankImage value says the image is not blank. Blank or
                        // unrecorded items give false.
                        if (0 < orderData.judgeTbl[judgeTblNo].item[itemNo].IsBlankImage.Count &&
                            orderData.judgeTbl[judgeTblNo].item[itemNo].IsBlankImage[0] ==
                            (uint)commonGlobal.IS_BLANK_IMAGE.ISNOT_BLANK)
                        {
                            index = frameNo - 1;
                            ret = true;
                        }
                    }
                }
                else
                {
                    // For example, frameNo 4 gives index 3.
                    index = frameNo - 1;
                    ret = true;
                }
            }
            catch (System.Exception e)
            {
                // ジョブが破棄された際に例外が起こる可能性あり
                m_OrderLog.LogToMemory(0, string.Format("GetDeleteFlgIndex() Exception"));
                m_OrderLog.LogToMemory(0, string.Format("MESSAGE : {0},  TYPE : {1}", e.Message, e.GetType()));
                CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
                // Any exception, such as an out-of-range piece or judge index, yields false so the
                // callers leave the flags alone.
                ret = false;
            }

            // A negative index overrides a true result. For example, frameNo 0 gives -1 and the
            // method returns false.
            if (index < 0)
            {
                m_OrderLog.LogToMemory(3, string.Format("GetDeleteFlgIndex() index < 0   Piece ID : {0},  Frame No : {1}", pieceID, frameNo));
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Takes an EventMessagePrintLabelindexByOrder and stores its label-printing request in the
        /// order. The cast throws for any other event type, and this method does not catch it.
        /// </summary>
        private void PRINT__EVENT_3081(object inEvent, tOrderData orderData)
        {
            m_OrderLog.LogToMemory(3, string.Format("[{0}]messageID EvtMsg.EVENT_3081 received.", orderData.orderData.Order_No_Disp));
			
            //受け取ったイベント取り出す
            EventMessagePrintLabelindexByOrder recvEvent = (EventMessagePrintLabelindexByOrder)inEvent;
				
            // Resets the media-out pass state before the new label request is recorded.
            orderData.eOON_MediaOutIsAllPass = eOnOffNone.NONE;

            orderData.strOrderID = recvEvent.Order_ID;  //オーダIDを保存

            //指数ラベルプリンターのIPアドレスを保存
            orderData.strLabelIndexPrinterIpAdress = recvEvent.strLabelIndexPrinterIpAdress;

            // The lists are assigned by reference from the event, not copied element by element.
            orderData.listOrderIDs = recvEvent.Order_IDs;  //プリント済オーダIDを保存
            orderData.listJobIDs = recvEvent.Job_IDs;  //プリント済ジョブIDを保存
            orderData.listPrintNumbers = recvEvent.Print_Nos;  //プリント済プリント番号を保存

            orderData.orderData.labelIndexPrinter = recvEvent.PrinterName;  //プリンタ名を保存
            orderData.orderData.labelIndexPaper = recvEvent.PaperName;  //用紙名を保存

            orderData.LabelPrintCount = recvEvent.LabelPrintCount;

            Order_Info oiData;
            // The order info is read by its Order_ID to find how many times each label is
            // repeated.
            m_ManageOrderData.selectOrder_InfoToStruct(orderData.orderData.Order_ID, out oiData);

            // countAll grows by the first label repeat count times LabelPrintCount. For example, a
            // repeat of 2 and a count of 3 add 6.
            orderData.dispData.countAll += (int)(oiData.m_VMediaOut_Info[0].m_VLabel_Info[0].m_VOutLabelRept[0] * orderData.LabelPrintCount);

            // The printer, paper and IP address from the event are passed on to MainControl for
            // display on this order.
            MainControl.AddDispPrinterAndPaper(ref orderData, recvEvent.PrinterName, recvEvent.PaperName);

            MainControl.AddDispIpAddress(ref orderData, recvEvent.strLabelIndexPrinterIpAdress);
        }

    }


}
