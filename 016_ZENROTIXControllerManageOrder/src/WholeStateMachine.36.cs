/*
 * Re-registers an existing order so it can be run again. ProcReorder reads the order's saved guide
 * lists, order info, print-channel settings and pieces through one manageOrderData instance. It
 * rewrites them according to RegistSettings, clears the print and output history, bumps the
 * reorder count, and then moves the whole data on through ReorderMakeWholeState,
 * ReorderChangeWholeState and ReorderChangeOrderState. The four saved guide lists are kept as
 * parallel lists indexed by one counter; during a channel change they are rebuilt from the frame
 * records when nothing was saved. Afterwards it queues a heater-printer event, a screen update,
 * sorting notices for emergency orders and full-scan creation requests per acquired piece, then
 * closes the database and saves the whole data.
 */
#region using

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

using ZENROTIX.Controller.OperationScreen;

using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.Controller.ManageOrder;

using ZENROTIX.DB.manageOrder;


#endregion

namespace ZENROTIX.Controller.ManageOrder
{
    #region StateMachine

    /// <summary>
    /// WholeDataの状態を管理するクラス
    /// </summary>
    public partial class WholeStateMachine
    {
        #region ReOrder

        /// <summary>
        /// 再オーダー指定時の処理
        /// </summary>
        /// <param name="wholeData">全体情報</param>
        private void ProcReorder(string Order_ID, ref tWholeData wholeData, ref List<object> screenEvent, T_REORDER_REGIST RegistSettings)
        {
            // This single data-access instance is used for every read and update in the method and
            // is closed near the end with closeDB, so all work in between shares it.
            manageOrderData manOrderData = new manageOrderData();

            //Write受付時のガイド情報を退避
            List<uint> piece_id, frame_no;
            List<Gui_Info> gui_info;
            List<Original_Image_Source> original_image_source;
            // The four out lists are used as parallel lists: entry k of piece_id, frame_no,
            // gui_info and original_image_source describes one frame. Later loops index all four
            // with the same counter, so they must grow and shrink together.
            manOrderData.selectReorderGuiInfo(Order_ID, out piece_id, out frame_no, out gui_info, out original_image_source);

            // レオーダー対象になる情報がどこにもなかった場合は受付時に登録した情報で退避する
            bool nIsVaild = true;   // 格納されている情報が有効か
            // The saved data counts as missing only when all four lists are empty. For example,
            // three piece IDs with an empty gui_info list still leaves nIsVaild true.
            if (piece_id.Count == 0 && frame_no.Count == 0 && gui_info.Count == 0 && original_image_source.Count == 0)
            {
                nIsVaild = false;
            }

            Order_Info orderInfo;
            // orderInfo is edited in memory throughout the method and written back once with
            // UpdateOrder_Info near the end.
            manOrderData.selectOrder_InfoToStruct(Order_ID, out orderInfo);

            PrintCH_Settings print_settings = new PrintCH_Settings();
            // print_settings is read once here and reused for paper, label, index, frame-setting
            // file and print-count decisions. Several branches write it back with
            // UpdatePrintCH_Settings.
            manOrderData.selectPrintCH_SettingsToStruct(Order_ID, ref print_settings);

            //コマ基本情報 取得
		    List<Piece_Info> piece_info;
		    // piece_info supplies the piece IDs for the channel-change loop and for the settings
		    // loop further down.
		    manOrderData.selectPiece_InfosToStruct(Order_ID, out piece_info, false);

            //チャンネル変更したらチャンネル情報から書換え
            if (RegistSettings.ReorderSettings.bIsChannelChange)
            {
                // The paper settings in wholeData and the label/index data in orderInfo are
                // refreshed from print_settings before the per-piece work that follows.
                SetWholeDataPaperSetting(Order_ID, ref wholeData, print_settings);
                SetOrderInfoLabelIndexData(ref orderInfo, print_settings);
                // 一コマファイルを削除する
                string specialAdj = CCommonConfigXml.getImageFolderPath() + Path.DirectorySeparatorChar + Order_ID + @"\SpecialAdjFile";
                // The folder under the image root named after the order is removed with all its
                // contents, and only when it exists, so a missing folder is no error.
                if (Directory.Exists(specialAdj))
                {
                    CCommonLog.opeLog.LogToMemory(3, string.Format("[ProcReorder     ] チャンネルが変更されたので一コマ拡大ファイルを削除します"));
                    // 一コマ拡大を削除する
                    Directory.Delete(specialAdj, true);
                }

                //Wholeのチャンネル情報書換え
                tOrderData orderData;
                // The return value of this load is not checked; orderData is used for the channel
                // number, the NTO conversion and the display order number passed to
                // UpdatePiece_Info.
                OrderDataAcc.LoadOrderData(Order_ID, out orderData);
                orderData.orderData.PrintChNo = RegistSettings.ReorderSettings.nPrintChNo;
                // The channel settings held in EzsmInfo are emptied only when EzsmInfo is present
                // and has entries.
                if (orderData.orderData.EzsmInfo != null)
                {
                    if(0<orderData.orderData.EzsmInfo.PrintChSettings.Count)
                    {
                        orderData.orderData.EzsmInfo.PrintChSettings.Clear();
                    }
                }

                // ExvssからOrderされてたらshoerまたはliteの扱いにする
                bool isNTOOrder = false;
                // An order is treated as NTO-type when its first host-type entry is 0; an empty
                // host-type list means no conversion happens.
                if ((0 < orderInfo.m_VSrc_Host_Type.Count) && (orderInfo.m_VSrc_Host_Type[0] == 0))
                {
                    isNTOOrder = true;
                    //オーダー情報変更
                    ConvertNTOOrderInfoData(ref orderInfo);

                    //ガイド情報を変更
                    ConvertNTOGuiInfoData(ref gui_info);

                    //ワホール情報を変更
                    ConvertNTOOrderData(ref orderData);

                }


                //コマ情報
                for (int i = 0; i < piece_info.Count; i++)
                {
                    //画像情報
                    List<Frame_Info> lstFrameInfo = new List<Frame_Info>();
                    // The frame records of each piece are read afresh, and they supply the frame
                    // numbers used to rebuild or match the saved guide entries.
                    manOrderData.selectFrame_InfosToStruct(Order_ID, piece_info[i].m_FPiece_ID, out lstFrameInfo);
                    if (isNTOOrder)
                    {
                        //コマ情報 NTO対応で書換え
                        Piece_Info tempPiece = piece_info[i];
                        // The element is taken out, converted by ref and stored back into the
                        // list, then persisted under the display order number, so later loops see
                        // the converted piece.
                        ConvertNTOPieceData(ref tempPiece);
                        piece_info[i] = tempPiece;
                        manOrderData.UpdatePiece_Info(Order_ID, orderData.dispData.Order_No_Disp, piece_info[i].m_FPiece_ID, piece_info[i]);
                    }

                    for (int j = 0; j < lstFrameInfo.Count; j++)
                    {
                        //画像情報
                        if (isNTOOrder)
                        {
                            Frame_Info tempFrame = lstFrameInfo[j];
                            // As with pieces, the frame is converted in a local, put back into
                            // lstFrameInfo and persisted before its values are used to build guide
                            // data.
                            ConvertNTOFrameData(ref tempFrame);
                            lstFrameInfo[j] = tempFrame;
                            manOrderData.UpdateFrame_Info(Order_ID, piece_info[i].m_FPiece_ID, lstFrameInfo[j].m_FFrame_No, lstFrameInfo[j]);
                        }

                        //格納されていた再オーダー時の情報が無効な場合
                        if (!nIsVaild)
                        {
                            // Without valid saved data, each frame appends one entry to each of
                            // the four lists in piece-then-frame order. For example, two pieces
                            // with three frames each give six aligned entries.
                            piece_id.Add(piece_info[i].m_FPiece_ID);
                            frame_no.Add(lstFrameInfo[j].m_FFrame_No);
                            original_image_source.Add(lstFrameInfo[j].m_FOriginal_Image_Source);

                            Gui_Info guiInfo = new Gui_Info();
                            if (lstFrameInfo[j].m_VGui_Info.Count > 0)
                            {
                                byte[] temp;
                                // The frame's first guide entry is serialized to memory and read
                                // back, and guiInfo is built from that data; when the frame has no
                                // guide entry, a new empty Gui_Info is used instead.
                                XmlAccess.XMLStruct2Mem(lstFrameInfo[j].m_VGui_Info[0], out temp);
                                XmlAccess.XMLMem2Struct(temp, out guiInfo);
                            }

                            //ガイド情報の初期化
                            InitCAUGuiInfo(ref guiInfo, lstFrameInfo[j], print_settings, piece_info[i]);
                            // The repeat list is reset to exactly one value: the frame's first
                            // repeat count when its guide has one, otherwise 0.
                            guiInfo.m_Vrept.Clear();
                            if (lstFrameInfo[j].m_VGui_Info.Count < 1 || lstFrameInfo[j].m_VGui_Info[0].m_Vrept.Count < 1)
                            {
                                guiInfo.m_Vrept.Add(0);
                            }
                            else
                            {
                                guiInfo.m_Vrept.Add(lstFrameInfo[j].m_VGui_Info[0].m_Vrept[0]);
                            }
                            // This is appended last, so it lands at the same index as the piece
                            // ID, frame number and image source added above.
                            gui_info.Add(guiInfo);
                        }
                        else
                        {
                            //格納されていた再オーダー時の情報が有効な場合

                            for (int k = 0; k < frame_no.Count; k++)
                            {
                                // A saved entry must match on both frame number and piece ID.
                                // Every matching entry is re-initialized, so duplicates are all
                                // updated, and frames with no match leave the lists unchanged.
                                if ((frame_no[k] == lstFrameInfo[j].m_FFrame_No)
                                    && (piece_id[k] == piece_info[i].m_FPiece_ID))
                                {
                                    Gui_Info guiInfo = gui_info[k];

                                    //ガイド情報の初期化
                                    InitCAUGuiInfo(ref guiInfo, lstFrameInfo[j], print_settings, piece_info[i]);

                                    // The re-initialized copy is written back into gui_info so the
                                    // later registration loop attaches the updated guide.
                                    gui_info[k] = guiInfo;
                                }
                            }

                        }
                    }
                }

            }

            // 疵取り切り替え
            bool sw_PCP = false; // PCPが有効かどうか
            // PCP is on only when the picture-care list exists, has at least one entry, and the
            // first entry's switch equals 1; any other value leaves it off.
            if ((CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPicture_Care_Plus != null)
                && (CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPicture_Care_Plus.Count > 0)
                && (CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPicture_Care_Plus[0].m_FPCP_SW == 1))
            {
                sw_PCP = true;
            }

            // The loop runs over the saved entries, or over the ones rebuilt during a channel
            // change. When both sources are empty, no frame is re-registered.
            if (0 < piece_id.Count)
            {

                for (int i = 0; i < piece_id.Count; i++)
                {

                    // The PCP judge-mode reset is keyed to frame number 1, so each listed piece is
                    // handled once, through its first frame.
                    if (sw_PCP && 1 == frame_no[i])
                    {

                        Piece_Info pieceInfo = new Piece_Info();
                        string pcpOrderId;
                        // The read also returns the order ID that the piece is stored under, and
                        // the update below must be made with that same ID.
                        manOrderData.selectPiece_InfoToStruct(Order_ID, piece_id[i], out pcpOrderId, ref pieceInfo);
                        if (pieceInfo.m_FJudgeMode != 3     //SHOE/Liteは疵取り対象外
                        )
                        {
                            tOrderData pcpOrderData;
                            // The order data is loaded again here only to tell whether the order
                            // is a WGDVD order, which decides between CalledScanSW and 0.
                            OrderDataAcc.LoadOrderData(Order_ID, out pcpOrderData);
                            if (pcpOrderData.dispData.IsWGDVDOrder)
                            {
                                // WGDVDはIndex疵取り判断時に元データを使ってエンコードする
                                pieceInfo.m_FJudgeMode = (uint)(eAcquireItemJudgeMode.CalledScanSW);

                            }
                            else
                            {
                                //1コマめを検定対象に 
                                pieceInfo.m_FJudgeMode = 0;
                            }

                        }
                        // The piece is written back even when its judge mode was 3 and nothing
                        // changed.
                        manOrderData.UpdatePiece_Info(Order_ID, pcpOrderId, piece_id[i], pieceInfo);

                    }


                    // 再受付でIndexのみを受け付けた場合、
                    // その前にHCA全コマを受け付けていたらそれを検定対象に変更しておく
                    tOrderData photoBookOrderData;
                    // For frame 1, and only when the order data loads, a photo-book correct order
                    // sets the judge mode to 0. Because this runs after the PCP update and rereads
                    // the piece, it overrides any value the PCP step just stored.
                    if (frame_no[i] == 1 && OrderDataAcc.LoadOrderData(Order_ID, out photoBookOrderData))
                    {
                        if (true == photoBookOrderData.orderData.IsPhotoBookCorrectOrder)
                        {
                            Piece_Info pieceInfo = new Piece_Info();
                            string photoBookOrderId;
                            manOrderData.selectPiece_InfoToStruct(Order_ID, piece_id[i], out photoBookOrderId, ref pieceInfo);
                            pieceInfo.m_FJudgeMode = 0;
                            manOrderData.UpdatePiece_Info(Order_ID, photoBookOrderId, piece_id[i], pieceInfo);
                        }
                    }

                    //画像情報
                    Frame_Info frameInfo = new Frame_Info();
                    // The current frame record is read by piece and frame number; its guide list
                    // is then replaced by the entry from gui_info.
                    manOrderData.selectFrameInfoToStruct(Order_ID, piece_id[i], frame_no[i], ref frameInfo);

                    if (null == frameInfo)
                    {
                        // A frame that cannot be read is skipped, so its guide entry is neither
                        // registered nor saved.
                        continue;
                    }


                    //画像処理情報 削除
                    frameInfo.m_VGui_Info.Clear();

                    // With PCP on, the first repeat count of the guide entry is forced to 0 before
                    // it is attached to the frame.
                    if ((sw_PCP)
                        && (null != gui_info[i].m_Vrept)
                        && (0 < gui_info[i].m_Vrept.Count))
                    {
                        gui_info[i].m_Vrept[0] = 0;
                    }


                    // On HFPLUS the frame's work color space list is replaced by one value. It is
                    // Raw when the guide's first scan-adjust kind is 1; otherwise it is the first
                    // APF original work color space saved for this entry.
                    if (CRegAcc.System == SYSTEM_MODE.HFPLUS)
                    {
                        //Gray24bit出力の場合は対象ワークスペースを退避
                        uint wksp = 256;
                        // wksp starts at 256 as a marker for "nothing saved yet". The catch
                        // compares against it to choose between restoring the saved value and
                        // falling back to RGB.
                        try
                        {
                            wksp = frameInfo.m_VWorkColorSpac[0];
                            frameInfo.m_VWorkColorSpac.Clear();

                            if (gui_info[i].m_VScnAdjKind[0] == 1)
                            {
                                // 今回の処理はブランク
                                frameInfo.m_VWorkColorSpac.Add((uint)eColorSpace.Raw);
                            }
                            else
                            {
                                // 今回の処理はAPF
                                frameInfo.m_VWorkColorSpac.Add(original_image_source[i].m_VAPF_OrgWorkColorSpac[0]);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any failure here, such as an empty list indexed at 0, is logged with
                            // its stack trace. The catch then leaves exactly one color space
                            // entry, either the saved one or RGB.
                            m_OrderLog.LogToMemory(0, "ProcReorder()_1 : " + ex.Message + " : " + ex.GetType());
                            CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);

                            frameInfo.m_VWorkColorSpac.Clear();      //必ず、1件だけ
                            if (wksp != 256)
                            {
                                //退避した値を復帰
                                frameInfo.m_VWorkColorSpac.Add(wksp);
                            }
                            else
                            {
                                //退避できなかった場合はRGBを設定
                                frameInfo.m_VWorkColorSpac.Add((uint)eColorSpace.RGB);
                            }
                        }
                    }

                    // During a channel change, the template numbers in the guide entry are cleared
                    // before it is attached to the frame.
                    if (RegistSettings.ReorderSettings.bIsChannelChange)    // チャンネル変更 青洗と黒洗
                    {
                        if (null != gui_info[i].m_VFrameTemplateNo)
                        {
                            // テンプレート番号　クリア gui_info[i] ＝　frameInfo.m_VGui_Info[0]

                            gui_info[i].m_VFrameTemplateNo.Clear();
                        }
                    }

                    //画像情報 登録
                    frameInfo.m_VGui_Info.Add(gui_info[i]);

                    // The frame is saved with its guide list holding only this one entry.
                    manOrderData.UpdateFrame_Info(Order_ID, piece_id[i], frame_no[i], frameInfo);

                }

            }

            // *********** orderinfoに登録された情報で再オーダー情報を書き換える ***********

            if (RegistSettings.bSettingsEnable)
            {
                // *********** piece ***********
                for (int i = 0; i < piece_info.Count; i++)
                {
                    // Each piece is reread from the database, so judge-mode changes saved by the
                    // loop above are seen and preserved unless overwritten here.
                    Piece_Info pieceInfo = new Piece_Info();
                    string pieceOrderId;
                    manOrderData.selectPiece_InfoToStruct(Order_ID, piece_info[i].m_FPiece_ID, out pieceOrderId, ref pieceInfo);

                    // Only the three judge modes listed are copied from the settings; any other
                    // requested mode leaves the stored value unchanged.
                    if (pieceInfo.m_FJudgeMode != 3)    // shoe/liteの時は対象外
                    {
                        // 判定モード
                        switch (RegistSettings.ReorderSettings.JudgeMode)
                        {
                            case eAcquireItemJudgeMode.CalledJudgeOff:
                                pieceInfo.m_FJudgeMode = (uint)(eAcquireItemJudgeMode.CalledJudgeOff);
                                break;
                            case eAcquireItemJudgeMode.CalledScanSW:
                                pieceInfo.m_FJudgeMode = (uint)(eAcquireItemJudgeMode.CalledScanSW);
                                break;
                            case eAcquireItemJudgeMode.CalledFullscanSW:
                                pieceInfo.m_FJudgeMode = (uint)(eAcquireItemJudgeMode.CalledFullscanSW);
                                break;
                        }
                    }
                    // The Index switch is set from bIndex. The repeat count and index settings are
                    // touched only when Index is on and the matching entries exist.
                    if (0 < pieceInfo.m_VIndex_Info.Count)
                    {
                        // Index
                        pieceInfo.m_VIndex_Info[0].m_FOutIndexSw = RegistSettings.ReorderSettings.bIndex ? 1u : 0u;
                        if (RegistSettings.ReorderSettings.bIndex)
                        {
                            // Index リピート
                            if (0 < pieceInfo.m_VIndex_Info[0].m_VIndexRept.Count)
                            {
                                pieceInfo.m_VIndex_Info[0].m_VIndexRept[0] = RegistSettings.ReorderSettings.nIndexRept;
                            }
                            // When the piece has film attributes, the film code picks between the
                            // 240 and 135 index settings. Otherwise the media index settings are
                            // used.
                            if (0 < pieceInfo.m_VInput_Media_Type.Count && 0 < pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count)
                            {
                                // APSの場合は240、それ以外は135
                                if (FilmeType.APS == CheckFilmCode.FilmCodeAnalysis(pieceInfo.m_VScanning_Info[0].m_FFilm_Code))
                                {
                                    UpdateIndexInfo(ref pieceInfo, print_settings.m_FIndex_Print_Setting.m_FIndex_240.m_FIndex_ID, print_settings.m_FIndex_Print_Setting.m_FIndex_240.m_VIndex_Name[0], print_settings.m_FIndex_Print_Setting.m_FIndex_240.m_FPaper_Type_No);
                                }
                                else
                                {
                                    UpdateIndexInfo(ref pieceInfo, print_settings.m_FIndex_Print_Setting.m_FIndex_135.m_FIndex_ID, print_settings.m_FIndex_Print_Setting.m_FIndex_135.m_VIndex_Name[0], print_settings.m_FIndex_Print_Setting.m_FIndex_135.m_FPaper_Type_No);
                                }
                            }
                            else
                            {
                                UpdateIndexInfo(ref pieceInfo, print_settings.m_FIndex_Print_Setting.m_FIndex_Media.m_FIndex_ID, print_settings.m_FIndex_Print_Setting.m_FIndex_Media.m_VIndex_Name[0], print_settings.m_FIndex_Print_Setting.m_FIndex_Media.m_FPaper_Type_No);
                            }
                        }
                    }

                    // A channel change brings the piece's frame-setting file in line with the
                    // channel's file: it is copied in, replaced or removed depending on which side
                    // has a path.
                    if (RegistSettings.ReorderSettings.bIsChannelChange)    // チャンネル変更　青洗と黒洗
                    {

                        // チャンネル情報内のフレーム設定ファイルパスを
                        // 退避する
                        if (4 == print_settings.m_FPrinttype)     //CAU TYPE2
                        {
                            // For print type 4, both the piece path and the channel path must
                            // exist. Otherwise nothing is copied and the piece keeps its current
                            // path.
                            if (0 < pieceInfo.m_VFrameSettingFilePath.Count
                                && 0 < print_settings.m_FPrint_Setting.m_VFrameSettingFilePath.Count)
                            {
                                string strChSetFilePath = print_settings.m_FPrint_Setting.m_VFrameSettingFilePath[0];
                                string strImagesFilePath = pieceInfo.m_VFrameSettingFilePath[0];

                                try
                                {
                                    //リネーム前のパスを取得する
                                    string directory = Path.GetDirectoryName(strChSetFilePath);

                                    //リネーム後のパスを作る
                                    string backupFrameSettingFilePath = string.Empty;
                                    // The target is always named FrameParam.ini in the channel
                                    // file's folder, whatever the channel file itself is called.
                                    backupFrameSettingFilePath = directory + "\\" + "FrameParam.ini";   //チャンネルディレクトリの場合はリネーム必要ないので変換する

                                    //FrameSettingFilePath パスにファイルが存在しない場合はリネームし移動する
                                    if (!File.Exists(backupFrameSettingFilePath))
                                    {
                                        ConvertIniFile convIni = new ConvertIniFile();

                                        // The conversion runs only when FrameParam.ini is absent,
                                        // so an existing converted file is reused on later
                                        // reorders.
                                        convIni.ConvertTmpV1toV2(strChSetFilePath, backupFrameSettingFilePath);
                                    }

                                    //オーダー保存領域のパスに存在していたら削除
                                    if (File.Exists(strImagesFilePath))
                                    {
                                        // File.Copy without overwrite throws when the destination
                                        // exists, so the order's old copy is deleted first.
                                        File.Delete(strImagesFilePath);
                                    }

                                    //オーダー保存領域にフレーム設定用ｉｎｉファイル用パスにリネームしたチャンネルディレクトリのファイルを保存
                                    File.Copy(backupFrameSettingFilePath, strImagesFilePath);

                                    //オーダー情報（コマ情報）のフレーム設定ファイルパスを変更
                                    pieceInfo.m_VFrameSettingFilePath.Clear();
                                    // The piece's path list is reduced to this single path. The
                                    // order's stored image size is then recomputed from its
                                    // folder, and the global total is reloaded from the sum over
                                    // all orders.
                                    pieceInfo.m_VFrameSettingFilePath.Add(strImagesFilePath);

                                    //オーダー保存領域の画像サイズの更新
                                    OrderDataAcc.UpdateOrderDataImageSize(Order_ID, CDiskManagement.GetOrderDirectorySize(Order_ID));
                                    //オーダー保存領域の総ファイルサイズを更新
                                    CDiskManagement.m_TotalFileSize = OrderDataAcc.SelectOrderDataImageSum();

                                }
                                catch (Exception ex)
                                {
                                    // A file error is logged and processing goes on; the piece is
                                    // still saved below with whatever path list it holds at that
                                    // point.
                                    m_OrderLog.LogToMemory(0, "[CAU TYPE2] ProcReorder() 1 : " + ex.Message + " : " + ex.GetType());
                                    CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                                }

                            }
                        }
                        else
                        {
                            // When neither the piece nor the channel has a frame-setting path,
                            // nothing is done for this piece.
                            if (pieceInfo.m_VFrameSettingFilePath.Count == 0 && print_settings.m_FPrint_Setting.m_VFrameSettingFilePath.Count == 0)
                            {
                                //変更前も変更後もフレーム設定ファイルなし なにもしない
                            }
                            else
                            {
                                // The channel has a file: it either overwrites the piece's
                                // existing copy or is copied to a new Template folder when the
                                // piece had none.
                                if (0 < print_settings.m_FPrint_Setting.m_VFrameSettingFilePath.Count) // 変更後のファイルに変更
                                {

                                    string strChSetFilePath = print_settings.m_FPrint_Setting.m_VFrameSettingFilePath[0];

                                    // ファイル保存先を退避する
                                    if (0 < pieceInfo.m_VFrameSettingFilePath.Count)    // 既存のデータがある場合は更新
                                    {
                                        // The existing copy is replaced only when the channel file
                                        // really exists on disk; if it does not, the piece keeps
                                        // its old file and path.
                                        string strImagesFilePath = pieceInfo.m_VFrameSettingFilePath[0];
                                        //ファイル操作で発生する例外をキャッチ
                                        try
                                        {
                                            //チャンネルディレクトリにFrameSetting.iniファイルが存在するとき
                                            if (File.Exists(strChSetFilePath))
                                            {
                                                //オーダー側に既にFrameSetting.iniファイルが存在するのであれば削除する
                                                if (File.Exists(strImagesFilePath))
                                                {
                                                    File.Delete(strImagesFilePath);
                                                }

                                                //オーダー保存領域にフレーム設定用ｉｎｉファイルをチャンネル情報から上書き保存
                                                File.Copy(strChSetFilePath, strImagesFilePath);

                                                //オーダー情報（コマ情報）のフレーム設定ファイルパスを変更
                                                pieceInfo.m_VFrameSettingFilePath.Clear();
                                                pieceInfo.m_VFrameSettingFilePath.Add(strImagesFilePath);

                                                //オーダー保存領域の画像サイズの更新
                                                OrderDataAcc.UpdateOrderDataImageSize(Order_ID, CDiskManagement.GetOrderDirectorySize(Order_ID));
                                                //オーダー保存領域の総ファイルサイズを更新
                                                CDiskManagement.m_TotalFileSize = OrderDataAcc.SelectOrderDataImageSum();
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            m_OrderLog.LogToMemory(0, "[CAU TYPE2] ProcReorder() 2 : " + ex.Message + " : " + ex.GetType());
                                            CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                                        }

                                    }
                                    else  // 既存のデータがない場合は
                                    {
                                        try
                                        {

                                            // The folder is built from the image root, the order
                                            // ID stored in orderInfo and the piece ID, and is
                                            // created when missing, before the copy needs it.
                                            string strChimageFilePath = CCommonConfigXml.getImageFolderPath()
                                                                        + Path.DirectorySeparatorChar
                                                                        + orderInfo.m_FOrder_ID
                                                                        + Path.DirectorySeparatorChar
                                                                        + piece_info[i].m_FPiece_ID.ToString()
                                                                        + @"\Template";

                                            if (!Directory.Exists(strChimageFilePath))
                                            {
                                                Directory.CreateDirectory(strChimageFilePath);
                                            }

                                            // The fixed name FrameParam.ini matches the name used
                                            // by the print type 4 branch.
                                            string strImagesFilePath = strChimageFilePath + @"\FrameParam.ini";

                                            //オーダー保存領域にフレーム設定用ｉｎｉファイルをチャンネル情報から保存
                                            if (File.Exists(strChSetFilePath))
                                            {
                                                //オーダー側に既にFrameSetting.iniファイルが存在するのであれば削除する
                                                if (File.Exists(strImagesFilePath))
                                                {
                                                    File.Delete(strImagesFilePath);
                                                }

                                                // The earlier delete lets this copy succeed even
                                                // when a file from a previous run is still there.
                                                File.Copy(strChSetFilePath, strImagesFilePath);

                                                //オーダー情報（コマ情報）のフレーム設定ファイルパスを変更
                                                pieceInfo.m_VFrameSettingFilePath.Clear();
                                                pieceInfo.m_VFrameSettingFilePath.Add(strImagesFilePath);

                                                //オーダー保存領域の画像サイズの更新
                                                OrderDataAcc.UpdateOrderDataImageSize(Order_ID, CDiskManagement.GetOrderDirectorySize(Order_ID));
                                                //オーダー保存領域の総ファイルサイズを更新
                                                CDiskManagement.m_TotalFileSize = OrderDataAcc.SelectOrderDataImageSum();

                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            m_OrderLog.LogToMemory(0, "[CAU TYPE2] ProcReorder() 2 : " + ex.Message + " : " + ex.GetType());
                                            CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                                        }

                                    }

                                }
                                else if (0 < pieceInfo.m_VFrameSettingFilePath.Count)
                                {

                                    //オーダー情報（コマ情報）のフレーム設定ファイルパスを削除
                                    string strImagesFilePath = pieceInfo.m_VFrameSettingFilePath[0];

                                    // The channel has no file but the piece does: the order's copy
                                    // is deleted and the path cleared. When the file is already
                                    // gone, the path list is left as it is.
                                    try
                                    {
                                        //オーダー保存領域のファイルを削除

                                        if (File.Exists(strImagesFilePath))
                                        {
                                            File.Delete(strImagesFilePath);

                                            //オーダー情報（コマ情報）のフレーム設定ファイルパスを削除
                                            pieceInfo.m_VFrameSettingFilePath.Clear();

                                            //オーダー保存領域の画像サイズの更新
                                            OrderDataAcc.UpdateOrderDataImageSize(Order_ID, CDiskManagement.GetOrderDirectorySize(Order_ID));
                                            //オーダー保存領域の総ファイルサイズを更新
                                            CDiskManagement.m_TotalFileSize = OrderDataAcc.SelectOrderDataImageSum();
                                        }

                                    }
                                    catch (Exception ex)
                                    {
                                        m_OrderLog.LogToMemory(0, "[CAU TYPE2] ProcReorder() 2 : " + ex.Message + " : " + ex.GetType());
                                        CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                                    }

                                }
                            }
                        }




                    }





                    // Every piece is written back here, whichever branches ran, using the order ID
                    // returned by the read.
                    manOrderData.UpdatePiece_Info(Order_ID, pieceOrderId, piece_info[i].m_FPiece_ID, pieceInfo);
                }

                // プリントのリピート回数 + 再プリント数
                if (RegistSettings.ReorderSettings.bPrint && RegistSettings.ReorderSettings.bPrintRept)
                {
                    // プリントの回数のうちから再プリントしたい回数を減算する
                    tOrderData orderData;

                    // This runs only when both reprinting and the reprint count are requested; the
                    // order data tells whether duplex printing entries exist.
                    OrderDataAcc.LoadOrderData(Order_ID, out orderData);
                    if (0 < orderData.orderData.DuplexPrintingInfo.Count)
                    {
                        //オーダー再開時　毎回リピート回数分印刷を行うCAUの場合は対象のプリント枚数分のみ出力
                        print_settings.m_FPrint_Setting.m_FOutPrintCount = RegistSettings.ReorderSettings.nPrintRept;
                        // With duplex entries, the channel print count becomes the reprint count,
                        // and the reorder repeat is recorded with true.
                        manOrderData.UpdatePrintCH_Settings(Order_ID, print_settings);

                        //印刷時のステータスを再度行わせるために設定しておく
                        manOrderData.SetReorderPrintRepeat(Order_ID, RegistSettings.ReorderSettings.nPrintRept, true);
                    }
                    else
                    {
                        //ソーティング情報を確認しプリント枚数を変更する必要がある場合はプリント情報を追加入力しておく
                        if (0 < print_settings.m_VOption_Setting.Count && print_settings.m_VOption_Setting[0].m_FSorting != 0)
                        {
                            //ソートがされている場合は、データを登録しておいて、プリント時にこの情報をチェックしてプリント枚数を参照する
                            print_settings.m_FPrint_Setting.m_FOutPrintCount = RegistSettings.ReorderSettings.nPrintRept;
                            manOrderData.UpdatePrintCH_Settings(Order_ID, print_settings);
                        }
                        // Without duplex entries, the reorder repeat is recorded with false. The
                        // channel print count changes only when the first option's sorting value
                        // is nonzero.
                        manOrderData.SetReorderPrintRepeat(Order_ID, RegistSettings.ReorderSettings.nPrintRept, false);
                    }
                }
                else if (RegistSettings.ReorderSettings.bIsChannelChange
                        && 0 < print_settings.m_VOption_Setting.Count
                        && 1 == print_settings.m_VOption_Setting[0].m_FDuplex_Printing
                        && 0 < gui_info.Count
                        && 0 < gui_info[0].m_Vrept.Count)
                {
                    //両面プリントの場合は、チャンネル設定のプリント枚数をガイド情報に設定する
                    print_settings.m_FPrint_Setting.m_FOutPrintCount = gui_info[0].m_Vrept[0];
                    // For a duplex channel change without a reprint request, the channel print
                    // count is taken from the first guide entry's first repeat value. For example,
                    // a repeat of 2 stores 2.
                    m_manageOrderData.UpdatePrintCH_Settings(Order_ID, print_settings);
                }

                // プリントチャンネル情報
                manOrderData.ChangePrintChSettings(Order_ID, RegistSettings.ReorderSettings);
            }

            // *********** ICCS ***********
            // 青洗黒洗ファイルの情報も書き換える
            // 黒洗はテンプレート適用情報をまとめる
            List<ICCS> iccs = new List<ICCS>();
            List<uint> pieceIds = new List<uint>();
            List<uint> frameNos = new List<uint>();
            // The ICCS records come back with two parallel ID lists, so iccs[i] belongs to
            // pieceIds[i] and frameNos[i].
            manOrderData.selectIccsToStructs(Order_ID, ref pieceIds, ref frameNos, ref iccs);
            for (int i = 0; i < iccs.Count; i++)
            {
                // Only entries whose first media kind is 1 are rewritten. Their correction-type
                // list is reduced to one value: 0 when both the first color and the first contrast
                // correction are 0, otherwise 1. For example, color 0 with contrast 5 gives 1.
                if (iccs[i].m_VFramPara[0].m_VMediaInf[0].m_VMedKind[0] == 1)   // HCA
                {
                    iccs[i].m_VFramPara[0].m_VCorType[0].m_VCorType.Clear();
                    if (iccs[i].m_VFramPara[0].m_VCorType[0].m_VColCorInt[0] == 0
                        && iccs[i].m_VFramPara[0].m_VCorType[0].m_VConCorInt[0] == 0)
                    {
                        //    カラー補正 コントラスト補正が0の場合は青洗
                        iccs[i].m_VFramPara[0].m_VCorType[0].m_VCorType.Add(0);
                        //    LUTも初期化 というか補正値は反映されないので変更しない
                    }
                    else
                    {
                        //    カラー補正またはコントラスト補正が0以外の場合は黒洗
                        iccs[i].m_VFramPara[0].m_VCorType[0].m_VCorType.Add(1);
                    }
                    // Only the rewritten entries are saved; the others keep their stored ICCS
                    // data.
                    manOrderData.UpdateICCS(Order_ID, pieceIds[i], frameNos[i], iccs[i]);
                }
            }




            // プリント済み、ラベル済み情報を初期化
            manOrderData.deleteTable(Order_ID, "tbl_print_info");
            // The print, output-image, label-index and saved-image tables are emptied together
            // with the counter rows, so the reorder's output is recorded from scratch.
            manOrderData.deleteTable(Order_ID, "tbl_print_outimage_info");
            manOrderData.deleteTable(Order_ID, "tbl_print_outimage_labelindex_info");
            manOrderData.deleteTable(Order_ID, "tbl_print_outimage_labelindex_info_disp");
            manOrderData.deleteTable(Order_ID, "tbl_saveimage_outimage_info");
            //カウンタテーブルの対象のOrderデータを削除する
            manOrderData.deleteCounter(Order_ID);

            // 再オーダー回数の更新
	        orderInfo.m_VReOrder_Count[0]++;

            // ラベル、メディア
            if (RegistSettings.bSettingsEnable && (0 < orderInfo.m_VMediaOut_Info.Count))
            {
                // メディア
                orderInfo.m_VMediaOut_Info[0].m_FOutMediaSw = RegistSettings.ReorderSettings.bMedia ? 1u : 0u;

                // Media and label fields are written only when settings are enabled and the media
                // entry exists. Each repeat or launch value is set only when its list already has
                // an entry.
                if (0 < orderInfo.m_VMediaOut_Info[0].m_VOutMediaRept.Count)
                {
                    //メディアアウトのリピート回数
                    orderInfo.m_VMediaOut_Info[0].m_VOutMediaRept[0] = RegistSettings.ReorderSettings.nMediaRept;
                }
                if (0 < orderInfo.m_VMediaOut_Info[0].m_VOutMeidaLaunch.Count)
                {
                    //メディア起動 
                    orderInfo.m_VMediaOut_Info[0].m_VOutMeidaLaunch[0] = RegistSettings.ReorderSettings.bMediaLaunch ? 1u : 0u;
                }

                //ラベル
                if (0 < orderInfo.m_VMediaOut_Info[0].m_VLabel_Info.Count)
                {
                    // The label switch and repeat count follow the same rule: the first label
                    // entry is updated only if present.
                    orderInfo.m_VMediaOut_Info[0].m_VLabel_Info[0].m_FOutLabelSw = RegistSettings.ReorderSettings.bLabel ? 1u : 0u;
                    if (0 < orderInfo.m_VMediaOut_Info[0].m_VLabel_Info[0].m_VOutLabelRept.Count)
                    {
                        orderInfo.m_VMediaOut_Info[0].m_VLabel_Info[0].m_VOutLabelRept[0] = RegistSettings.ReorderSettings.nLabelRept;
                    }
                }

            }
            // Orderinfoの更新
            manOrderData.UpdateOrder_Info(Order_ID, orderInfo);

            // The whole state is built from the just-updated records first and then changed, and
            // ReorderChangeOrderState runs only after the temporary files are removed, so each
            // step sees the previous one's result.
            ReorderMakeWholeState(Order_ID, wholeData, ref RegistSettings);

            ReorderChangeWholeState(Order_ID, ref wholeData, ref screenEvent, RegistSettings);

            // 記録画像処理一時ファイルをクリア
            string orderPath = CCommonCtrlConfig.contConfig.PathReference.TempPath + Path.DirectorySeparatorChar + Order_ID;

            // 一時ファイル削除
            if (Directory.Exists(orderPath))
            {
                // The order's temporary folder under the configured temp path is deleted with its
                // contents, and only if it exists.
                Directory.Delete(orderPath, true);
            }

            // オーダー受付以前の処理を行う
            tOrderData whole;
            // whole is filled here and supplies the display data, priority and acquire table used
            // by everything that follows.
            ReorderChangeOrderState(Order_ID, out whole, ref wholeData, RegistSettings, orderInfo);

            CONFIGXML configXml = new CONFIGXML();

            // The order's stored configuration takes the current global HighQualitySW and
            // FittingSW. HighQualitySW is replaced only when both sides have a value; FittingSW is
            // replaced, or appended when the order's list is empty.
            if (m_manageOrderData.selectConfigXmlToStruct(Order_ID, out configXml))
            {
                if (0 < configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_VHighQualitySW.Count
                    && 0 < CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_VHighQualitySW.Count)
                {
                    configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_VHighQualitySW[0] = CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_VHighQualitySW[0];
                }
                if (0 < configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_VFittingSW.Count
                    && 0 < CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_VFittingSW.Count)
                {
                    configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_VFittingSW[0] = CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_VFittingSW[0];
                }
                else if(0 < CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_VFittingSW.Count)
                {
                    configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_VFittingSW.Add(CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_VFittingSW[0]);
                }
                
                m_manageOrderData.UpdateCONFIGXML_Settings(Order_ID, configXml);
            }
            else
            {
                // A failed read is only logged; the reorder goes on without updating the stored
                // configuration.
                m_OrderLog.LogToMemory(1, "ProcReorder() CONFIGXML 読み込み失敗");
            }

             // 加温印刷機の現在時刻を再送
             EventMessageFASHeatupPrinter requestEvt = new EventMessageFASHeatupPrinter(Order_ID);
            // The heater-printer event is queued for this order before the screen event is built.
            m_Queue.EnqueueEvent(requestEvt);

            // オーダー情報を送信するイベントを作成
            OpeScreenOrderItemEvent itemEvt = new OpeScreenOrderItemEvent();
            itemEvt.messageID = eOpeScrnMessage.ORDER_ITEM_EVENT;
            itemEvt.item = whole.dispData;
            itemEvt.updateFlg = true;
            // The screen event carries whole's display data with updateFlg set. It is only
            // collected in screenEvent here, for the caller to use.
            screenEvent.Add(itemEvt);

            // ProcessStatus is set to NORMAL on whole, the same object whose priority is checked
            // next.
            whole.orderData.ProcessStatus = (uint)PROCESS_STATUS.NORMAL;

            // 緊急モードのオーダーを通常モードで再オーダーした場合、ソーティングシステムへ緊急オーダーの解除を通知する
            if (whole.orderData.priority == eWholeDataPriority.EMERGENCY)
            {
                // ソーティングシステムにReorderを通知する
                EventMessageOrderID reOrderEvt = new EventMessageOrderID();
                // For an emergency order, a start notice with the on-demand reason is queued
                // first, and the return notice follows it in the same queue.
                reOrderEvt.MessageID = EvtMsg.SEND_SORT_ONDEMAND_START;
                reOrderEvt.Order_ID = whole.orderData.Order_ID;
                reOrderEvt.Order_No_Disp = whole.orderData.Order_No_Disp;
                reOrderEvt.highPriorityReason = eHighPriorityReason.ONDEMAND_ORDER;
                m_Queue.EnqueueEvent(reOrderEvt);

                //払い出し修正
                EventMessageOrderID returnEvt = new EventMessageOrderID();
                returnEvt.MessageID = EvtMsg.SEND_SORT_ONDEMAND_RETURN;
                returnEvt.Order_ID = whole.orderData.Order_ID;
                m_Queue.EnqueueEvent(returnEvt);
            }

            // 細分割後にコマ単位で画像フルスキャンとDPOF画像情報を作成する(下限容量未満に分割されたオーダーを救済するための処理)
            for (int acquireIdx = 0; acquireIdx < whole.acquireTbl.Count; acquireIdx++)
            {
                List<Frame_Info> frameInfoTbl;
                // Frame records are read per acquired piece ID, so every frame of each acquired
                // piece gets a full-scan request below.
                manOrderData.selectFrame_InfosToStruct(Order_ID, whole.acquireTbl[acquireIdx].Piece_ID, out frameInfoTbl);
                // 一枚でも画像フルスキャンパスが存在すれば作成する
                // (ハードディスク容量の細分割で、同一画像を次オーダーに持っていくケースがあるため、コマ単位での作成となる)
                for (int frame = 0; frame < frameInfoTbl.Count; frame++)
                {
                    // フルスキャン画像パスが存在すれば、ディレクトリ作成
                    if (frameInfoTbl[frame].m_FOriginal_Image_Source.m_VFullScan_Image_Path.Count > 0 && frameInfoTbl[frame].m_FOriginal_Image_Source.m_VFullScan_Image_Path[0] != "")
                    {
                        try
                        {
                            // The folder is created for the first frame with a non-empty full-scan
                            // path. On success the loop stops, since one folder per piece is
                            // enough; on failure it logs and tries the next frame.
                            Directory.CreateDirectory(Path.GetDirectoryName(frameInfoTbl[frame].m_FOriginal_Image_Source.m_VFullScan_Image_Path[0]));
                        }
                        catch (Exception ex)
                        {
                            m_OrderLog.LogToMemory(0, string.Format("ProcReorder() Exception : {0} : {1}", ex.Message, ex.GetType()));
                            CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                            continue;
                        }
                        break;
                    }
                }

                // One CreateFullScan request is built per frame, and which fields it gets depends
                // on IsEditImageLoad.
                for (int frame = 0; frame < frameInfoTbl.Count; frame++)
                {
                    // Whole情報からOriginal画像が読み込まれているかどうか
                    if (whole.acquireTbl[0].IsEditImageLoad == 1)
                    {
                        // フルスキャン画像作成依頼イベント作成
                        CreateFullScan createFullScan = new CreateFullScan();
                        createFullScan.Order_ID = Order_ID;
                        createFullScan.Piece_ID = whole.acquireTbl[acquireIdx].Piece_ID;
                        createFullScan.Frame_No = frameInfoTbl[frame].m_FFrame_No;
                        createFullScan.FullScanPath = null;
                        createFullScan.OriginalPath = frameInfoTbl[frame].m_FOriginal_Image_Source.m_FFile_Path;
                        createFullScan.Frame_No_InOrder = frameInfoTbl[frame].m_VFrame_No_InOrder[0];
                        createFullScan.Width = 0; // Fullscan画像作成の際にパスがnullなら、この情報は使わない
                        createFullScan.Height = 0; // Fullscan画像作成の際にパスがnullなら、この情報は使わない
                        createFullScan.media = eAcquireItemMedia.MEDIA_135;
                        createFullScan.WGMediaOrder = CheckMediaSpeedUp(whole, createFullScan.OriginalPath);

                        m_orderSubThread.EnqueueEvent(createFullScan,true);

                        //媒体がMICRO6（ICCSのメディア種別＝4）の場合はRAW状態かを判定する
                        ICCS iccsFrame = new ICCS();
                        // The ICCS record is read by the request's order, piece and frame; a first
                        // media kind of 4 sets DigicameRawFile on the request.
                        m_manageOrderData.selectIccsToStruct(createFullScan.Order_ID, createFullScan.Piece_ID, createFullScan.Frame_No, ref iccsFrame);
                        if (4 == iccsFrame.m_VFramPara[0].m_VMediaInf[0].m_VMedKind[0])
                        {
                            //デジカメRawファイルとして取扱
                            createFullScan.DigicameRawFile = 1;
                        }
                    }
                    else
                    {
                        // フルスキャン画像作成依頼イベント作成
                        CreateFullScan createFullScan = new CreateFullScan();
                        createFullScan.Order_ID = Order_ID;
                        createFullScan.Piece_ID = whole.acquireTbl[acquireIdx].Piece_ID;
                        createFullScan.Frame_No = frameInfoTbl[frame].m_FFrame_No;
                        // Otherwise the full-scan path and size come from the stored image source;
                        // the first list entries are read directly.
                        createFullScan.FullScanPath = frameInfoTbl[frame].m_FOriginal_Image_Source.m_VFullScan_Image_Path[0];
                        createFullScan.OriginalPath = frameInfoTbl[frame].m_FOriginal_Image_Source.m_FFile_Path;
                        createFullScan.Frame_No_InOrder = frameInfoTbl[frame].m_VFrame_No_InOrder[0];
                        createFullScan.Width = (int)frameInfoTbl[frame].m_FOriginal_Image_Source.m_VFullScan_Image_Size_W[0];
                        createFullScan.Height = (int)frameInfoTbl[frame].m_FOriginal_Image_Source.m_VFullScan_Image_Size_H[0];
                        createFullScan.WGMediaOrder = CheckMediaSpeedUp(whole, createFullScan.OriginalPath);

                        // 「データの種類」がVideoの場合
                        if (frameInfoTbl[frame].m_FOriginal_Image_Source.m_VDataBit[0] == 0)
                        {
                            // A first data-bit value of 0 selects MEDIA_OTHER; any other value
                            // selects MEDIA_135.
                            createFullScan.media = eAcquireItemMedia.MEDIA_OTHER;
                        }
                        else
                        {
                            createFullScan.media = eAcquireItemMedia.MEDIA_135;
                        }

                        if ((frameInfoTbl[frame].m_FFullScanImage == 0) && (frameInfoTbl[frame].m_FThumbnailImage == 0))
                        {
                            // The image is flagged invalid only when both the full-scan and the
                            // thumbnail flags are 0.
                            createFullScan.invalidImageFlg = true;
                        }

                        List<Frame_DPOF_Info> dpofInfo = frameInfoTbl[frame].m_FOriginal_Image_Source.m_VFrame_DPOF_Info;
                        if ((dpofInfo.Count > 0) && (dpofInfo[0].m_VDPOF_Trim_Info.Count > 0))
                        {
                            // The trim rectangle is taken from the first DPOF trim entry as origin
                            // plus size. For example, left 100, right 700, top 50 and bottom 450
                            // give width 600 and height 400.
                            createFullScan.trimRect.X = dpofInfo[0].m_VDPOF_Trim_Info[0].m_FLeft;
                            createFullScan.trimRect.Y = dpofInfo[0].m_VDPOF_Trim_Info[0].m_FTop;
                            createFullScan.trimRect.Width = dpofInfo[0].m_VDPOF_Trim_Info[0].m_FRight - dpofInfo[0].m_VDPOF_Trim_Info[0].m_FLeft;
                            createFullScan.trimRect.Height = dpofInfo[0].m_VDPOF_Trim_Info[0].m_FBottom - dpofInfo[0].m_VDPOF_Trim_Info[0].m_FTop;
                        }

                        // パスが作成された時に限りAPFの情報を次の加工にOriginalから引き渡す
                        if (CRegAcc.System == SYSTEM_MODE.HFPLUS)
                        {
                            // APF自動補正ON/OFF
                            try
                            {
                                // On HFPLUS, auto-correction follows the guide's first scan-adjust
                                // kind when present, then the frame's DigitalAutoCorrection, and
                                // otherwise defaults to ON. A value of 1 means ON in both cases.
                                if (frameInfoTbl[frame].m_VGui_Info[0].m_VScnAdjKind.Count > 0)
                                {
                                    if (frameInfoTbl[frame].m_VGui_Info[0].m_VScnAdjKind[0] == 1)
                                    {
                                        createFullScan.autoCorrSW = eOnOff.ON;
                                    }
                                    else
                                    {
                                        createFullScan.autoCorrSW = eOnOff.OFF;
                                    }
                                }
                                else if (frameInfoTbl[frame].m_VDigitalAutoCorrection.Count > 0)
                                {
                                    if (frameInfoTbl[frame].m_VDigitalAutoCorrection[0] == 1)
                                    {
                                        createFullScan.autoCorrSW = eOnOff.ON;
                                    }
                                    else
                                    {
                                        createFullScan.autoCorrSW = eOnOff.OFF;
                                    }
                                }
                                else
                                {
                                    createFullScan.autoCorrSW = eOnOff.ON;
                                }
                            }
                            catch (Exception ex)
                            {
                                m_OrderLog.LogToMemory(0, "ProcReorder() : " + ex.Message + " : " + ex.GetType());
                                CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                                // If reading these values throws, for example because the frame
                                // has no guide entry, auto-correction falls back to ON.
                                createFullScan.autoCorrSW = eOnOff.ON;
                            }

                            //APFで作成した画像の種類
                            createFullScan.APF_FullScan_Image_Path = frameInfoTbl[frame].m_FOriginal_Image_Source.m_VAPF_FullScan_Image_Path[0];
                            // The APF full-scan and thumbnail paths are copied from the first
                            // stored entries.
                            createFullScan.APF_Thumbnail_Image_Path = frameInfoTbl[frame].m_FOriginal_Image_Source.m_VAPF_Thumbnail_Image_Path[0];
                            //APFで作成した画像のカラースペース

                            createFullScan.colorSpace = eColorSpace.RGB;
                            // The color space defaults to RGB and becomes Raw only when the first
                            // APF original work color space equals 1.
                            if ((frameInfoTbl[frame].m_FOriginal_Image_Source.m_VAPF_OrgWorkColorSpac.Count > 0)
                                && (frameInfoTbl[frame].m_FOriginal_Image_Source.m_VAPF_OrgWorkColorSpac[0] == 1))
                            {
                                createFullScan.colorSpace = eColorSpace.Raw;
                            }
                            //APFで作成した画像のサムネイル情報
                            if (frameInfoTbl[frame].m_FOriginal_Image_Source.m_VThumbnail_Image_Size_H.Count > 0)
                            {
                                // The thumbnail height and width are copied only when stored;
                                // otherwise the request keeps its own values.
                                createFullScan.Thumbnail_Image_Size_H = frameInfoTbl[frame].m_FOriginal_Image_Source.m_VThumbnail_Image_Size_H[0];
                            }
                            if (frameInfoTbl[frame].m_FOriginal_Image_Source.m_VThumbnail_Image_Size_W.Count > 0)
                            {
                                createFullScan.Thumbnail_Image_Size_W = frameInfoTbl[frame].m_FOriginal_Image_Source.m_VThumbnail_Image_Size_W[0];
                            }

                            //APFで作成した画像の回転情報
                            createFullScan.Rotation_Angle = frameInfoTbl[frame].m_FOriginal_Image_Source.m_VRotation_Angle[0];
                        }

                        //媒体がMICRO6（ICCSのメディア種別＝4）の場合はRAW状態かを判定する
                        ICCS iccsFrame = new ICCS();
                        m_manageOrderData.selectIccsToStruct(createFullScan.Order_ID, createFullScan.Piece_ID, createFullScan.Frame_No, ref iccsFrame);
                        // As in the other branch, a first ICCS media kind of 4 marks the request
                        // as a camera raw file; here this is set before the request is queued.
                        if (4 == iccsFrame.m_VFramPara[0].m_VMediaInf[0].m_VMedKind[0])
                        {
                            //デジカメRawファイルとして取扱
                            createFullScan.DigicameRawFile = 1;
                        }

                        // The request is queued after all of its fields are set.
                        m_orderSubThread.EnqueueEvent(createFullScan,true);
                    }
                }
            }

            // The database is closed once all reads and updates are done, and before the whole
            // data is saved.
            manOrderData.closeDB();

            // WholeDataを保存
            saveWholeData(wholeData);
        }

        #endregion ReOrder
    }

    #endregion StateMachine
}
